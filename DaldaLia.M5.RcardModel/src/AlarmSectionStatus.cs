using DaldaLia.M5.LanguageServices;
using M5ServerTypes;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The state of an alarm section (input) on a drawing.
    /// </summary>
    public class AlarmSectionStatus : AbstractUnitStatus
    {
        public AlarmSectionStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
        }

        public AlarmSectionModel GetInnerModel()
        {
            return ((DrawingAlarmSectionModel)DrawingItem).AlarmSection;
        }

        public Types.AlarmSectionState AlarmSectionState { get { return Get<Types.AlarmSectionState>(); } set { Set(value); } }

        /// <summary>
        /// False while the section is omitted (not connected to the alarm system).
        /// </summary>
        public bool IsConnected { get { return Get<bool>(); } set { Set(value); } }
    }
}
