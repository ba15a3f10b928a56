/*
 * Unit query: QueryId gives the key and RequestType, a UnitRequestType, chooses the query; both
 * are required.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.Unit
{
    [DataContract]
    public class UnitRequest : RequestBase
    {
        public UnitRequest()
            : base()
        { }

        [DataMember(IsRequired = true)] public int QueryId;

        [DataMember(IsRequired = true)] public UnitRequestType RequestType;
    }
}
