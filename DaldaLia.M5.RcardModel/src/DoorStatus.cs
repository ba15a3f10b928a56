/*
 * Holds the live state of the unit behind a door on a drawing. Each flag is stored and read on its
 * own through the base class's Get and Set. No flag is derived from another, so setting one raises
 * a change for that flag alone. GetInnerModel reaches the unit through the door item that the
 * status was built for.
 */
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The state of a door (the unit behind it) on a drawing.
    /// </summary>
    public class DoorStatus : AbstractUnitStatus
    {
        public DoorStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
        }

        public UnitLiteModel GetInnerModel()
        {
            // The explicit cast throws InvalidCastException unless the drawing item is a
            // DrawingDoorModel.
            return ((DrawingDoorModel)DrawingItem).Unit;
        }

        /// <summary>
        /// The flags are independent: nothing here stops IsDoorOpen and IsDoorProppedOpen, for
        /// example, from disagreeing.
        /// </summary>
        public bool IsDoorUnLocked { get { return Get<bool>(); } set { Set(value); } }
        public bool IsDoorOpen { get { return Get<bool>(); } set { Set(value); } }
        public bool IsDoorForced { get { return Get<bool>(); } set { Set(value); } }
        public bool IsDoorBoltOpen { get { return Get<bool>(); } set { Set(value); } }
        public bool IsDoorProppedOpen { get { return Get<bool>(); } set { Set(value); } }
        public bool IsAlarmStateUndefined { get { return Get<bool>(); } set { Set(value); } }
        public bool HasDoorKeyBoardErrorLimit { get { return Get<bool>(); } set { Set(value); } }
        public bool HasDoorThreatAlarm { get { return Get<bool>(); } set { Set(value); } }
        public bool HasDoorBoltFault { get { return Get<bool>(); } set { Set(value); } }
        public bool HasLocalAlarmConnected { get { return Get<bool>(); } set { Set(value); } }
        public bool HasDoorSabotageOnBalancedInput { get { return Get<bool>(); } set { Set(value); } }
        public bool HasDoorSabotageTamper { get { return Get<bool>(); } set { Set(value); } }
    }
}
