namespace DaldaLia.M5.Drawings
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;

    using MahApps.Metro.Controls;

    using DaldaLia.M5.LanguageServices;
    using DaldaLia.M5.RcardService.Proxy;

    /// <summary>
    /// The form that display version information about the client application and the service.
    /// </summary>
    public partial class AboutDialog
    {
        #region Fields

        private readonly ILanguageService _languageService;
        private readonly IProvider _provider;
        private readonly Version _serviceVersion;
        private readonly Version _clientVersion;

        #endregion

        #region Constructors

        public AboutDialog(ILanguageService languageService, IProvider provider)
        {
            _languageService = languageService;
            _provider = provider;

            ClientAssemblies = new List<string>();
            // Lists only the assemblies loaded in this AppDomain when the dialog is constructed.
            // Assemblies loaded later do not appear.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                ClientAssemblies.Add(assembly.ToString());
            }

            // The service version is asked for once, here. All service version properties reuse
            // this value.
            _serviceVersion = _provider.GetServiceVersion();
            _clientVersion = SystemResources.ApplicationVersion.GetAssemblyVersion();

            InitializeComponent();
        }

        #endregion

        #region Enums

        /// <summary>
        /// Text ids are taken as consecutive offsets from this base value. For example,
        /// VersionUnknown + 3 looks up id 59403.
        /// </summary>
        private enum TextTranslations
        {
            VersionUnknown = 59400,
        }

        #endregion

        #region Public properties

        public string ClientVersion
        {
            get { return FormatVersion(_clientVersion); }
        }

        public string ClientBuildNumber
        {
            get { return _clientVersion.Revision.ToString(CultureInfo.InvariantCulture); }
        }

        public string ServiceVersion
        {
            get { return FormatVersion(_serviceVersion); }
        }

        private static string FormatVersion(Version version)
        {
            // Strip off the revision number of the version.
            return version.Major + "." + version.Minor + "." + version.Build;
        }

        public string ServiceBuildNumber
        {
            get { return _serviceVersion.Revision.ToString(CultureInfo.InvariantCulture); }
        }

        public List<string> ClientAssemblies { get; set; }

        /// <summary>
        /// Gets the window title.
        /// </summary>
        public string TitleText
        {
            // Id 59401. The other labels follow in order, up to 59406 for CloseText.
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 1); }
        }

        /// <summary>
        /// Gets the text displayed for the product name.
        /// </summary>
        public string ProductNameText
        {
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 2); }
        }

        /// <summary>
        /// Gets the label that represents the client version.
        /// </summary>
        public string ClientVersionText
        {
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 3); }
        }

        /// <summary>
        /// Gets the label that represents the service version.
        /// </summary>
        public string ServiceVersionText
        {
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 4); }
        }

        /// <summary>
        /// Gets the label that represents the server version.
        /// </summary>
        public string ServerVersionText
        {
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 5); }
        }

        /// <summary>
        /// Gets the generic text for button Close.
        /// </summary>
        public string CloseText
        {
            get { return _languageService.GetText((int)TextTranslations.VersionUnknown + 6); }
        }

        #endregion
    }
}
