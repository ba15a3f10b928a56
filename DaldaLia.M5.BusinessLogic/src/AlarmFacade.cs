/*
 * Reads alarm area configuration through the alarm ref DAO and resolves it into units, central
 * units and input sections. Each query starts from the AlarmRef rows of an alarm area and narrows
 * them by input or output type or by unit. It then asks the unit or central unit DAO for the
 * matching objects. Input sections take their display name from the unit's IO name and their type
 * name from the connection's language service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using Unit = DaldaLia.M5.BusinessObjects.Unit;
using static SystemResources.Unit;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
    public class AlarmFacade : IAlarmFacade
    {
        /// <summary>
        /// Text id looked up through the language service when a non-virtual input has an empty IO
        /// name.
        /// </summary>
        private const int ioUnknownTextId = 5614;
        /// <summary>
        /// The mask and shift take the central unit connection id out of a unit id: unit id 0x3005
        /// gives (0x3005 &amp; 0xFFF000) &gt;&gt; 12 = 3.
        /// </summary>
        private const int connectionMask = 0xFFF000;
        private const int connectionShift = 12;

        private readonly IAlarmRefDao _alarmRefDao;
        private readonly ICentralUnitDao _centralUnitDao;
        private readonly IUnitDao _unitDao;

        public AlarmFacade(IAlarmRefDao alarmRefDao, ICentralUnitDao centralUnitDao, IUnitDao unitDao)
        {
            _alarmRefDao = alarmRefDao;
            _centralUnitDao = centralUnitDao;
            _unitDao = unitDao;
        }

        public List<Unit> GetAlarmAreaUnitsConfiguredForInputAndOutput(IRaSystemConnection connection, int alarmAreaId)
        {
            // Unit ids are made distinct, so a unit with several refs in the area is requested
            // once. Refs of both input and output type are kept here.
            var unitIds = _alarmRefDao.ReadByAlarmAreaId(connection, alarmAreaId).Select(a => a.UnitId).Distinct().ToList();
            return _unitDao.GetUnitByIds(connection, unitIds);
        }

        public List<Unit> GetAlarmAreaUnitsConfiguredForOutput(IRaSystemConnection connection, int alarmAreaId)
        {
            var unitIds = _alarmRefDao.ReadByAlarmAreaId(connection, alarmAreaId).Where(u => u.Type == InputOutputType.Output).Select(a => a.UnitId).Distinct().ToList();
            return _unitDao.GetUnitByIds(connection, unitIds);
        }

        public List<CentralUnit> GetAlarmAreaCentralUnits(IRaSystemConnection connection, int alarmAreaId)
        {
            // The unit ids of all area refs, inputs and outputs alike, are passed as central unit
            // ids.
            var unitIds = _alarmRefDao.ReadByAlarmAreaId(connection, alarmAreaId).Select(a => a.UnitId).Distinct().ToList();
            return _centralUnitDao.ReadByIds(connection, unitIds);
        }

        public List<AlarmSection> GetAlarmUnitInputPhysical(IRaSystemConnection connection, int unitId, int alarmAreaId)
        {
            var unitRefs = _alarmRefDao.ReadInputByAlarmAreaIdAndUnitId(connection, alarmAreaId, unitId).Where(a => a.Type == InputOutputType.Input).ToList();
            var sectionList = new List<AlarmSection>();

            foreach (var alarmRef in unitRefs)
            {
                // Non-virtual input numbers are shifted down by one to get the IO name index, so
                // input 3 reads index 2. Virtual input numbers are used as they are.
                int ioIndex = !InputType.IsVirtualInput((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber)
                    ? (alarmRef.UnitInputOutputNumber - 1)
                    : alarmRef.UnitInputOutputNumber;

                var name = _unitDao.GetUnitIoName(connection, unitId, InputOutputType.Input, ioIndex);

                // A ref whose IO name comes back null produces no section. An empty name is
                // replaced by the unknown text only for non-virtual inputs, so virtual inputs keep
                // an empty name.
                if (name != null)
                {
                    if (name.Length == 0 && !InputType.IsVirtualInput((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber))
                    {
                        name = connection.LanguageService.GetText(ioUnknownTextId);
                    }
                    var alarmSection = new AlarmSection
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
                        Name = name,
                        UnitId = unitId,
                        CentralUnitConnectionId = (unitId & connectionMask)>> connectionShift
                    };
                    alarmSection.TypeName = connection.LanguageService.GetText(InputType.GetInputTextId((AlarmInputTypeNumber)alarmRef.UnitInputOutputNumber));
                    sectionList.Add(alarmSection);
                }
            }

            return sectionList;
        }

        public List<UnitOutput> GetAlarmUnitOutput(IRaSystemConnection connection, int unitId, int alarmAreaId)
        {
            var unitOutputList = new List<UnitOutput>();

            var unitRefs = _alarmRefDao.Read(connection).Where(a => a.UnitId == unitId).Where(a => a.AlarmAreaId == alarmAreaId).Where(a => a.Type == InputOutputType.Output).ToList();

            _unitDao.GetUnitById(connection, unitId);

            return unitOutputList;
        }
    }
}
