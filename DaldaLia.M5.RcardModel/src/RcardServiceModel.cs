
namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// A service endpoint that clients can connect to; Identity is the server identity the connection expects.
    /// </summary>
    public class RcardServiceModel
    {
        public RcardServiceModel(string endPointAddress)
            : this(endPointAddress, null)
        {
        }

        public RcardServiceModel(string endPointAddress, string identity)
        {
            EndPointAddress = endPointAddress;
            Identity = identity;
        }

        public string EndPointAddress { get; }
        public string Identity { get; }
    }
}
