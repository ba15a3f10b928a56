/*
 * Maps event-part records between the row type EventPartsBase and the business type EventParts,
 * copying only the row's FkParam to CardId and back.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class EventPartsConverter
    {
        /// <summary>
        /// There is no null check, so a null row throws NullReferenceException. No other row member
        /// is carried over.
        /// </summary>
        public static EventParts ToBusiness(EventPartsBase eventPartsBase)
        {
            return new EventParts
            {
                CardId = eventPartsBase.FkParam
            };
        }

        public static List<EventParts> ToBusiness(List<EventPartsBase> eventsBase)
        {
            return eventsBase.Select(ToBusiness).ToList();
        }

        public static EventPartsBase ToBase(EventParts eventParts)
        {
            return new EventPartsBase()
            {
                FkParam = eventParts.CardId
            };
        }

        public static List<EventPartsBase> ToBase(List<EventParts> events)
        {
            return events.Select(ToBase).ToList();
        }
    }
}
