using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.HelpServices
{
    /// <summary>
    /// Implementation of the help service for the HTML Help 1.x format.
    /// </summary>
    public class CompiledHtmlHelpService : IHelpService
    {
        private readonly ILanguageService _languageService;

        /// <summary>
        /// Initializes an instance of the <see cref="CompiledHtmlHelpService"/> class.
        /// </summary>
        /// <param name="languageService">The language service.</param>
        public CompiledHtmlHelpService(ILanguageService languageService)
        {
            _languageService = languageService;
        }

        /// <summary>
        /// Shows the help topic, with the topic ID.
        /// </summary>
        /// <param name="topicId">The topic ID.</param>
        public void ShowHelpTopic(long topicId)
        {
            // For English the topic ID is dropped and a null parameter is passed, so the file
            // opens without jumping to a topic.
            if (_languageService.CurrentLanguage.Language == Language.English)
            {
                Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.TopicId, null);
            }
            else
            {
                // The ID goes to HTML Help as text; invariant culture keeps the digits free of
                // culture-specific formatting, so a culture other than the invariant one cannot
                // change the topic string.
                Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.TopicId, topicId.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Shows the help index.
        /// </summary>
        public void ShowHelpIndex()
        {
            Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.Index);
        }

        private string GetHelpFilePath()
        {
            // The file name comes from the current language's texts, so each interface language
            // opens its own help file.
            var path = _languageService.GetText(CommonTexts.HelpFileName);
            // The name is resolved against the parent of the executable's folder.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..", path);
        }
    }

    #region "CommonTexts enumeration"

    internal enum CommonTexts
    {
        HelpFileName
    }

    #endregion
}
