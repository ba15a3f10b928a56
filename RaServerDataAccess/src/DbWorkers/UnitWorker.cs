/*
 * Reads, creates, updates and deletes units through an IRepository. It uses either a UnitQuery
 * filter object or named stored procedures with id parameters. Single-object and count reads
 * return a fallback (null or 0) when the repository gives anything other than exactly one row.
 */
using System;
using System.Collections.Generic;

using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.QueryClasses;
using DaldaLia.M5.RaServerDataAccess.Storage;

#pragma warning disable 1591
namespace DaldaLia.M5.RaServerDataAccess.DbWorkers
{
    /// <summary>
    /// Unit worker
    /// </summary>
    public class UnitWorker
    {
        private readonly IRepository _repository;

        public UnitWorker(IRepository repository)
        {
            _repository = repository;
        }

        public UnitBase ReadById(IRaSystemConnection connection, int unitId)
        {
            // Only PkUnitNumber is set on the query. Zero matches and several matches both give
            // null.
            var unitQuery = new UnitQuery { PkUnitNumber = unitId };
            var result = _repository.ReadByQueryObject<UnitBase>(connection, unitQuery);
            if (result.Count != 1)
                return null;

            return result[0];
        }

        public List<UnitBase> ReadAll(IRaSystemConnection connection)
        {
            // ReadAll passes a UnitQuery with no field set, whereas the other query reads each set
            // one filter field.
            var unitQuery = new UnitQuery();
            return _repository.ReadByQueryObject<UnitBase>(connection, unitQuery);
        }

        public List<UnitBase> ReadAllCentralUnits(IRaSystemConnection connection)
        {
            // Sets only the Type filter, given as a string value.
            var unitQuery = new UnitQuery { Type = "32" };
            return _repository.ReadByQueryObject<UnitBase>(connection, unitQuery);
        }

        public List<UnitBase> ReadByParentId(IRaSystemConnection connection, int parent)
        {
            return _repository.ReadObjectsById<UnitBase>(connection, "SP_14_Units_By_Parent", parent);
        }


        public List<UnitBase> ReadByDomainId(IRaSystemConnection connection, int domainId)
        {
            return _repository.ReadObjectsById<UnitBase>(connection, "SP_14_Get_Units_By_Domain", domainId);
        }


        public int ReadNumberOfChildsToParent(IRaSystemConnection connection, int parentId)
        {
            var result = _repository.ReadObjectsById<NumberOfChild>(connection, "SP_14_Count_Child_By_Parent", parentId);
            // A missing or ambiguous result reads as 0, the same value as a parent with no
            // children.
            if (result.Count != 1)
                return 0;

            return result[0].NumberOfChilds;
        }

        public List<UnitBase> ReadByConnectionId(IRaSystemConnection connection, int centralUnitConnectionId)
        {
            // centralUnitConnectionId is passed as the single id parameter of the
            // by-connection-number procedure.
            return _repository.ReadObjectsById<UnitBase>(connection, "SP_14_Units_By_ConNumber", centralUnitConnectionId);
        }


        public List<UnitBase> ReadByCentralUnitConnectionAndParent(IRaSystemConnection connection, int centralUnitConnection, int parent)
        {
            // Parameters are passed in this order: connection number first, then parent id.
            var myList = new List<object> { centralUnitConnection, parent };

            return _repository.ReadObjectsByParams<UnitBase>(connection, "SP_14_Units_By_ConNumber_And_Parent", myList);
        }
    

        public UnitBase Create(IRaSystemConnection connection, UnitBase unitBase)
        {
            // Create passes -1 as the key, while Update passes the unit's PkUnitNumber to the same
            // by-index procedure.
            return _repository.CreateObject(connection, "SP_14_Get_By_Index", unitBase, -1);
        }

        public UnitBase Update(IRaSystemConnection connection, UnitBase unitBase)
        {
            return _repository.UpdateObject(connection, "SP_14_Get_By_Index", unitBase, unitBase.PkUnitNumber);
        }

        public bool Delete(IRaSystemConnection connection, UnitBase unitBase)
        {
            // Only PkUnitNumber of the passed unit is used.
            return DeleteById(connection, unitBase.PkUnitNumber);
        }

        public bool DeleteById(IRaSystemConnection connection, int unitId)
        {
            return _repository.DeleteObjectById(connection, "SP_14_Get_By_Index", unitId);
        }
    }
}
