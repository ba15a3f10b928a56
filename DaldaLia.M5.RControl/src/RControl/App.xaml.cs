using System.Windows;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// R-Control's start: log4net reads its settings from the program's config file, then the
    /// bootstrapper logs on and shows the main view.
    /// </summary>
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
            base.OnStartup(e);
            new Bootstrapper().Run();
        }
    }
}
