/*
 * Draws an alarm area as a polygon with a label and carries its settings. Each Allow setting that
 * is non-null and has IsActivated set is returned by GetValidCommands as an operator command.
 * ShowNameOnDrawing appears in AllProperties but never as a command, because its name lacks the
 * Allow prefix.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingAlarmAreaModel : DrawingItemModel
    {
        public AlarmAreaModel AlarmArea { get; set; }
        /// <summary>
        /// The corners are System.Windows.Point values with double coordinates, while the label
        /// position is held as ints.
        /// </summary>
        public ObservableCollection<Point> AreaCorners { get; set; }
        public int LabelX { get; set; }
        public int LabelY { get; set; }
        /// <summary>
        /// A null setting is skipped by both AllProperties and GetValidCommands, so the item simply
        /// offers no such command.
        /// </summary>
        public BoolPropertyModel AllowTurnAlarmOn { get; set; }
        public BoolPropertyModel AllowTurnAlarmOff { get; set; }
        public BoolPropertyModel AllowResetAlarmAreas { get; set; }
        public BoolPropertyModel AllowResetAlarmSections { get; set; }
        public BoolPropertyModel AllowSwitchToNormalOperationMode { get; set; }
        public BoolPropertyModel AllowSwitchToNormalOrWalkTestOperationMode { get; set; }
        public BoolPropertyModel AllowSwitchToNormalOrServiceOperationMode { get; set; }
        public BoolPropertyModel AllowSilenceAllSirens { get; set; }
        public BoolPropertyModel AllowSilenceIndoorOutdoorSirens { get; set; }
        public BoolPropertyModel AllowSilenceFireAlarmSirens { get; set; }
        public BoolPropertyModel AllowTurnEntrenceSignalOn { get; set; }
        public BoolPropertyModel AllowTurnEntrenceSignalOff { get; set; }
        public BoolPropertyModel ShowNameOnDrawing { get; set; }
    }
}
