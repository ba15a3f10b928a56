/*
 * Request that carries one control-unit transfer object to the service.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class ControlUnitRequest : RequestBase
    {
        public ControlUnitRequest()
            : base()
        { }

        /// <summary>
        /// A public field rather than a property; being required, a message without it fails
        /// deserialization.
        /// </summary>
        [DataMember(IsRequired = true)] public RcontrolTransferObject RcontrolObject;
    }
}
