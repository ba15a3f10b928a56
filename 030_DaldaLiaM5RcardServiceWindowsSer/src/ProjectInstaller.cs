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
        private readonly ServiceHostBase _rcardServiceHost;
        public RcardWindowsService()
        {
            ServiceName = ProjectInstaller.ServiceName;
            // The host is built once here, before ServiceBase.Run, with an empty constructor
            // string and no base addresses, so its endpoints must come from configuration.
            _rcardServiceHost = (new RcardServiceHostFactory()).CreateServiceHost(
            "", new Uri[] { });
        }

        public static void Main()
        {
            ServiceBase.Run(new RcardWindowsService());
        }

        protected override void OnStart(string[] args)
        {
            // Open and Close act on the same host instance, so a stop followed by a start in one
            // process would reuse a closed host.
            _rcardServiceHost.Open();
        }

        protected override void OnStop()
        {
            _rcardServiceHost.Close();
        }
    }
}
