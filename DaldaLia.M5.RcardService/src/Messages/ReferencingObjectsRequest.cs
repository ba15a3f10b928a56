/*
 * Asks which objects reference TargetObject; QueryTypes, a ReferencingObjectTypes value, limits
 * the kinds searched, and both members are required.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ReferencingObjectsRequest : RequestBase
    {
        public ReferencingObjectsRequest() : base() { }

        [DataMember(IsRequired = true)]
        public ReferencingObjectTypes QueryTypes;

        [DataMember(IsRequired = true)]
        public TransferObject TargetObject;
    }
}
