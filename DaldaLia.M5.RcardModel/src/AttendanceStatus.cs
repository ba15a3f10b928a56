using System;
using System.Collections.ObjectModel;
using System.Linq;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// The state of an attendance area: its counters and flags from the attendance events, and the cards now in
    /// the area from the card-in extra events (R-Control's DataManager fills both).
    /// </summary>
    public class AttendanceStatus : AbstractUnitStatus
    {
        /// <summary>
        /// One card in the area. The texts are the card-in event's fields in the order R-Control passes them.
        /// </summary>
        public class AttendanceCard
        {
            public AttendanceCard(int cardId, string cardNumber, string name, string company, string unitName, DateTime time)
            {
                CardId = cardId;
                CardNumber = cardNumber;
                Name = name;
                Company = company;
                UnitName = unitName;
                Time = time;
            }

            public int CardId { get; private set; }
            public string CardNumber { get; private set; }
            public string Name { get; private set; }
            public string Company { get; private set; }
            public string UnitName { get; private set; }
            public DateTime Time { get; private set; }
        }

        public AttendanceStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
        {
            AttendanceList = new ObservableCollection<AttendanceCard>();
        }

        public AttendanceAreaModel GetInnerModel()
        {
            return ((DrawingAttendanceAreaModel)DrawingItem).AttendanceArea;
        }

        public ObservableCollection<AttendanceCard> AttendanceList { get; private set; }

        /// <summary>
        /// A card seen again replaces its earlier entry, so each card is listed once.
        /// </summary>
        public void AddCardToAttendanceList(AttendanceCard card)
        {
            lock (AttendanceList)
            {
                RemoveCardFromAttendanceList(card.CardId);
                AttendanceList.Add(card);
            }
        }

        public void RemoveCardFromAttendanceList(int cardId)
        {
            lock (AttendanceList)
            {
                foreach (var card in AttendanceList.Where(c => c.CardId == cardId).ToList())
                {
                    AttendanceList.Remove(card);
                }
            }
        }

        public DateTime TimeOfReset { get { return Get<DateTime>(); } set { Set(value); } }

        public int NumberOfCardsInArea { get { return Get<int>(); } set { Set(value); } }

        public int NumberOfPassagesFromReset { get { return Get<int>(); } set { Set(value); } }

        public bool HasCounterStopped { get { return Get<bool>(); } set { Set(value); } }

        public bool IsAreaEmpty { get { return Get<bool>(); } set { Set(value); } }

        public int BtMaxStayTimeAlarm { get { return Get<int>(); } set { Set(value); } }

        public int BtStoppedAntiPassback { get { return Get<int>(); } set { Set(value); } }

        public int BtLevelHigh { get { return Get<int>(); } set { Set(value); } }
    }
}
