/*
 * Unit input request that carries alarm section objects, one or an array, with two query keys and
 * a type that chooses all or a single item.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class UnitInputRequest : RequestBase
    {
        public UnitInputRequest()
            : base()
        { }

        /// <summary>
        /// Contract enum: All is 0 and Single is 1; only EnumMember values serialize.
        /// </summary>
        [DataContract]
        public enum UnitInputRequestTypes
        {
            [EnumMember] All = 0,

            [EnumMember] Single,
        }

        [DataMember(IsRequired = true)] public int QueryId;

        [DataMember(IsRequired = true)] public bool IsSingleUnitInputRequest;

        [DataMember(IsRequired = true)] public UnitInputRequestTypes RequestType;

        [DataMember(IsRequired = true)] public AlarmSectionTransferObject AlarmSectionObjectToSet;

        [DataMember(IsRequired = true)] public AlarmSectionTransferObject[] AlarmSectionObjectsToSet;
        
        /// <summary>
        /// A second required integer key sent alongside QueryId.
        /// </summary>
        [DataMember(IsRequired = true)] public int QueryIdTwo;
    }
}
