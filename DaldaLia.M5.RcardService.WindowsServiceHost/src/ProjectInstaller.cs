using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceModel;
using System.ServiceProcess;
using DaldaLia.M5.RcardService.Service;

namespace DaldaLia.M5.RcardService.WindowsServiceHost
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary>
        /// The installer and RcardWindowsService both read this name, so the registered service and
        /// the running ServiceBase always match; changing it renames the installed service.
        /// </summary>
        internal static String ServiceName = "RaServiceHost";
        internal static String ServiceDisplayName = "RaServiceHost";
        internal static string ServiceDescription = "R-CARD M5 Service Host";

        public ProjectInstaller()
        {
            Installers.Add(GetServiceInstaller());
            Installers.Add(GetServiceProcessInstaller());
        }

        private static ServiceInstaller GetServiceInstaller()
        {
            return new ServiceInstaller
            {
                ServiceName = ServiceName,
                DisplayName = ServiceDisplayName,
                Description = ServiceDescription,
                StartType = ServiceStartMode.Automatic
            };
        }

        private static ServiceProcessInstaller GetServiceProcessInstaller()
        {
            return new ServiceProcessInstaller
            {
                Account = ServiceAccount.LocalSystem,
            };
        }
    }

    internal class RcardWindowsService : ServiceBase
    {
        private ServiceHostBase _rcardServiceHost;
        public RcardWindowsService()
        {
            ServiceName = ProjectInstaller.ServiceName;
        }

        public static void Main()
        {
            // The log4net section of the exe's .config.
            log4net.Config.XmlConfigurator.Configure();
            ServiceBase.Run(new RcardWindowsService());
        }

        protected override void OnStart(string[] args)
        {
            // Each start builds its own host with an empty constructor string and no base addresses (the factory
            // sets the address), so a stop followed by a start in one process opens a new host.
            _rcardServiceHost = (new RcardServiceHostFactory()).CreateServiceHost(
            "", new Uri[] { });
            _rcardServiceHost.Open();
        }

        protected override void OnStop()
        {
            _rcardServiceHost.Close();
        }
    }
}
