/*
 * Reads domains through a DomainQuery object, converting DomainBase rows to business domains, and
 * can decrypt a domain's stored key option with RaCliUtils. GetDomains uses an empty query. The
 * two by-id methods set Number to the domain id and treat any result count other than one as not
 * found, returning null.
 */
namespace DaldaLia.M5.RaServerDataAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using DataAccessContract;
    using DbClasses;
    using QueryClasses;
    using Storage;
    using Converters.UnitConverters;
    using RACLILib;

    using BusinessObject = BusinessObjects.Domain;

    public class DomainDao : IDomainDao
    {
        private readonly IRepository _repository;

        public DomainDao(IRepository repository)
        {
            _repository = repository;
        }

        public List<BusinessObject> GetDomains(IRaSystemConnection connection)
        {
            return DomainConverter.ToBusiness(
                _repository.ReadByQueryObject<DomainBase>(
                    connection, new DomainQuery()));
        }

        public BusinessObject GetDomainById(IRaSystemConnection connection, int domainId)
        {
            var domains = _repository.ReadByQueryObject<DomainBase>(connection, new DomainQuery { Number = domainId });

            if (domains.Count != 1)
                return null;

            return DomainConverter.ToBusiness(domains.First());
        }

        public string GetDomainKeyById(IRaSystemConnection connection, int domainId)
        {
            var domains = _repository.ReadByQueryObject<DomainBase>(connection, new DomainQuery { Number = domainId });

            if (domains.Count != 1)
                return null;

            var RaCliUtils = new RaCliUtils();
            // The secret is the service's appSetting "DomainKeySecret" (not in the code).
            string domainKeySecret = System.Configuration.ConfigurationManager.AppSettings["DomainKeySecret"];
            // The encrypted key is looked up case-insensitively as "strDomainKey". The string
            // default makes the option value come back as a string before it is passed to
            // DecryptString along with the configured value and "/".
            return RaCliUtils.DecryptString(domainKeySecret, domains.First().Options.FindValue("strDomainKey", "").ToString(), "/");
        }
    }
}
