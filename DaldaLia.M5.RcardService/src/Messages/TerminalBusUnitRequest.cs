/*
 * Terminal bus unit request: RequestType picks all units or a single one by QueryId, and one unit
 * or an array of them can be carried to set.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class TerminalBusUnitRequest : RequestBase
    {
        public TerminalBusUnitRequest()
            : base()
        { }

        /// <summary>
        /// Contract enum: All is 0 and Single is 1; values without EnumMember would not serialize.
        /// </summary>
        [DataContract]
        public enum TerminalBusUnitRequestTypes
        {
            [EnumMember] All = 0,

            [EnumMember] Single
        }

        [DataMember(IsRequired = true)] public int QueryId;

        [DataMember(IsRequired = true)] public bool IsSingleTerminalBusUnitRequest;

        [DataMember(IsRequired = true)] public TerminalBusUnitRequestTypes RequestType;

        [DataMember(IsRequired = true)] public TerminalBusUnitTransferObject TerminalBusUnitObjectToSet;

        [DataMember(IsRequired = true)] public TerminalBusUnitTransferObject[] TerminalBusUnitObjectsToSet;
    }
}
