/*
 * List overloads for alarm output types run the class's single-item ToBusiness and ToBase on each
 * element and keep order and length; a null list makes Select throw ArgumentNullException.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static partial class AlarmOutputTypeConverter
    {
        public static List<AlarmOutputType> ToBusiness(List<AlarmOutputTypeBase> alarmOutputTypesBase)
        {
            return alarmOutputTypesBase.Select(ToBusiness).ToList();
        }

        public static List<AlarmOutputTypeBase> ToBase(List<AlarmOutputType> alarmOutputTypes)
        {
            return alarmOutputTypes.Select(ToBase).ToList();
        }
    }
}
