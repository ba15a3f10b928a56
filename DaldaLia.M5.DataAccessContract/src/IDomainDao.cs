/*
 * Declares read-only access to domains: all domains, one by id, or just a domain's key as a
 * string.
 */
using DaldaLia.M5.BusinessObjects;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IDomainDao
    {
        List<Domain> GetDomains(IRaSystemConnection connection);
        Domain GetDomainById(IRaSystemConnection connection, int domainId);
        string GetDomainKeyById(IRaSystemConnection connection, int domainId);
    }
}
