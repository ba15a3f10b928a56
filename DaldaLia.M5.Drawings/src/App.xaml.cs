using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using MahApps.Metro;

namespace DaldaLia.M5.Drawings
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The logger (log4net) writes once configured from the program's config file.
            log4net.Config.XmlConfigurator.Configure();

            // WPF formats bound values as en-US unless told otherwise. Overriding the default
            // Language makes every element use the current culture instead.
            FrameworkPropertyMetadata metaData =
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag));
            // OverrideMetadata throws if run twice for the same type, so this must stay in code
            // that runs once per process.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof (FrameworkElement), metaData);

            // Apply the current theme
            ThemeManager.ChangeAppStyle(this, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme("BaseLight"));
            base.OnStartup(e);
            new Bootstrapper().Run();
        }
    }
}
