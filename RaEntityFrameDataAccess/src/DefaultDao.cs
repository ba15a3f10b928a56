/*
 * Each operation opens its own context from the connection and disposes of it before returning.
 * Reads are built by Query, which applies the include paths and the Entity SQL condition to an
 * object set. WithSecGroups filters the loaded list in memory, so paging and the secured count
 * happen after all matching rows are loaded. Save and Delete look up each object by Id in the same
 * context and finish with the connection-aware SaveChanges.
 */
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using DaldaLia.M5.DataAccessContract;
using RaEntityFramework.Extension;
using RaEntityFrameworkContext.Fenvatia.Models;

namespace RaEntityFrameDataAccess
{
    /// <summary>
    /// Reads and writes any Fenvatia entity by type (the service's generic database operations). An expression is
    /// an Entity SQL condition on the entity, "it" (e.g. "it.Name = 'Main door'"); includes are navigation paths;
    /// reads show the rows of the operator's security groups only; saves go through the stamped SaveChanges.
    /// </summary>
    public class DefaultDao : FenvatiaDao
    {
        public IEnumerable<T> ReadMany<T>(IRaSystemConnection conn, string expression, IEnumerable<string> includes, int startRow, int pageSize, string orderBy, bool descending) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                ObjectQuery<T> query = Query<T>(context, expression, includes);
                // Without orderBy, the rows sort by Id. Otherwise orderBy is joined into the
                // Entity SQL as a property of it, so "Name" with descending gives "it.Name DESC".
                IEnumerable<T> rows = (string.IsNullOrEmpty(orderBy) ? query.OrderBy("it.Id") : query.OrderBy("it." + orderBy + (descending ? " DESC" : ""))).ToList().WithSecGroups(conn);
                // Skip and Take run after the security filter, so startRow 20 and pageSize 10
                // return the 21st to 30th visible rows. A value of zero or less disables each
                // step.
                if (startRow > 0) rows = rows.Skip(startRow);
                if (pageSize > 0) rows = rows.Take(pageSize);
                return rows.ToList();
            }
        }

        public T Read<T>(IRaSystemConnection conn, string expression, IEnumerable<string> includes) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                return Query<T>(context, expression, includes).ToList().WithSecGroups(conn).FirstOrDefault();
            }
        }

        public IEnumerable<T> Select<T>(IRaSystemConnection conn, string expression, IEnumerable<string> includes, int startRow, int pageSize, string orderBy) where T : DbBase
        {
            return ReadMany<T>(conn, expression, includes, startRow, pageSize, orderBy, false);
        }

        public int Count<T>(IRaSystemConnection conn, string expression, bool security) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                ObjectQuery<T> query = Query<T>(context, expression, null);
                // With security off, the count is one database COUNT. With security on, every
                // matching row is loaded and filtered before counting.
                return security ? query.ToList().WithSecGroups(conn).Count() : query.Count();
            }
        }

        /// <summary>
        /// Inserts the objects without a key and changes the stored rows of the others to their values.
        /// </summary>
        public DbResult Save<T>(IRaSystemConnection conn, IEnumerable<object> objects, bool signalDb) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                foreach (T entity in objects.Cast<T>())
                {
                    // An Id of 0 skips the lookup and inserts the object. A nonzero Id whose row
                    // is not found is inserted as well.
                    T stored = entity.Id == 0 ? null : context.Set<T>().Find(entity.Id);
                    if (stored == null)
                    {
                        context.Set<T>().Add(entity);
                    }
                    else
                    {
                        context.Entry(stored).CurrentValues.SetValues(entity);
                    }
                }

                return context.SaveChanges(conn, signalDb);
            }
        }

        public DbResult Delete<T>(IRaSystemConnection conn, IEnumerable<object> objects, bool signalDb) where T : DbBase
        {
            using (var context = CreateContext(conn))
            {
                foreach (T entity in objects.Cast<T>())
                {
                    // Objects whose row is not found are skipped rather than raising an error.
                    T stored = context.Set<T>().Find(entity.Id);
                    if (stored != null)
                    {
                        context.Set<T>().Remove(stored);
                    }
                }

                return context.SaveChanges(conn, signalDb);
            }
        }

        private static ObjectQuery<T> Query<T>(IObjectContextAdapter context, string expression, IEnumerable<string> includes) where T : DbBase
        {
            ObjectQuery<T> query = context.ObjectContext.CreateObjectSet<T>();
            // A null includes list adds no paths, and a null or empty expression leaves the set
            // unfiltered.
            foreach (string include in includes ?? Enumerable.Empty<string>())
            {
                query = query.Include(include);
            }

            return string.IsNullOrEmpty(expression) ? query : query.Where(expression);
        }
    }
}
