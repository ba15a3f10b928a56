/*
 * A drawing item for a door unit, with three kinds of setting: timed actions as
 * BoolWithTimeSpanProperty, actions gated by an access level as BoolWithAccessLevelProperty, and
 * plain display switches. Separate icons for the opened and closed state share one size setting.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// A door (unit) on a drawing, with the door actions that the operator may use on it.
    /// </summary>
    public class DrawingDoor : DrawingItem
    {
        public Unit Unit { get; set; }
        public BoolWithTimeSpanProperty AllowBlockDoor { get; set; }
        public BoolWithTimeSpanProperty AllowSetCardAndPinOnDoor { get; set; }
        public BoolWithTimeSpanProperty AllowSetCardOnlyOnDoor { get; set; }
        public BoolWithTimeSpanProperty AllowSetPinOnlyOnDoor { get; set; }
        public BoolWithTimeSpanProperty AllowUnlockDoor { get; set; }
        public BoolWithTimeSpanProperty AllowUnlockDoorAsTimeCode { get; set; }
        public BoolWithAccessLevelProperty AllowDoorOpenType1 { get; set; }
        public BoolWithAccessLevelProperty AllowDoorOpenType2 { get; set; }
        public BoolWithAccessLevelProperty AllowLockDoorAsCode { get; set; }
        /// <summary>
        /// Each icon carries its own user-change flag and ChangedTimeStamp.
        /// </summary>
        public DrawingItemIconProperty OpenedIcon { get; set; }
        public DrawingItemIconProperty ClosedIcon { get; set; }
        public DrawingItemIconSizeProperty IconSize { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
        public BoolProperty ShowPosOnDrawing { get; set; }
    }
}
