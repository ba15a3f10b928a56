/*
 * Checks the settings store of ApplicationConfiguration end to end. SetValue throws before
 * SetApplicationDetails has been called. Once details are set, the user folder sits under local
 * application data. A stored value is read back by a second instance and lands in a small XML
 * file, and an invalid element name is rejected. The ODM variant moves the folder under the
 * personal documents folder.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Foundation.Tests
{
    public class ApplicationConfigurationTests
    {
        [Fact]
        public void SavesAndReadsUserSettings()
        {
            var application = "Smoke " + Guid.NewGuid().ToString("N");
            var unconfigured = new ApplicationConfiguration.ApplicationConfiguration();
            Assert.Throws<ArgumentNullException>(() => unconfigured.SetValue("Language", "English"));

            var configuration = new ApplicationConfiguration.ApplicationConfiguration();
            configuration.SetApplicationDetails("R-CARD M5", application, new Version(1, 2));
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Contoso Ltd", "R-CARD M5"), configuration.UserSettingsDirectory);
            Assert.Equal("dflt", configuration.GetValue("Language", "dflt"));
            configuration.SetValue("Language", "English");
            // A key containing a space cannot become an XML element name, so SetValue surfaces the
            // XmlException instead of writing the file.
            Assert.Throws<XmlException>(() => configuration.SetValue("bad key", "x"));

            var second = new ApplicationConfiguration.ApplicationConfiguration();
            second.SetApplicationDetails("R-CARD M5", application, new Version(1, 2));
            Assert.Equal("English", second.GetValue("Language", ""));
            // Line breaks, double-space indentation and the XML declaration are stripped so the
            // check ignores formatting; each key becomes an element carrying a type attribute,
            // with the value as its text.
            Assert.Equal("<usersettings><Language type=\"string\">English</Language></usersettings>",
                File.ReadAllText(configuration.UserSettingsFile).Replace("\r", "").Replace("\n", "").Replace("  ", "").Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", ""));

            var odm = new ApplicationConfiguration.ApplicationConfiguration();
            odm.SetOdmApplicationDetails("R-CARD M5", application, new Version(1, 0));
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Contoso Ltd", "R-CARD M5"), odm.UserSettingsDirectory);
            // Only the file is removed, so later runs start without the Language value.
            File.Delete(configuration.UserSettingsFile);
        }
    }
}
