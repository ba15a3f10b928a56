/*
 * Request pairing a ChildRelationObjectTypes value with one transfer object. Both members are
 * required.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ChildRelationRequest:RequestBase
    {
        [DataMember(IsRequired = true)]
        public ChildRelationObjectTypes QueryTypes;
        [DataMember(IsRequired = true)]
        public TransferObject TransferObject;
    }
}
