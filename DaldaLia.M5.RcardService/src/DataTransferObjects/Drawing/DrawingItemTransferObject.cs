/*
 * Base contract for every item placed on a drawing, holding the position, ids, name and
 * description that all such items share.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// The known-type list names the six drawing item subclasses, so a member declared as this type
    /// can carry any of them. A new subclass must be added here, or serializing it through such a
    /// member fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DrawingAlarmAreaTransferObject))]
    [KnownType(typeof(DrawingAlarmSectionTransferObject))]
    [KnownType(typeof(DrawingAttendanceAreaTransferObject))]
    [KnownType(typeof(DrawingCameraTransferObject))]
    [KnownType(typeof(DrawingDoorTransferObject))]
    [KnownType(typeof(DrawingLinkToDrawingTransferObject))]
    public class DrawingItemTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int X { get; set; }

        [DataMember(IsRequired = true)]
        public int Y { get; set; }

        [DataMember(IsRequired = true)]
        public int Id { get; set; }
        
        [DataMember(IsRequired = true)]
        public int DrawingId { get; set; }
        
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }
    }
}
