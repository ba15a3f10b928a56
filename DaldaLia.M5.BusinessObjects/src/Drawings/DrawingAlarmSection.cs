namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// An alarm section on a drawing, with the section actions that the operator may use on it.
    /// </summary>
    public class DrawingAlarmSection : DrawingItem
    {
        public AlarmSection AlarmSection { get; set; }
        public DrawingItemIconProperty AlarmSectionIcon { get; set; }
        public AngleProperty IconDirection { get; set; }
        public DrawingItemIconSizeProperty IconSize { get; set; }
        public BoolProperty AllowIncludeSection { get; set; }
        public BoolProperty AllowOmitSectionPermanently { get; set; }
        public BoolProperty AllowOmitSectionResuming { get; set; }
        public BoolProperty AllowOmitSectionUntilAlarmOn { get; set; }
        public BoolProperty AllowOmitSectionUntilNextAlarmOn { get; set; }
        public BoolProperty AllowResetSectionAfterAlarm { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
        public BoolProperty ShowAlarmAddressOnDrawing { get; set; }
    }
}
