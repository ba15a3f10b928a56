using System;
using System.Configuration;
using System.ServiceModel;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Builds the client side of the service's net.tcp endpoint, with the binding that the service host uses.
    /// </summary>
    public class ProxyFactory
    {
        private readonly ILogger _logger;

        public ProxyFactory(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The service's port: appSetting "PortNumber", else 8090 (as the service host reads it).
        /// </summary>
        public static int GetPortNumber()
        {
            int portNumber;
            return int.TryParse(ConfigurationManager.AppSettings["PortNumber"], out portNumber) ? portNumber : 8090;
        }

        public static string CreateEndPointAddress(string host, int port)
        {
            return $"net.tcp://{host}:{port}/RcardServices/RcardService";
        }

        /// <summary>
        /// A duplex channel factory to the address; the identity, when given, is the name that the server's
        /// certificate must carry.
        /// </summary>
        public DuplexChannelFactory<IRcardService> CreateChannelFactory(string address, object callback, string identity)
        {
            _logger.Debug("Creating channel to " + address);
            var endpointAddress = string.IsNullOrEmpty(identity)
                ? new EndpointAddress(address)
                : new EndpointAddress(new Uri(address), EndpointIdentity.CreateDnsIdentity(identity));
            return new DuplexChannelFactory<IRcardService>(new InstanceContext(callback), CreateNetTcpBinding(), endpointAddress);
        }

        private static NetTcpBinding CreateNetTcpBinding()
        {
            var timeout = new TimeSpan(0, 0, 10, 0);
            return new NetTcpBinding(SecurityMode.Transport)
            {
                Security = { Transport = { ClientCredentialType = TcpClientCredentialType.None } },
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
    }
}
