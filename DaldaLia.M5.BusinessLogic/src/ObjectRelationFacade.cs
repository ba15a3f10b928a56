/*
 * Answers which objects sit below a business object and which objects refer to it. HasChildren and
 * GetChildren test the parent's runtime type and send Domain, AlarmSystem and AlarmArea parents to
 * the injected relation facades. CentralUnitConnection, CentralUnit and AttendanceArea parents are
 * resolved here through the DAOs, and UnitLite or unmatched parents yield nothing. The
 * ChildRelationObjectTypes flags choose which kinds of children are looked up: each private helper
 * checks one flag and queries one source. GetReferencingObjects works only for Drawing targets and
 * gathers its results through DrawingLogic.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessLogic.DrawingLogic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.BusinessObjects.Drawings;
using DaldaLia.M5.DataAccessContract;
using Unit = DaldaLia.M5.BusinessObjects.Unit;
using SystemResources;

namespace DaldaLia.M5.BusinessLogic
{
    public class ObjectRelationFacade : IObjectRelationFacade
    {
        /// <summary>
        /// The three relation facades answer child queries for Domain, AlarmSystem and AlarmArea
        /// parents, so this class does not query those hierarchies itself.
        /// </summary>
        private readonly IDomainChildRelationFacade _domainChildRelation;
        private readonly IAlarmSystemChildRelationFacade _alarmSystemRelation;
        private readonly IAlarmAreaChildRelationFacade _alarmAreaRelation;
        private readonly ICentralUnitDao _centralUnitDao;
        private readonly IUnitDao _unitDao;
        private readonly IAttendanceAreaDao _attendanceAreaDao;
        /// <summary>
        /// Used only by GetReferencingObjects, to find drawings that link to a drawing and the unit
        /// relations stored for it.
        /// </summary>
        private readonly DrawingLogic.DrawingLogic _drawingLogic;

        public ObjectRelationFacade(IDomainChildRelationFacade domainChildRelation, IAlarmSystemChildRelationFacade alarmSystemRelation, IAlarmAreaChildRelationFacade alarmAreaRelation,
            ICentralUnitDao centralUnitDao, IUnitDao unitDao, IAttendanceAreaDao attendanceAreaDao, DrawingLogic.DrawingLogic drawingLogic)
        {
            _domainChildRelation = domainChildRelation;
            _alarmSystemRelation = alarmSystemRelation;
            _alarmAreaRelation = alarmAreaRelation;

            _centralUnitDao = centralUnitDao;
            _unitDao = unitDao;
            _attendanceAreaDao = attendanceAreaDao;
            _drawingLogic = drawingLogic;
        }

        /// <summary>
        /// The type tests run in order and the first match decides, so a parent matching several
        /// tests goes to the earliest branch. A null parent matches no `is` test and gives false.
        /// </summary>
        public bool HasChildren(IRaSystemConnection connection, BusinessObject parentObject, ChildRelationObjectTypes childTypes)
        {
            if (parentObject is Domain)
            {
                return _domainChildRelation.HasChildren(connection, parentObject as Domain, childTypes);
            }
            if (parentObject is AlarmSystem)
            {
                return _alarmSystemRelation.HasChildren(connection, parentObject as AlarmSystem, childTypes);
            }
            if (parentObject is AlarmArea)
            {
                return _alarmAreaRelation.HasChildren(connection, parentObject as AlarmArea, childTypes);
            }
            if (parentObject is CentralUnitConnection)
            {
                return HasChildren(connection, parentObject as CentralUnitConnection, childTypes);
            }
            if (parentObject is CentralUnit)
            {
                return HasChildren(connection, parentObject as CentralUnit, childTypes);
            }
            // Units are leaves here, so no child flag can make a UnitLite report children.
            if (parentObject is UnitLite)
            {
                return false;
            }
            if (parentObject is AttendanceArea)
            {
                return HasChildren(connection, parentObject as AttendanceArea, childTypes);
            }

            return false;
        }

        /// <summary>
        /// Mirrors HasChildren branch for branch. An unmatched or null parent gets a new empty list
        /// rather than null, so callers can enumerate the result without a null check.
        /// </summary>
        public List<BusinessObject> GetChildren(IRaSystemConnection connection, BusinessObject parentObject, ChildRelationObjectTypes childTypes)
        {
            if (parentObject is Domain)
            {
                return _domainChildRelation.GetChildren(connection, parentObject as Domain, childTypes);
            }
            if (parentObject is AlarmSystem)
            {
                return _alarmSystemRelation.GetChildren(connection, parentObject as AlarmSystem, childTypes);
            }
            if (parentObject is AlarmArea)
            {
                return _alarmAreaRelation.GetChildren(connection, parentObject as AlarmArea, childTypes);
            }
            if (parentObject is CentralUnitConnection)
            {
                return GetChildrenOfCentralUnitConnection(connection, parentObject as CentralUnitConnection, childTypes);
            }
            if (parentObject is CentralUnit)
            {
                return GetChildrenOfCentralUnit(connection, parentObject as CentralUnit, childTypes);
            }
            if (parentObject is UnitLite)
            {
                return new List<BusinessObject>();
            }
            if (parentObject is AttendanceArea)
            {
                return GetChildrenOfAttendanceArea(connection, parentObject as AttendanceArea, childTypes);
            }

            return new List<BusinessObject>();
        }

        /// <summary>
        /// Only a Drawing target is handled, and referencingObjectTypes is not consulted. Any other
        /// target, including null, returns an empty list. For a drawing, the linking drawings come
        /// first in the list, followed by its unit relations.
        /// </summary>
        public List<BusinessObject> GetReferencingObjects(IRaSystemConnection connection, BusinessObject targetObject, ReferencingObjectTypes referencingObjectTypes)
        {
            var list = new List<BusinessObject>();
            var drawing = targetObject as Drawing;
            if (drawing != null)
            {
                var linkedDrawings = _drawingLogic.FindDrawingsWithLinksToDrawing(connection, drawing);
                list.AddRange(linkedDrawings);

                var unitRelations = _drawingLogic.ReadUnitRelationsByDrawingId(connection, drawing.Id);
                list.AddRange(unitRelations);
            }
            
            return list;
        }

        /// <summary>
        /// Attendance areas can nest, so the only kind of child read here is other attendance
        /// areas. Every flag except AttendanceArea is ignored.
        /// </summary>
        private List<BusinessObject> GetChildrenOfAttendanceArea(IRaSystemConnection connection, AttendanceArea attendanceArea, ChildRelationObjectTypes childTypes)
        {
            var result = new List<BusinessObject>();

            if (childTypes.HasFlag(ChildRelationObjectTypes.AttendanceArea))
            {
                var areas = GetAttendanceAreas(connection, attendanceArea);
                result.AddRange(areas);
            }

            return result;
        }

        /// <summary>
        /// Each flag adds its own batch, central units first and then top-level attendance areas.
        /// For example, CentralUnit|AttendanceArea with two central units and one root area returns
        /// three items, with the two units first.
        /// </summary>
        private List<BusinessObject> GetChildrenOfCentralUnitConnection(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection, ChildRelationObjectTypes childTypes)
        {
            var result = new List<BusinessObject>();

            if (childTypes.HasFlag(ChildRelationObjectTypes.CentralUnit))
            {
                var centralUnits = GetCentralUnits(connection, centralUnitConnection);
                result.AddRange(centralUnits);
            }

            if (childTypes.HasFlag(ChildRelationObjectTypes.AttendanceArea))
            {
                var areas = GetAttendanceAreas(connection, centralUnitConnection);
                result.AddRange(areas);
            }

            return result;
        }

        /// <summary>
        /// The &amp;&amp; operators short-circuit, so no DAO is queried for a flag that is not set.
        /// The method returns at the first non-empty result, so later queries are skipped.
        /// </summary>
        private bool HasChildren(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection, ChildRelationObjectTypes childTypes)
        {
            if (childTypes.HasFlag(ChildRelationObjectTypes.CentralUnit)
                && GetCentralUnits(connection, centralUnitConnection).Count > 0)
            {
                return true;
            }
            if (childTypes.HasFlag(ChildRelationObjectTypes.AttendanceArea)
                && GetAttendanceAreas(connection, centralUnitConnection).Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The Ios flag on its own never produces true, because HasIos returns false. For Unit, the
        /// full unit list is read just to test whether it has any entries.
        /// </summary>
        private bool HasChildren(IRaSystemConnection connection, CentralUnit centralUnit, ChildRelationObjectTypes childTypes)
        {
            if (childTypes.HasFlag(ChildRelationObjectTypes.CentralUnit)
                && GetCentralUnits(connection, centralUnit).Count > 0)
            {
                return true;
            }
            if (childTypes.HasFlag(ChildRelationObjectTypes.Ios) && HasIos())
            {
                return true;
            }
            if (childTypes.HasFlag(ChildRelationObjectTypes.Unit) && GetUnits(connection, centralUnit).Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the CentralUnit and Unit flags add results here. Nested central units come before
        /// units in the list.
        /// </summary>
        private List<BusinessObject> GetChildrenOfCentralUnit(IRaSystemConnection connection, CentralUnit centralUnit, ChildRelationObjectTypes childTypes)
        {
            var result = new List<BusinessObject>();

            if (childTypes.HasFlag(ChildRelationObjectTypes.CentralUnit))
            {
                var centralUnits = GetCentralUnits(connection, centralUnit);
                result.AddRange(centralUnits);
            }

            if (childTypes.HasFlag(ChildRelationObjectTypes.Unit))
            {
                var units = GetUnits(connection, centralUnit);
                result.AddRange(units);
            }

            return result;
        }

        private bool HasChildren(IRaSystemConnection connection, AttendanceArea attendanceArea, ChildRelationObjectTypes childTypes)
        {
            if (childTypes.HasFlag(ChildRelationObjectTypes.AttendanceArea)
                && GetAttendanceAreas(connection, attendanceArea).Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Central units directly under a connection are found by the connection's Id.
        /// </summary>
        private List<CentralUnit> GetCentralUnits(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection)
        {
            return _centralUnitDao.ReadByCentralUnitConnection(connection, centralUnitConnection.Id);
        }

        /// <summary>
        /// Central units nested under another central unit are found through their parent Id rather
        /// than through the connection.
        /// </summary>
        private List<CentralUnit> GetCentralUnits(IRaSystemConnection connection, CentralUnit centralUnit)
        {
            return _centralUnitDao.ReadByParentId(connection, centralUnit.Id);
        }

        private bool HasIos()
        {
            return false;
        }

        private List<AttendanceArea> GetAttendanceAreas(IRaSystemConnection connection, AttendanceArea attendanceArea)
        {
            // Every attendance area is read and then filtered in memory, so each call costs time
            // in proportion to the total number of areas. The match is on ParentAttendanceAreaId
            // equal to this area's Id.
            return _attendanceAreaDao.Read(connection).Where(area => area.ParentAttendanceAreaId.Equals(attendanceArea.Id)).ToList();
        }

        private List<AttendanceArea> GetAttendanceAreas(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection)
        {
            // Only areas with ParentAttendanceAreaId 0 count as direct children of the connection.
            // Example: given area 5 (connection 1, parent 0) and area 6 (connection 1, parent 5),
            // connection 1 returns only area 5. Area 6 is reached through the AttendanceArea
            // overload when area 5 is the parent.
            return _attendanceAreaDao.Read(connection).Where(area => area.CentralUnitConnectionId.Equals(centralUnitConnection.Id) && area.ParentAttendanceAreaId == 0).ToList();
        }

        private List<Unit> GetUnits(IRaSystemConnection connection, CentralUnit centralUnit)
        {
            // Units are read through the DAO by the central unit's Id. HasChildren calls this and
            // only checks whether the result is non-empty.
            return _unitDao.GetUnitsChild(connection, centralUnit.Id);
        }
    }
}
