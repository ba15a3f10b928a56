
/*
 * Places a door by its unit with open and closed icons. All ten Allow settings derive from
 * BoolPropertyModel, so GetValidCommands offers each of them that is non-null and activated. The
 * three setting types add access levels and durations to some of them. The icons, the size and the
 * Show settings appear only in AllProperties.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingDoorModel : DrawingItemModel
    {
        /// <summary>
        /// DoorStatus.GetInnerModel returns this unit.
        /// </summary>
        public UnitLiteModel Unit { get; set; }
        public BoolWithTimeSpanPropertyModel AllowBlockDoor { get; set; }
        public BoolWithTimeSpanPropertyModel AllowSetCardAndPinOnDoor { get; set; }
        public BoolWithTimeSpanPropertyModel AllowSetCardOnlyOnDoor { get; set; }
        public BoolWithTimeSpanPropertyModel AllowSetPinOnlyOnDoor { get; set; }
        public BoolWithTimeSpanPropertyModel AllowUnlockDoor { get; set; }
        public BoolWithTimeSpanPropertyModel AllowUnlockDoorAsTimeCode { get; set; }
        public BoolWithAccessLevelPropertyModel AllowDoorOpenType1 { get; set; }
        public BoolWithAccessLevelPropertyModel AllowDoorOpenType2 { get; set; }
        public BoolWithAccessLevelPropertyModel AllowLockDoorAsCode { get; set; }
        public BoolPropertyModel AllowDoorReset { get; set; }
        public DrawingItemIconPropertyModel OpenedIcon { get; set; }
        public DrawingItemIconPropertyModel ClosedIcon { get; set; }
        public DrawingItemIconSizePropertyModel IconSize { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
        public BoolPropertyModel ShowPosOnDrawing { get; set; }
    }
}
