/*
 * Request with a ChildRelationObjectTypes value and a parent transfer object, both required,
 * besides the shared request fields such as Action.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;
using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ChildrenRequest : RequestBase
    {
        [DataMember(IsRequired = true)]
        public ChildRelationObjectTypes QueryTypes;
        [DataMember(IsRequired = true)]
        public TransferObject ParentObject;
    }
}
