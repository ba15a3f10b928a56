/*
 * Tests SrvSettingFile against a temporary ini. Open writes the given text to that file, reads the
 * settings and points the object's private path at the temporary file, so the Set calls write
 * there. Values that are missing or out of range read as defaults, and Dispose deletes the file.
 */
extern alias server;
using System;
using System.IO;
using System.Reflection;
using server::RaServerSecurity;
using Xunit;

namespace SecurityTools.Tests
{
    /// <summary>
    /// The server tool's RaSettings.ini: the DCOM option and the RPC ports, read with their defaults and saved.
    /// </summary>
    public class ServerSettingsTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty, uniquely named file for each test instance.
        /// </summary>
        private readonly string _ini = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_ini);
        }

        private SrvSettingFile Open(string content)
        {
            File.WriteAllText(_ini, content);
            var settings = new SrvSettingFile();
            settings.ReadIniFile();
            // The file stands beside the program; the tests' program is the test host, so it is pointed here instead.
            typeof(SrvSettingFile).GetField("m_PathIniFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, _ini);
            return settings;
        }

        [Fact]
        public void MissingOrOutOfRangeValuesReadAsTheDefaults()
        {
            // Ports 0 and 65536 are rejected and "x" is not a flag, so the defaults apply: local
            // allowed on 5320, remote off on 5321, and Workgroup without a Security section.
            var settings = Open("[RPC]\r\nPortLocal=0\r\nPortRemote=65536\r\nAllowRemote=x\r\n");
            Assert.Equal(RaAuthDcomOption.Workgroup, settings.GetSecuritySetting());
            settings.GetGRpcLocalSettings(out bool allow, out int port);
            Assert.True(allow);
            Assert.Equal(5320, port);
            settings.GetGRpcRemoteSettings(out allow, out port);
            Assert.False(allow);
            Assert.Equal(5321, port);
        }

        [Fact]
        public void SaveWritesTheSettingsAndMarksAChangedPortForTheRestart()
        {
            var settings = Open("[Security]\r\nAllowAll=2\r\n[RPC]\r\nPortLocal=6000\r\nAllowRemote=1\r\nPortRemote=6001\r\n");
            Assert.Equal(RaAuthDcomOption.Domain, settings.GetSecuritySetting());
            settings.GetGRpcLocalSettings(out bool allow, out int port);
            Assert.Equal(6000, port);
            settings.GetGRpcRemoteSettings(out allow, out port);
            Assert.True(allow);
            Assert.Equal(6001, port);

            Assert.True(settings.SetGRpcRemoteSettings(true, 6001));
            // Setting the remote values it already holds leaves the change flag false.
            Assert.False(settings.IsSettingsChanged);
            Assert.True(settings.SetSecuritySetting(RaAuthDcomOption.ManualConfig));
            Assert.True(settings.SetGRpcLocalSettings(true, 7000));
            Assert.True(settings.IsSettingsChanged);
            // ManualConfig is written as AllowAll=0, and the keys keep their order in the file.
            Assert.Equal("[Security]\r\nAllowAll=0\r\n[RPC]\r\nPortLocal=7000\r\nAllowRemote=1\r\nPortRemote=6001\r\n", File.ReadAllText(_ini));
        }
    }
}
