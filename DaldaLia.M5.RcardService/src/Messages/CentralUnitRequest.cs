/*
 * Request for central units, with two integer query ids, a RequestType from the nested enum, a
 * required flag, and one or many central unit objects.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class CentralUnitRequest : RequestBase
    {
        /// <summary>
        /// Members are serialized by name, so client and service must share the same set of names,
        /// including ParentAndConnection.
        /// </summary>
        [DataContract]
        public enum CentralUnitRequestTypes
        {
            [EnumMember]
            Domain,

            [EnumMember]
            All,

            [EnumMember]
            Single,

            [EnumMember]
            Connection,

            [EnumMember]
            Parent,

            [EnumMember]
            ParentAndConnection
        }

        [DataMember(IsRequired = true)]
        public int QueryId;
        /// <summary>
        /// A second required integer, sent with every request whatever its RequestType.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int QueryIdTwo;
        [DataMember(IsRequired = true)]
        public bool IsSingleCentralUnitRequest;
        [DataMember(IsRequired = true)]
        public CentralUnitRequestTypes RequestType;
        [DataMember(IsRequired = true)]
        public CentralUnitTransferObject CentralUnitObjectToSet;
        [DataMember(IsRequired = true)]
        public CentralUnitTransferObject[] CentralUnitObjectsToSet;
    }
}
