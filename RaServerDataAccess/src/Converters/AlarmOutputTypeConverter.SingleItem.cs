/*
 * Maps an alarm output type between its database row and its business object, field by field:
 * Number becomes Id and RaStamp becomes ChangedTimeStamp, and back again.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static partial class AlarmOutputTypeConverter
    {
        /// <summary>
        /// The argument is read without a null check, so a null row throws.
        /// </summary>
        public static AlarmOutputType ToBusiness(AlarmOutputTypeBase alarmOutputTypeBase)
        {
            return new AlarmOutputType
            {
                Id = alarmOutputTypeBase.Number,
                Name = alarmOutputTypeBase.Name,
                ChangedTimeStamp = alarmOutputTypeBase.RaStamp
            };
        }

        public static AlarmOutputTypeBase ToBase(AlarmOutputType alarmOutputType)
        {
            return new AlarmOutputTypeBase
            {
                Number = alarmOutputType.Id,
                Name = alarmOutputType.Name,
                RaStamp = alarmOutputType.ChangedTimeStamp
            };
        }
    }
}
