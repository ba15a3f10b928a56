/*
 * Asks for the permission on one ApplicationFeature, sent as the required Feature member.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

using SystemResources;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class SecurityPermissionRequest : RequestBase
    {
        public SecurityPermissionRequest()
            : base()
        { }

        [DataMember(IsRequired = true)]
        public ApplicationFeature Feature;
    }
}
