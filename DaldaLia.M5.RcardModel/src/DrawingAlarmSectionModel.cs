
/*
 * Places an alarm section as an icon with a size and direction. Of its settings, the six Allow
 * ones become commands through GetValidCommands when non-null and activated. The icon, the size,
 * the direction and the two Show settings are listed only in AllProperties.
 */
namespace DaldaLia.M5.RcardModel
{
    public class DrawingAlarmSectionModel : DrawingItemModel
    {
        /// <summary>
        /// AlarmSectionStatus.GetInnerModel returns this after casting the drawing item.
        /// </summary>
        public AlarmSectionModel AlarmSection { get; set; }
        public DrawingItemIconPropertyModel AlarmSectionIcon { get; set; }
        public DrawingItemIconSizePropertyModel IconSize { get; set; }
        public AnglePropertyModel IconDirection { get; set; }
        public BoolPropertyModel AllowIncludeSection { get; set; }
        public BoolPropertyModel AllowOmitSectionPermanently { get; set; }
        public BoolPropertyModel AllowOmitSectionResuming { get; set; }
        public BoolPropertyModel AllowOmitSectionUntilAlarmOn { get; set; }
        public BoolPropertyModel AllowOmitSectionUntilNextAlarmOn { get; set; }
        public BoolPropertyModel AllowResetSectionAfterAlarm { get; set; }
        public BoolPropertyModel ShowAlarmAddressOnDrawing { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
    }
}
