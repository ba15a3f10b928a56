/*
 * Converts alarm input types between AlarmInputTypeBase and AlarmInputType: the base Number
 * becomes Id and Name is copied unchanged, and nothing else is carried in either direction.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class AlarmInputTypeConverter
    {
        public static AlarmInputType ToBusiness(AlarmInputTypeBase alarmInputTypeBase)
        {
            return new AlarmInputType
            {
                Id = alarmInputTypeBase.Number,
                Name = alarmInputTypeBase.Name

            };
        }

        /// <summary>
        /// Both list overloads keep order and length and map each element with the matching
        /// single-item method. A null list makes Select throw ArgumentNullException.
        /// </summary>
        public static List<AlarmInputType> ToBusiness(List<AlarmInputTypeBase> alarmInputTypesBase)
        {
            return alarmInputTypesBase.Select(ToBusiness).ToList();
        }

        public static AlarmInputTypeBase ToBase(AlarmInputType alarmInputType)
        {
            return new AlarmInputTypeBase
            {
                Number = alarmInputType.Id,
                Name = alarmInputType.Name,
            };
        }

        public static List<AlarmInputTypeBase> ToBase(List<AlarmInputType> alarmInputTypes)
        {
            return alarmInputTypes.Select(ToBase).ToList();
        }
    }
}
