using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DaldaLia.M5.LanguageServices;
using M5ServerTypes;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The live state of one item of a drawing in operation: the alarm state, type and event of the object behind it.
    /// Every change is notified, also for the properties that follow from the alarm state.
    /// </summary>
    public abstract class AbstractUnitStatus : INotifyPropertyChanged
    {
        public enum MainEventType
        {
            MainAlarm
        }

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        protected AbstractUnitStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService)
        {
            DrawingItem = drawingItem;
            Drawing = drawing;
            LanguageService = languageService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DrawingItemModel DrawingItem { get; private set; }

        public DrawingModel Drawing { get; private set; }

        public ILanguageService LanguageService { get; private set; }

        public Types.AlarmState CurrentAlarmState
        {
            get { return Get<Types.AlarmState>(); }
            set
            {
                if (!Set(value)) return;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(NeedSigning));
                OnPropertyChanged(nameof(NeedPassword));
                OnPropertyChanged(nameof(AlarmStatusMessage));
            }
        }

        public Types.AlarmType CurrentAlarmType { get { return Get<Types.AlarmType>(); } set { Set(value); } }

        public MainEventType CurrentMainEventType { get { return Get<MainEventType>(); } set { Set(value); } }

        public int CurrentEventType { get { return Get<int>(); } set { Set(value); } }

        /// <summary>
        /// What the operator is to do about the alarm.
        /// </summary>
        public string ResponseMessage { get { return Get<string>(); } set { Set(value); } }

        public bool HasComError { get { return Get<bool>(); } set { Set(value); } }

        /// <summary>
        /// The alarm is on: states 3, 4, 5 and 7, as the alarm list counts them.
        /// </summary>
        public bool IsActive
        {
            get
            {
                var state = CurrentAlarmState;
                return state == Types.AlarmState.RA_ALARM_ON || state == Types.AlarmState.RA_ALARM_ON_MUSTRESET
                    || state == Types.AlarmState.RA_ALARM_ON_RESETED || state == Types.AlarmState.RA_ALARM_ON_MUSTRESET_PASSWORD;
            }
        }

        /// <summary>
        /// The alarm must be reset (signed) by the operator.
        /// </summary>
        public bool NeedSigning
        {
            get
            {
                var state = CurrentAlarmState;
                return state == Types.AlarmState.RA_ALARM_OFF_MUSTRESET || state == Types.AlarmState.RA_ALARM_ON_MUSTRESET || NeedPassword;
            }
        }

        /// <summary>
        /// The alarm must be reset with a password.
        /// </summary>
        public bool NeedPassword
        {
            get
            {
                var state = CurrentAlarmState;
                return state == Types.AlarmState.RA_ALARM_ON_MUSTRESET_PASSWORD || state == Types.AlarmState.RA_ALARM_OFF_MUSTRESET_PASSWORD;
            }
        }

        /// <summary>
        /// The text of the alarm state; empty when the state has none.
        /// </summary>
        public virtual string AlarmStatusMessage
        {
            get { return RaAlarmLang.GetAlarmStateText(CurrentAlarmState, LanguageService) ?? ""; }
        }

        public virtual string Information
        {
            get { return DrawingItem.Name; }
        }

        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        /// <summary>
        /// False, and nothing notified, when the value is the one held.
        /// </summary>
        protected bool Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(Get<T>(propertyName), value)) return false;
            _values[propertyName] = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
