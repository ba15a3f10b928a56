using System.Collections.Generic;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess.Workers;
using DaldaLia.M5.AttendanceListsPrinter.Model;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    internal partial class RaServerDataAccess
    {
        /// <summary>
        /// Fills each area with the cards inside it: the card's user or visitor, its last entry or exit event and
        /// the reader unit of that event.
        /// </summary>
        internal void GetAttendeesInAreas(List<AttendanceAreaModel> areas)
        {
            var worker = new CardWorker(new Repository());
            foreach (var area in areas)
            {
                foreach (var cardInArea in worker.ReadCardsInAttendanceArea(RaCliConnection, area.Id))
                {
                    var card = GetCard(cardInArea.PkCardCounter);
                    var lastEvent = GetLastEventForCard(cardInArea.PkCardCounter);
                    var lastUnit = lastEvent == null ? null : GetUnit(lastEvent.UnitId);
                    area.Attendees.Add(IsVisitor(card)
                        ? new AttendeeModel(area, GetVisitor(card.VisitorId ?? 0), lastEvent, lastUnit, card)
                        : new AttendeeModel(area, GetUser((int)card.UserId), lastEvent, lastUnit, card));
                }
                Logger.Debug($"  + {area.Attendees.Count} attendees in area '{area.Name}'");
            }
        }
    }
}
