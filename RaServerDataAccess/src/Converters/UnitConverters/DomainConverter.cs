/*
 * Converts domains between DomainBase rows and Domain business objects, mapping the row's Number
 * to Id and carrying Name unchanged, for single items or lists.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters.UnitConverters
{
    public static class DomainConverter
    {
        public static List<Domain> ToBusiness(List<DomainBase> domainBase)
        {
            return domainBase.Select(ToBusiness).ToList();
        }

        public static Domain ToBusiness(DomainBase domain)
        {
            // No timestamp is taken from the row, so ChangedTimeStamp is set to an empty string,
            // and ToBase writes nothing back for it.
            var domainObject = new Domain
            {
                Name = domain.Name, Id = domain.Number
            };
            ((BusinessObject) domainObject).ChangedTimeStamp = "";
            return domainObject;
        }

        public static List<DomainBase> ToBase(List<Domain> domains)
        {
            return domains.Select(ToBase).ToList();
        }

        public static DomainBase ToBase(Domain domain)
        {
            return new DomainBase
            {
                Number = domain.Id,
                Name = domain.Name
            };
        }
    }
}
