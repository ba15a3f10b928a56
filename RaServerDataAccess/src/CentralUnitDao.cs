using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.DbWorkers;
using DaldaLia.M5.RaServerDataAccess.Filters;
using DaldaLia.M5.RaServerDataAccess.UnitConverters;

namespace DaldaLia.M5.RaServerDataAccess
{
    /// <summary>
    /// Data access for central units. Reads go through the unit table worker and are converted to
    /// business objects. Writes convert the business object to a record first.
    /// </summary>
    public class CentralUnitDao : ICentralUnitDao
    {
        #region Member

        /// <summary>
        ///     Access to central unit database table f_un
        /// </summary>
        private readonly UnitWorker _unitWorker;

        private readonly ILogger _log;

        #endregion

        #region Constructors

        /// <summary>
        /// The logger is stored but no method shown here writes to it.
        /// </summary>
        public CentralUnitDao(ILogger log, UnitWorker centralUnitWorker)
        {
            _log = log;
            _unitWorker = centralUnitWorker;
        }

        #endregion

        #region ICentralUnitDao

        public CentralUnit ReadById(IRaSystemConnection connection, int centralUnitId)
        {
            // The record is converted without the central-unit check that ReadByIds applies, so an
            // id of another unit type is converted as it is.
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadById(connection, centralUnitId));
        }

        /// <summary>
        /// Ids whose record is not a central unit are skipped without error, so the result can be
        /// shorter than the input. An empty id list gives an empty list.
        /// </summary>
        public List<CentralUnit> ReadByIds(IRaSystemConnection connection, List<int> centralUnitIds)
        {
            var centralUnits = new List<CentralUnit>();
            // Each id is read with its own query, so three ids cost three reads, in the order
            // given.
            foreach (var centralUnitId in centralUnitIds)
            {
                var unitBase = _unitWorker.ReadById(connection, centralUnitId);
                // This filter keeps other device types that share the unit table out of the
                // result.
                if (!DeviceFilter.IsCentralUnit(unitBase)) continue;
                var centralUnit = CentralUnitConverter.ToBusiness(unitBase);
                centralUnits.Add(centralUnit);
            }
            return centralUnits;
        }

        /// <summary>
        ///     Read all central units
        /// </summary>
        /// <returns></returns>
        public List<CentralUnit> Read(IRaSystemConnection connection)
        {
            // The worker already selects central units here, so no DeviceFilter pass is applied.
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadAllCentralUnits(connection).ToList());
        }

        /// <summary>
        ///     Update the central unit
        /// </summary>
        /// <param name="centralUnit"></param>
        public CentralUnit Update(IRaSystemConnection connection, CentralUnit centralUnit)
        {
            var updatedCentralUnit = _unitWorker.Update(connection, CentralUnitConverter.ToBase(centralUnit));
            // Only the stamp is copied back onto the caller's object. Other values the database
            // may have changed are not reflected.
            centralUnit.ChangedTimeStamp = updatedCentralUnit.RaStamp;
            return centralUnit;
        }

        /// <summary>
        /// Deletes a central unit by id
        /// </summary>
        /// <param name="centralUnit">Database id of central unit which should be deleted.</param>
        public void Delete(IRaSystemConnection connection, int centralUnit)
        {
            _unitWorker.DeleteById(connection, centralUnit);
        }

        public CentralUnit Create(IRaSystemConnection connection, CentralUnit centralUnit)
        {
            var createdUnit = _unitWorker.Create(connection, CentralUnitConverter.ToBase(centralUnit));
            // The caller's object is modified in place: it gets the new primary key and stamp and
            // is returned as the same instance.
            centralUnit.Id = createdUnit.PkUnitNumber;
            centralUnit.ChangedTimeStamp = createdUnit.RaStamp;
            return centralUnit;
        }

        /// <summary>
        /// Deletes a central unit
        /// </summary>
        /// <param name="centralUnit">Central unit which should be deleted.</param>
        public void Delete(IRaSystemConnection connection, CentralUnit centralUnit)
        {
            _unitWorker.Delete(connection, CentralUnitConverter.ToBase(centralUnit));
        }

        /// <summary>
        /// Read all central units by CentralUnitConnection
        /// </summary>
        /// <param name="centralUnitConnection">CentralUnitConnection of central unit which should be returned.</param>
        /// <returns>List of central units</returns>
        public List<CentralUnit> ReadByCentralUnitConnection(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection)
        {
            return ReadByCentralUnitConnection(connection, centralUnitConnection.Id);
        }

        /// <summary>
        /// Read all central units by CentralUnitConnectionId
        /// </summary>
        /// <param name="centralUnitConnectionId">CentralUnitConnection of central unit which should be returned.</param>
        /// <returns>List of central units</returns>
        public List<CentralUnit> ReadByCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId)
        {
            // No DeviceFilter pass is applied here, unlike ReadByParentId and ReadByDomain.
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadByConnectionId(connection, centralUnitConnectionId).ToList());
        }

        /// <summary>
        /// Read all central units by CentralUnitConnection and parent
        /// </summary>
        /// <param name="centralUnitConnectionId">CentralUnitConnectionId of central unit which should be returned.</param>
        /// <param name="parentId">Parent Unit ID</param>
        /// <returns>List of central units</returns>
        public List<CentralUnit> ReadByCentralUnitConnectionAndParent(IRaSystemConnection connection, int centralUnitConnectionId, int parentId)
        {
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadByCentralUnitConnectionAndParent(connection, centralUnitConnectionId, parentId).ToList());
        }

        /// <summary>
        /// Read all central units by CentralUnitConnection and parent
        /// </summary>
        /// <param name="centralUnitConnection">CentralUnitConnection of central unit which should be returned.</param>
        /// <param name="parentId">Parent Unit ID</param>
        /// <returns>List of central units</returns>
        public List<CentralUnit> ReadByCentralUnitConnectionAndParent(IRaSystemConnection connection, CentralUnitConnection centralUnitConnection, int parentId)
        {
            return ReadByCentralUnitConnectionAndParent(connection, centralUnitConnection.Id, parentId);
        }

        public List<CentralUnit> ReadByParentId(IRaSystemConnection connection, int parentId)
        {
            // The parent and domain queries can return other unit types, so only central units are
            // kept before conversion.
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadByParentId(connection, parentId).Where(DeviceFilter.IsCentralUnit).ToList());
        }

        public List<CentralUnit> ReadByDomain(IRaSystemConnection connection, int domainId)
        {
            return CentralUnitConverter.ToBusiness(_unitWorker.ReadByDomainId(connection, domainId).Where(DeviceFilter.IsCentralUnit).ToList());
        }

        #endregion
    }
}
