using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Domains, central unit connections and system time. The request type enums pick the scope.
    /// </summary>
    [ServiceContract()]
    public interface IRaSystemService
    {
        [OperationContract]
        DomainResponse GetDomains(DomainRequest request);

        /// <summary>
        /// The scope is chosen by CentralUnitConnectionRequestType: Domain, All or Single.
        /// </summary>
        [OperationContract]
        CentralUnitConnectionResponse GetCentralUnitConnections(CentralUnitConnectionRequest request);

        [OperationContract]
        SystemTimeResponse GetSystemTime(DefaultRequest request);
    }
}
