using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.DataObjects;
using RaEntityFramework.Extension;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace RaEntityFrameDataAccess
{
    /// <summary>
    /// The ELS web-admin searches: the condition the web admin sends (an Entity SQL condition on "it") picks the
    /// cards or message units; page is 1-based, a page size of 0 gives all.
    /// </summary>
    public class ElsWebAdminDao : FenvatiaDao, IElsWebAdminDao
    {
        public QueryObject SearchCard(IRaSystemConnection conn, string sql, int page, int pageSize) => Search<VAdminCard>(conn, sql, page, pageSize);

        public QueryObject SearchMessageUnit(IRaSystemConnection conn, string sql, int page, int pageSize) => Search<VMessageUnit>(conn, sql, page, pageSize);

        private static QueryObject Search<T>(IRaSystemConnection conn, string sql, int page, int pageSize) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                var rows = ((IObjectContextAdapter)context).ObjectContext.CreateObjectSet<T>().Where(sql).OrderBy("it.Id").ToList().WithSecGroups(conn).ToList();
                var items = pageSize > 0 ? rows.Skip((page > 0 ? page - 1 : 0) * pageSize).Take(pageSize) : rows;
                return new QueryObject { TotalCount = rows.Count, Items = items.Cast<object>().ToList() };
            }
        }
    }
}
