/*
 * Reads offline units through repository stored procedures, by unit id or by domain id, converting
 * OfflineUnitBase rows to business objects.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using DataAccessContract;
    using DbClasses;
    using Storage;
    using UnitConverters;

    using BusinessObject = BusinessObjects.OfflineUnit;

    public class OfflineUnitDao : IOfflineUnitDao
    {
        private readonly IRepository _repository;

        public OfflineUnitDao(IRepository repository)
        {
            _repository = repository;
        }

        public BusinessObject GetUnitById(IRaSystemConnection connection, int unitId)
        {
            var units =
                OfflineUnitConverter.ToBusiness(_repository.ReadObjectsById<OfflineUnitBase>(connection, "SP_89_Get_By_Id", unitId));

            // Every matching row is converted before the count check; if the id matches no row or
            // several rows, null is returned instead of a unit.
            if (units.Count != 1)
                return null;

            return units.First();
        }


        public List<BusinessObject> GetAllUnitsByDomainId(IRaSystemConnection connection, int domainId)
        {
            return OfflineUnitConverter.ToBusiness(
                _repository.ReadObjectsById<OfflineUnitBase>(connection, "SP_89_Get_By_Domain", domainId));
        }
    }
}
