/*
 * Offline unit query: QueryId gives the key and RequestType, an OfflineUnitRequestType, chooses
 * the query; both are required.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    [DataContract]
    public class OfflineUnitRequest : RequestBase
    {
        public OfflineUnitRequest()
            : base()
        { }

        [DataMember(IsRequired = true)] public int QueryId;

        [DataMember(IsRequired = true)] public OfflineUnitRequestType RequestType;
    }
}
