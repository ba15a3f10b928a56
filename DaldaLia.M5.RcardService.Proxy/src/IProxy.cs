using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The WCF connection to the service: the channel, the request stamp and the response check.
    /// </summary>
    public interface IProxy
    {
        IRcardService Instance { get; }

        void Connect(string address, IRcardServiceCallback callback, string identity);

        void Disconnect();

        /// <summary>
        /// Stamps the request with this client's application id, access token, a new request id and its version;
        /// returns the same request.
        /// </summary>
        T PrepareRequest<T>(T request) where T : RequestBase;

        /// <summary>
        /// Throws an ApplicationException with the service's message unless the response reports success.
        /// </summary>
        void VerifyResponse(ResponseBase response, RequestBase request);
    }
}
