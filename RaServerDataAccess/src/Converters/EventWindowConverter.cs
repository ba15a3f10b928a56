/*
 * Copies event-window settings between the row type EventWindowBase and the business type
 * EventWindow, for one object or a list, using the same eight properties under the same names on
 * both sides.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    /// <summary>
    /// The class is not static, but all its members are static, so callers use it without an
    /// instance.
    /// </summary>
    public class EventWindowConverter
    {
        /// <summary>
        /// Values are assigned as they are, with no conversion or validation, and a null argument
        /// throws NullReferenceException. A property added to either type must be added to both
        /// initializers, or it is lost on a round trip.
        /// </summary>
        public static EventWindow ToBusiness(EventWindowBase baseObj)
        {
            return new EventWindow
            {
                PkEventWindow = baseObj.PkEventWindow,
                AndOr = baseObj.AndOr,
                Behavior = baseObj.Behavior,
                BitMask = baseObj.BitMask,
                EventWindowName = baseObj.EventWindowName,
                EventWindowType = baseObj.EventWindowType,
                PkEventWindowAdminRef = baseObj.PkEventWindowAdminRef,
                ShowAsTab = baseObj.ShowAsTab
            };
        }

        public static List<EventWindow> ToBusiness(List<EventWindowBase> baseObj)
        {
            return baseObj.Select(ToBusiness).ToList();
        }

        public static EventWindowBase ToBase(EventWindow busObj)
        {
            return new EventWindowBase
            {
                PkEventWindow = busObj.PkEventWindow,
                AndOr = busObj.AndOr,
                Behavior = busObj.Behavior,
                BitMask = busObj.BitMask,
                EventWindowName = busObj.EventWindowName,
                EventWindowType = busObj.EventWindowType,
                PkEventWindowAdminRef = busObj.PkEventWindowAdminRef,
                ShowAsTab = busObj.ShowAsTab
            };
        }

        /// <summary>
        /// A null list makes Select throw ArgumentNullException.
        /// </summary>
        public static List<EventWindowBase> ToBase(List<EventWindow> busObj)
        {
            return busObj.Select(ToBase).ToList();
        }
    }
}
