/*
 * Builds AlarmSection view objects for alarm inputs by combining an alarm reference with data read
 * about its unit. The first entry point reads the alarm reference by unit id and input number,
 * then hands it to the second, which does the building. Missing references or units yield null
 * rather than an exception, so callers must handle null.
 */
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using static SystemResources.Unit;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    public class AlarmSectionFactory
    {
        private readonly IUnitDao _unitDao;
        private readonly IAlarmRefDao _alarmRefDao;

        public AlarmSectionFactory(IUnitDao unitDao, IAlarmRefDao alarmRefDao)
        {
            _unitDao = unitDao;
            _alarmRefDao = alarmRefDao;
        }

        /// <summary>
        /// Only UnitId and UnitInputOutputNumber are set on the lookup key; if the DAO finds no
        /// reference, the overload below returns null.
        /// </summary>
        public AlarmSection CreateAlarmSection(IRaSystemConnection connection, int unitId, int ioIndex)
        {
            var alarmSectionCompositeId = new AlarmSectionCompositeId
            {
                UnitId = unitId,
                UnitInputOutputNumber = ioIndex
            };

            return CreateAlarmSection(connection, _alarmRefDao.ReadByCompositeId(connection, alarmSectionCompositeId));
        }
        /// <summary>
        /// Create alarm section from alarm ref
        /// </summary>
        public AlarmSection CreateAlarmSection(IRaSystemConnection connection, AlarmRef alarmRef)
        {
            if (alarmRef == null)
            {
                // Alarm refs can be empty, don't try to make a section if alarm ref is empty
                return null;
            }

            Unit unit = _unitDao.GetUnitById(connection, alarmRef.UnitId);
            if (unit == null)
            {
                // Alarm refs can refer to deleted units
                return null;
            }

            // Virtual inputs use their number unchanged as the IO index, while other inputs are
            // shifted down by one; for example, a non-virtual input number 3 reads the IO name at
            // index 2.
            int adjustedInputIndex = InputType.IsVirtualInput((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber)
                ? alarmRef.UnitInputOutputNumber
                : alarmRef.UnitInputOutputNumber - 1;
            string ioName = _unitDao.GetUnitIoName(connection,
                alarmRef.UnitId, InputOutputType.Input, adjustedInputIndex);

            // The composite id and InputPortNumber keep the unadjusted input number; only the IO
            // name lookup above uses the adjusted index.
            return new AlarmSection
            {
                CompositeId = new AlarmSectionCompositeId
                {
                    AlarmAreaId = alarmRef.AlarmAreaId,
                    UnitId = alarmRef.UnitId,
                    UnitInputOutputNumber = alarmRef.UnitInputOutputNumber,
                    InputOrOutput = alarmRef.Type
                },
                AlarmAddress = alarmRef.AlarmAddress,
                InputPortNumber = alarmRef.UnitInputOutputNumber,
                IsVirtualConnection = InputType.IsVirtualInput((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber),
                Name = ioName,
                UnitId = alarmRef.UnitId,
                CentralUnitConnectionId = UnitUtils.ConnectionFromUnit(alarmRef.UnitId),
                UnitName = unit.Name,
                UnitPosition = unit.Position,
                TypeName = connection.LanguageService.GetText<AlarmInputTypeText>(
                        InputType.GetInputTextId((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber))
            };
        }
    }
}
