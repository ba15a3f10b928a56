/*
 * Connects a client to the service over a duplex WCF channel and stamps each outgoing request.
 * Connect drops any earlier connection, builds a channel factory through ProxyFactory and sends a
 * token request; the token it returns is kept, and PrepareRequest puts it on every later request
 * until Disconnect clears it. VerifyResponse logs a non-success response and throws. Instance, the
 * channel factory and the token are set by Connect and cleared together by Disconnect.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class Proxy : IProxy
    {
        private readonly ILogger _logger;
        private readonly ProxyFactory _proxyFactory;
        private DuplexChannelFactory<IRcardService> _channelFactory;
        private string _accessToken;

        public Proxy(ILogger logger, ProxyFactory proxyFactory)
        {
            _logger = logger;
            _proxyFactory = proxyFactory;
        }

        public IRcardService Instance { get; private set; }

        /// <summary>
        /// Opens a duplex channel to the address and fetches the access token that every later request carries.
        /// </summary>
        public void Connect(string address, IRcardServiceCallback callback, string identity)
        {
            // Disconnecting first closes any previous factory and clears the old token, so the
            // token request below goes out with a null token.
            Disconnect();
            _channelFactory = _proxyFactory.CreateChannelFactory(address, callback, identity);
            Instance = _channelFactory.CreateChannel();
            var request = PrepareRequest(new TokenRequest());
            var response = Instance.GetToken(request);
            // If the token request fails, the exception leaves Instance and the factory set while
            // _accessToken stays null.
            VerifyResponse(response, request);
            _accessToken = response.AccessToken;
            _logger.Info("Connected to " + address);
        }

        /// <summary>
        /// Closes the channel factory, which ends the session at once (closing the channel itself waits for the
        /// close timeout under Mono); aborts when closing fails.
        /// </summary>
        public void Disconnect()
        {
            // The fields are cleared before closing, so the proxy counts as disconnected even when
            // Close throws; a second call finds null and returns at once.
            var channelFactory = _channelFactory;
            _channelFactory = null;
            Instance = null;
            _accessToken = null;
            if (channelFactory == null)
                return;
            try
            {
                channelFactory.Close();
            }
            catch (Exception)
            {
                channelFactory.Abort();
            }
        }

        public T PrepareRequest<T>(T request) where T : RequestBase
        {
            request.ApplicationId = GetApplicationId();
            request.AccessToken = _accessToken;
            request.RequestId = Guid.NewGuid().ToString();
            // This is the version of the assembly that holds RequestBase, not of this proxy's
            // assembly.
            request.Version = typeof(RequestBase).Assembly.GetName().Version.ToString();
            request.ClientInfo = Environment.MachineName;
            return request;
        }

        public void VerifyResponse(ResponseBase response, RequestBase request)
        {
            if (response.MessageResponse != MessageResponseType.Success)
            {
                _logger.Error(response.Message);
                throw new ApplicationException(response.Message);
            }
        }

        /// <summary>
        /// The programs name themselves in the appSetting "ApplicationId" (M5Application names).
        /// </summary>
        private static M5Application GetApplicationId()
        {
            M5Application applicationId;
            // A missing or unparsable setting gives M5Application.NotSet; Enum.TryParse also
            // accepts numeric text such as "3".
            return Enum.TryParse(ConfigurationManager.AppSettings["ApplicationId"], out applicationId) ? applicationId : M5Application.NotSet;
        }
    }
}
