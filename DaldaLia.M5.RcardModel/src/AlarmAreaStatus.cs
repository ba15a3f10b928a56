/*
 * Holds the live state of one alarm area on a drawing. The base class stores each property's value
 * through Get and Set. The one derived value, IsArmed, is computed from ArmState each time it is
 * read.
 */
using DaldaLia.M5.LanguageServices;
using M5ServerTypes;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The state of an alarm area on a drawing.
    /// </summary>
    public class AlarmAreaStatus : AbstractUnitStatus
    {
        public AlarmAreaStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
        }

        public AlarmAreaModel GetInnerModel()
        {
            // The explicit cast throws InvalidCastException if this status was built for any other
            // kind of drawing item.
            return ((DrawingAlarmAreaModel)DrawingItem).AlarmArea;
        }

        public bool AlarmOn { get { return Get<bool>(); } set { Set(value); } }

        public int ArmErrorNumber { get { return Get<int>(); } set { Set(value); } }

        public bool HasArmError { get { return Get<bool>(); } set { Set(value); } }

        public Types.ArmState ArmState
        {
            get { return Get<Types.ArmState>(); }
            // IsArmed has no stored value of its own, so its change is raised here whenever Set
            // reports a new ArmState.
            set { if (Set(value)) OnPropertyChanged(nameof(IsArmed)); }
        }

        /// <summary>
        /// Armed, also while waiting to be unarmed and at high priority.
        /// </summary>
        public bool IsArmed
        {
            get
            {
                var state = ArmState;
                // Three states count as armed; every other ArmState value, including unknown ones,
                // gives false.
                return state == Types.ArmState.ARM_STATE_ARMED || state == Types.ArmState.ARM_STATE_ARMED_WAIT_OFF || state == Types.ArmState.ARM_STATE_ARMED_HIGH_PRIO;
            }
        }
    }
}
