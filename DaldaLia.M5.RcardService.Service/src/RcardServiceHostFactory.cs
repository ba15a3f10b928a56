/*
 * Builds the WCF host for RcardService. It is reached either through WCF's ServiceHostFactory
 * entry points or directly through CreateRcardServiceHost. A single factory owns one container,
 * one logger and one port, all set up in the constructor. Every host it creates shares that
 * container. The host listens over net.tcp with transport security and a server certificate. The
 * WCF entry points also add UDP discovery, and RegisterServiceAddress passes the same port to
 * NetshWrapper.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using System.ServiceModel.Security;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RcardService.Service
{
    public class RcardServiceHostFactory : ServiceHostFactory
    {
        private readonly IRcardServiceContainer _container;
        private readonly ILogger _logger;
        private readonly int _portNumber;

        /// <summary>
        /// The container, and with it the singleton services and the preloading, is built once per
        /// factory, and the port is read once here too.
        /// </summary>
        public RcardServiceHostFactory()
        {
            _container = new RcardServiceContainer();
            _logger = _container.Resolve<ILogger>();

            _portNumber = GetPortNumber();
        }

        /// <summary>
        /// The constructor string is ignored, so this always builds an RcardService host.
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(typeof(RcardService), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            // Only RcardService is accepted, because the host's endpoint and container are set up
            // for that contract alone.
            if (serviceType != typeof(RcardService))
            {
                throw new ArgumentException("serviceType");
            }

            // The base addresses WCF passes in are not used; the address is built from the local
            // machine name and the configured port.
            var serviceHost = CreateRcardServiceHost(Environment.MachineName);

            // The UDP discovery endpoint together with ServiceDiscoveryBehavior lets clients find
            // the host through WS-Discovery.
            serviceHost.AddServiceEndpoint(new UdpDiscoveryEndpoint());
            
            serviceHost.Description.Behaviors.Add(new ServiceDiscoveryBehavior());

            return serviceHost;
        }

        /// <summary>
        /// The host on net.tcp://{hostName}:{port}/RcardServices/ with the service's endpoint and certificate (Server.pfx
        /// beside the program, its password in the appSetting "CertificatePassword"), without discovery.
        /// </summary>
        internal RcardServiceHost CreateRcardServiceHost(string hostName)
        {
            var baseAddresses = new[] { new Uri($"net.tcp://{hostName}:{_portNumber}/RcardServices/") };

            var serviceHost = new RcardServiceHost(_container, typeof(RcardService), baseAddresses);

            var netTcpBinding = CreateNetTcpBinding();

            _ = serviceHost.AddServiceEndpoint(typeof(IRcardService), netTcpBinding, "RcardService");

            var certPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.pfx");

            serviceHost.Credentials.ServiceCertificate.Certificate = new X509Certificate2(certPath, ConfigurationManager.AppSettings["CertificatePassword"], X509KeyStorageFlags.Exportable);
            // Client certificates are validated by chain trust. At the transport level, however,
            // the binding asks clients for no credential.
            serviceHost.Credentials.ClientCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;

            return serviceHost;
        }

        /// <summary>
        /// Logs the port first, so the attempt is recorded even if the netsh registration fails.
        /// </summary>
        public void RegisterServiceAddress()
        {
            _logger.Info($"Trying to register port '{ _portNumber}' for use by the service application");
            NetshWrapper.RegisterServiceAddress(_portNumber);
        }

        private Binding CreateNetTcpBinding()
        {
            // The timeout is ten minutes and is used for both receiving and sending.
            var timeout = new TimeSpan(0 ,0,10,0);

            // All size and reader quotas are raised to int.MaxValue, so large messages and deep or
            // long payloads are not rejected by WCF's default limits.
            return new NetTcpBinding(SecurityMode.Transport)
            {
                Security =
                {
                    Transport =
                    {
                        ClientCredentialType = TcpClientCredentialType.None
                    }
                },
                ReceiveTimeout = timeout,
                SendTimeout = timeout,
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas =
                {
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue,
                    MaxStringContentLength = int.MaxValue
                }
            };
        }

        /// <summary>
        /// Returns the parsed "PortNumber" app setting, or 8090 if the setting is missing or not an
        /// integer. For example, "9000" gives 9000 and "abc" gives 8090.
        /// </summary>
        private static int GetPortNumber()
        {
            int portNumber;

            var portAsString = ConfigurationManager.AppSettings["PortNumber"];

            if (!int.TryParse(portAsString, out portNumber))
            {
                portNumber = 8090;
            }

            return portNumber;
        }
    }
}
