/*
 * Adds to the base drawing item the alarm area it shows, the area's outline and label position,
 * and one BoolProperty per operator action or display switch. Each BoolProperty carries its own
 * ChangedTimeStamp apart from the item's.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// An alarm area drawn as a polygon, with the area actions that the operator may use on it.
    /// </summary>
    public class DrawingAlarmArea : DrawingItem
    {
        public AlarmArea AlarmArea { get; set; }
        /// <summary>
        /// Corners are integer Points while the label position is double, so the two use different
        /// precision.
        /// </summary>
        public List<Point> AreaCorners { get; set; }
        public double LabelX { get; set; }
        public double LabelY { get; set; }
        /// <summary>
        /// Every permission here stays null until set, since no constructor fills them.
        /// </summary>
        public BoolProperty AllowTurnAlarmOn { get; set; }
        public BoolProperty AllowTurnAlarmOff { get; set; }
        public BoolProperty AllowResetAlarmAreas { get; set; }
        public BoolProperty AllowResetAlarmSections { get; set; }
        public BoolProperty AllowSwitchToNormalOperationMode { get; set; }
        public BoolProperty AllowSwitchToNormalOrWalkTestOperationMode { get; set; }
        public BoolProperty AllowSwitchToNormalOrServiceOperationMode { get; set; }
        public BoolProperty AllowSilenceAllSirens { get; set; }
        public BoolProperty AllowSilenceIndoorOutdoorSirens { get; set; }
        public BoolProperty AllowSilenceFireAlarmSirens { get; set; }
        public BoolProperty AllowTurnEntrenceSignalOn { get; set; }
        public BoolProperty AllowTurnEntrenceSignalOff { get; set; }
        public BoolProperty ShowNameOnDrawing { get; set; }
    }
}
