/*
 * Converts alarm references between their database row form and the business AlarmRef, copying the
 * same seven fields in both directions. The list overloads project each item through the
 * single-item method in order.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using static SystemResources.Unit;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    /// <summary>
    /// Maps alarm references between rows and business objects; Fk fields hold the unit and zone
    /// ids.
    /// </summary>
    public static class AlarmRefConverter
    {
        /// <summary>
        /// A null row throws NullReferenceException. Type is cast without a check, so an unlisted
        /// code such as 99 becomes an unnamed InputOutputType value rather than an error.
        /// </summary>
        public static AlarmRef ToBusiness(AlarmRefBase alarmRefBase)
        {
            return new AlarmRef()

            {
                Id = alarmRefBase.PkNumber,
                UnitId = alarmRefBase.FkUnit,
                AlarmAreaId = alarmRefBase.FkZone,
                AlarmAddress = alarmRefBase.AlarmAddress,
                Type = (InputOutputType)alarmRefBase.Type,
                UnitInputOutputNumber = alarmRefBase.UnitIoNumber,
                UnitInputOutputNumberTypeId = alarmRefBase.FkInOutType,
            };
        }

        public static List<AlarmRef> ToBusiness(List<AlarmRefBase> alarmRefsBase)
        {
            return alarmRefsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Type goes back as its underlying int, so ToBusiness followed by ToBase keeps every
        /// copied field.
        /// </summary>
        public static AlarmRefBase ToBase(AlarmRef alarmRef)
        {
            return new AlarmRefBase()
            {
                PkNumber = alarmRef.Id,
                FkUnit = alarmRef.UnitId,
                FkZone = alarmRef.AlarmAreaId,
                AlarmAddress = alarmRef.AlarmAddress,
                Type = (int)alarmRef.Type,
                UnitIoNumber = alarmRef.UnitInputOutputNumber,
                FkInOutType = alarmRef.UnitInputOutputNumberTypeId
            };
        }

        /// <summary>
        /// A null list throws ArgumentNullException from Select.
        /// </summary>
        public static List<AlarmRefBase> ToBase(List<AlarmRef> alarmRefs)
        {
            return alarmRefs.Select(ToBase).ToList();
        }
    }
}
