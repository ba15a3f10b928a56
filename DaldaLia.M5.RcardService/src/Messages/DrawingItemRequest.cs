/*
 * Request tied to a drawing by CurrentDrawingId that carries a template object for each kind of
 * drawing item: alarm area, alarm section, attendance area, camera, unit and drawing. No member is
 * marked required, so unset templates may be omitted and arrive as null.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class DrawingItemRequest : RequestBase
    {
        public DrawingItemRequest()
            : base()
        { }

        /// <summary>
        /// Declared long, while DrawingRequest.DrawingId is int, so ids moved between the two must
        /// fit in an int.
        /// </summary>
        [DataMember] public long CurrentDrawingId { get; set; }

        [DataMember] public AlarmAreaTransferObject AlarmAreaTemplateObject { get; set; }

        [DataMember] public AlarmSectionTransferObject AlarmSectionTemplateObject { get; set; }

        [DataMember] public AttendanceAreaTransferObject AttendanceAreaTemplateObject { get; set; }

        [DataMember] public CameraTransferObject CameraTemplateObject { get; set; }

        [DataMember] public UnitLiteTransferObject UnitLiteTemplateObject { get; set; }

        [DataMember] public DrawingTransferObject DrawingTemplateObject { get; set; }
    }
}
