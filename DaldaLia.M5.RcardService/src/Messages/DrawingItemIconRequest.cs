/*
 * Drawing-item icon request: RequestType picks reading one icon, reading all, saving or deleting,
 * and QueryId and IconToSet supply the key and icon object.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingItemIconRequest : RequestBase
    {
        /// <summary>
        /// Only EnumMember values belong to the contract; Single is fixed at 0, so ReadAll is 1,
        /// Save 2 and Delete 3.
        /// </summary>
        [DataContract]
        public enum DrawingItemIconRequestTypes
        {
            [EnumMember] Single = 0,

            [EnumMember] ReadAll,

            [EnumMember] Save,

            [EnumMember] Delete
        }

        public DrawingItemIconRequest()
            : base()
        { }

        [DataMember(IsRequired = true)] public bool IsSingleIconRequest;

        [DataMember(IsRequired = true)] public DrawingItemIconTransferObject IconToSet;

        [DataMember(IsRequired = true)] public DrawingItemIconRequestTypes RequestType;

        [DataMember(IsRequired = true)] public int QueryId;
    }
}
