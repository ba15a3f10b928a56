/*
 * Shows one attendance area's cards in a window owned by the active window and titled with the
 * area's name. The reset button sends a RESET_CARD command for the selected card through the
 * provider, run via InteractiveDrawingHelper.CreateCmdWork with the area's unit status.
 */
using System.Collections.Concurrent;
using System.Windows;
using DaldaLia.M5.DataAccessContract.RaCliCommand;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// The cards now in an attendance area; where the area allows it, the selected card is reset (taken out of
    /// the area on the controller).
    /// </summary>
    public partial class AttendanceListView
    {
        private readonly IProvider _provider;
        private readonly DrawingAttendanceAreaModel _drawingAttendanceArea;
        private readonly ConcurrentDictionary<object, AbstractUnitStatus> _unitStatuses;

        public AttendanceListView(IProvider provider, DrawingAttendanceAreaModel drawingAttendanceArea, ConcurrentDictionary<object, AbstractUnitStatus> unitStatuses)
        {
            _provider = provider;
            _drawingAttendanceArea = drawingAttendanceArea;
            _unitStatuses = unitStatuses;
            InitializeComponent();
            Owner = InteractiveDrawingHelper.FindActiveWindow();
            Title = drawingAttendanceArea.AttendanceArea.Name;
        }

        private void ResetCardButtonClick(object sender, RoutedEventArgs e)
        {
            var card = AttendanceGrid.SelectedItem as AttendanceStatus.AttendanceCard;
            // Returns early when no card is selected or the area's AllowResetCard setting is off,
            // so the command goes out only for an allowed area.
            if (card == null || !_drawingAttendanceArea.AllowResetCard.IsActivated)
            {
                return;
            }
            // The status lookup runs on click, before CreateCmdWork. The dictionary indexer throws
            // KeyNotFoundException if the area object has no entry, so it must be there when the
            // view is used.
            InteractiveDrawingHelper.CreateCmdWork(() =>
                _provider.ControlUnit(new AttendanceCommand(_drawingAttendanceArea.AttendanceArea.Id, AttendanceCommand.CommandType.RESET_CARD)
                {
                    PkCard = card.CardId
                }), _provider, _unitStatuses[_drawingAttendanceArea.AttendanceArea], false);
        }
    }
}
