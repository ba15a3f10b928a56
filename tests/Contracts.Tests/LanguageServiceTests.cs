/*
 * A LanguageService built without a language file offers only Swedish, gives the day name, returns
 * a bare text id for its text, and refuses to switch language.
 */
using System;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.OutputWindowLogging;
using Xunit;

namespace Contracts.Tests
{
    public class LanguageServiceTests
    {
        [Fact]
        public void WithNoLanguageFileTheDefaultLanguageShowsTheTextIds()
        {
            var service = new LanguageService(new OutputWindowLogger());

            Assert.Equal(Language.Swedish, Assert.Single(service.SupportedLanguages).Language);
            Assert.Same(service.SupportedLanguages[0], service.CurrentLanguage);
            Assert.Equal("Monday", service.GetText(DayOfWeek.Monday));
            // An unknown id comes back as its number alone, and the parameter "x" is left out.
            Assert.Equal("62005", service.GetText(62005, "x"));
            Assert.Throws<ApplicationException>(() => service.SetCurrentLanguage(Language.English));
        }
    }
}
