/*
 * Request for alarm areas that picks a query kind through the nested RequestType enum together
 * with an integer QueryId, and carries one or many alarm area objects.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AlarmAreaRequest : RequestBase
    {
        /// <summary>
        /// This enum is a data contract whose members are sent by name, so renaming one changes the
        /// wire format while reordering them does not.
        /// </summary>
        [DataContract]
        public enum AlarmAreaRequestTypes
        {
            [EnumMember]
            Domain,

            [EnumMember]
            All,

            [EnumMember]
            Single,

            [EnumMember]
            AlarmSystem,

			[EnumMember]
			AlarmSystemNotConnectedToAlarmSystem
        }

        [DataMember(IsRequired = true)]
        public AlarmAreaTransferObject AlarmAreaObjectToSet;
        [DataMember(IsRequired = true)]
        public AlarmAreaTransferObject[] AlarmAreaObjectsToSet;
        [DataMember(IsRequired = true)]
        public bool IsSingleAlarmAreaRequest;
        [DataMember(IsRequired = true)]
        public int QueryId;
        [DataMember(IsRequired = true)]
        public AlarmAreaRequestTypes RequestType;
    }
}
