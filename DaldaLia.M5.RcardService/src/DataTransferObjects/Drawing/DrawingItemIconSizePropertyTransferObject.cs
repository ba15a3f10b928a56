/*
 * Holds an icon size as a whole-number percent in its own required member, so drawing items carry
 * the size alongside the icon but separate from it.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    [DataContract]
    public class DrawingItemIconSizePropertyTransferObject : TransferObject
    {
        /// <summary>
        /// Icon size in percent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int IconSizeInPercent { get; set; }
    }
}
