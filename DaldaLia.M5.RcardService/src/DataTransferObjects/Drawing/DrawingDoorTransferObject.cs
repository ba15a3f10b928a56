using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// A door unit placed on a drawing, with the door actions allowed on it.
    /// </summary>
    [DataContract]
    public class DrawingDoorTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// read from main unit
        /// </summary>
        [DataMember(IsRequired = true)]
        public UnitLiteTransferObject Unit { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowUnlockDoor { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowUnlockDoorAsTimeCode { get; set; }

        /// <summary>
        /// visible and enabled when unit supports lock code
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowLockDoorAsCode { get; set; }

        /// <summary>
        /// visible and enabled when visible and enabled when unit supports entrance code
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowSetCardOnlyOnDoor { get; set; }

        /// <summary>
        /// visible and enabled when unit supports entrance code
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowSetPinOnlyOnDoor { get; set; }

        /// <summary>
        /// visible and enabled when unit supports entrance code
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowSetCardAndPinOnDoor { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolWithTimeSpanPropertyTransferObject AllowBlockDoor { get; set; }

        /// <summary>
        /// visible and enabled when "AllowDefaultDoorOpen" is false.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowDoorOpenType1 { get; set; }

        /// <summary>
        /// visible and enabled when "AllowDefaultDoorOpen" is false.
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject AllowDoorOpenType2 { get; set; }

        /// <summary>
        /// Separate icons for the opened and closed states.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DrawingItemIconPropertyTransferObject OpenedIcon { get; set; }

        [DataMember(IsRequired = true)]
        public DrawingItemIconPropertyTransferObject ClosedICon { get; set; }

        /// <summary>
        /// One size applies to both the opened and closed icons.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        /// <summary>
        /// visible and enabled
        /// </summary>
        [DataMember(IsRequired = true)]
        public BoolPropertyTransferObject ShowPosOnDrawing { get; set; }
    }
}
