/*
 * Reads central unit connections through the repository's stored procedures, either by domain, by
 * single index or all at once, and converts the resulting ConnectionBase rows to business objects
 * with CentralUnitConnectionConverter.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using DataAccessContract;
    using DbClasses;
    using Storage;
    using UnitConverters;

    using BusinessObject = BusinessObjects.CentralUnitConnection;

    public class CentralUnitConnectionDao : ICentralUnitConnectionDao
    {
        private readonly IRepository _repository;

        public CentralUnitConnectionDao(IRepository repository)
        {
            _repository = repository;
        }

        public List<BusinessObject> ReadCentralUnitConnections(IRaSystemConnection connection, int domainId)
        {
            return CentralUnitConnectionConverter.ToBusiness(
                _repository.ReadObjectsById<ConnectionBase>(connection, "SP_3_Get_Connections_By_Domain", domainId));
        }

        public BusinessObject ReadCentralUnitConnection(IRaSystemConnection connection, int centralUnitConnectionId)
        {
            var centralUnitConnections =
                _repository.ReadObjectsById<ConnectionBase>(connection, "SP_3_Get_By_Index", centralUnitConnectionId);
            // Zero rows and more than one row are both treated as not found, so callers get null
            // rather than an arbitrary first match.
            if (centralUnitConnections.Count != 1)
                return null;

            return CentralUnitConnectionConverter.ToBusiness(centralUnitConnections.First());
        }

        /// <summary>
        /// Unlike the other two reads, this one passes no id, so the procedure is called without a
        /// parameter.
        /// </summary>
        public List<BusinessObject> ReadAllCentralUnitConnetions(IRaSystemConnection connection)
        {
            return CentralUnitConnectionConverter.ToBusiness(
                _repository.ReadObjects<ConnectionBase>(connection, "SP_3_Connections_All"));
        }
    }
}
