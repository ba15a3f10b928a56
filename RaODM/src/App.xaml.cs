/*
 * Starts the WPF application as a single instance: a named mutex stops a second copy from running.
 * The code then sets the default element language to the current culture and runs the Prism
 * bootstrapper with the command-line arguments. Last, it applies the MahApps blue accent on the
 * light base theme.
 */
namespace DaldaLia.M5.ODM
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Markup;
    using MahApps.Metro;
    using Microsoft.Practices.Prism;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Unique name for this application
        /// </summary>
        private const string AppUniqueName = "RaODM-F6F87F88-CD41-4BD2-9CF2-7CAB3D1744A5";

        /// <summary>
        /// Asks for initial ownership under the shared name; if another process already holds the
        /// mutex, that ownership is not granted.
        /// </summary>
        private static readonly Mutex _mutex = new Mutex(true, AppUniqueName);

        /// <summary>
        /// Event handler when the app is started
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // A zero timeout makes this a non-blocking test that fails at once when another
            // instance holds the mutex.
            if (!_mutex.WaitOne(TimeSpan.Zero, true))
            {
                MessageBox.Show("An instance of R-CARD M5 ODM is already running", "R-CARD M5 ODM", MessageBoxButton.OK, MessageBoxImage.Warning);
                Current.Shutdown(-1000);
                return;
            }

            // Releases only the hold taken by the WaitOne call above.
            _mutex.ReleaseMutex();

            // WPF formats bound dates and numbers as en-US by default; overriding the Language
            // default makes them follow the user's culture, before any element exists.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag));
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), metadata);

            base.OnStartup(e);

            // Bootstrap Unity and startup all modules
            (new Bootstrapper(e.Args)).Run();

            ThemeManager.ChangeAppStyle(
                Current,
                ThemeManager.GetAccent("Blue"),
                ThemeManager.GetAppTheme("BaseLight"));
        }
    }
}
