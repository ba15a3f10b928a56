/*
 * Saves a DbContext's pending changes in one database transaction, using a per-row text stamp for
 * optimistic concurrency, then signals the updates, deletes and inserts over the supplied
 * connection. SaveChanges first detaches entries the connection may not access and stamps and
 * marks new rows. It then writes each modified row with a hand-built UPDATE whose WHERE clause
 * requires the stamp it read, so a row changed meanwhile is skipped. Deletes, inserts and updates
 * of rows without a stamp go through the context's own SaveChanges in the same transaction.
 * GetChanges and GetAllColumnValues turn entries into column-name dictionaries for the messages,
 * and CreateM5DbMessage reads the operator and system name that SaveChanges stores in static
 * fields before building any message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using RaEntityFrameworkContext.Fenvatia.Context;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.DataAccessContract;

namespace RaEntityFramework.Extension
{
    public static class RaDataExtension
    {
        /// <summary>
        /// Set at the start of every SaveChanges call and read by CreateM5DbMessage; the fields are
        /// shared by all callers, so they rely on SaveChanges running one call at a time.
        /// </summary>
        private static int _operatorId;
        private static string _systemName;

        /// <summary>
        /// Builds a five-segment stamp from two identical time/user pairs, with the time as 14
        /// digits, e.g. "/T/U/T/U" for user U at time T; the leading slash makes Split return an
        /// empty element 0, so the pairs sit at indices 1–2 and 3–4.
        /// </summary>
        public static string GetNewRaStamp(IRaSystemConnection conn)
        {
            string now = DateTime.Now.ToString("yyyyMMddHHmmss");
            return "/" + now + "/" + conn.UserName + "/" + now + "/" + conn.UserName;
        }

        /// <summary>
        /// Replaces the first pair with the current time and user and keeps the second pair from
        /// the old stamp: "/T/U/T/U" saved by V at T2 becomes "/T2/V/T/U". The stamp needs at least
        /// five segments, or indexing 3 or 4 throws.
        /// </summary>
        public static string GetUpdatedRaStamp(string stamp, IRaSystemConnection conn)
        {
            string[] oldStamps = stamp.Split('/');
            return "/" + DateTime.Now.ToString("yyyyMMddHHmmss") + "/" + conn.UserName + "/" + oldStamps[3] + "/" + oldStamps[4];
        }

        /// <summary>
        /// Length in bytes of the RaSecurityGroups mask given to new rows.
        /// </summary>
        private static int _securitybyteslen = 32;

        /// <summary>
        /// Synchronized on a static method locks on the type, so calls run one at a time and the
        /// static operator and system name cannot change while messages are built.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        // ReSharper disable once CyclomaticComplexity
        public static DbResult SaveChanges(this DbContext dbContext, IRaSystemConnection connection, bool signalDb = true)
        {
            // A lost connection fails before anything is touched, reporting zero saved rows.
            if (!connection.IsConnected)
            {
                return new DbResult(0, DbResultStatus.Error)
                {
                    ExtraInfo = "Could not connect to M5 server."
                };
            }

            string errorMsg = null;

            _operatorId = connection.OperatorId;
            _systemName = connection.SystemName;

            List<M5DbMessage> updatedDbMessages = new List<M5DbMessage>();
            List<M5DbMessage> deletedDbMessages = new List<M5DbMessage>();

            bool hasError = false;
            int savedCount = 0;
            
            ObjectContext objContext = ((IObjectContextAdapter)dbContext).ObjectContext;
            // Only entries passing the row-access check are stamped, checked, counted,
            // signalled and saved: the others are detached.
            List<DbEntityEntry> entities = dbContext.ChangeTracker.Entries().Where(dbEntityEntry => SecurityExtension.CheckRowAccess(connection, dbEntityEntry.Entity)).ToList();
            // The entries are materialized before the loop so that detaching does not alter the
            // sequence still being read; detached rows are neither saved nor reported.
            foreach (DbEntityEntry denied in dbContext.ChangeTracker.Entries().Except(entities).ToList())
            {
                denied.State = EntityState.Detached;
            }

            List<DbEntityEntry> modifiedEntities = entities.Where(e => e.State == EntityState.Modified).ToList();
            List<DbEntityEntry> deletedEntities = entities.Where(e => e.State == EntityState.Deleted).ToList();
            List<DbEntityEntry> addedEntities = entities.Where(e => e.State == EntityState.Added).ToList();

            // When nothing is left to save, including when every change was denied, the call
            // reports success with zero rows.
            if (modifiedEntities.Count == 0 && deletedEntities.Count == 0 && addedEntities.Count == 0)
            {
                return new DbResult(0, DbResultStatus.Success);
            }

            // Each new row gets a fresh stamp and a 32-byte mask copied from the connection when
            // its mask has exactly that length, otherwise all zeros; if an entity lacks these
            // properties the dynamic call throws, the error is ignored, and the row is inserted
            // without them.
            foreach (dynamic ent in addedEntities.Select(e => (dynamic)e.Entity).Where(ent => ent != null))
            {
                try
                {
                    ent.RaStamp = GetNewRaStamp(connection);
                    ent.RaSecurityGroups = new byte[_securitybyteslen];
                    if (connection.MySecurityGroups.Length == _securitybyteslen)
                    {
                        Array.Copy(connection.MySecurityGroups, ent.RaSecurityGroups, _securitybyteslen);
                    }
                    // This is the entity's own array, so the OR below changes the stored mask.
                    var securityGroups = ent.RaSecurityGroups;
                    securityGroups[0] |= 1; // Bit0 is reserved: Owner
                }
                catch
                {
                    // ignored
                }
            }

            // Clears any external transaction previously handed to the context so that
            // BeginTransaction starts its own.
            dbContext.Database.UseTransaction(null);

            List<Tuple<DbEntityEntry, DbPropertyValues, string>> stampedEntries = new List<Tuple<DbEntityEntry, DbPropertyValues, string>>();

            using (DbContextTransaction tr = dbContext.Database.BeginTransaction())
            {
                string sql = "";
                try
                {
                    // UPDATED
                    foreach (DbEntityEntry dbEntry in modifiedEntities)
                    {
                        dynamic ent = dbEntry.Entity;
                        if (ent != null)
                        {
                            Type clrType = ent.GetType();
                            // Only the first key value is used later, unboxed to int, so the
                            // entity needs an int as its first key value or the cast throws and
                            // the whole save rolls back.
                            EntityKey entKey = objContext.ObjectStateManager.GetObjectStateEntry(dbEntry.Entity).EntityKey;

                                Dictionary<string, object> changes = GetChanges(dbContext, dbEntry);

                                string stamp = null;
                                try
                                {
                                    stamp = ent.RaStamp;
                                }
                                catch
                                {
                                    // ignored
                                }

                                // Entries whose values all equal their originals, or whose only
                                // changes are RaStamp or RaSecurityGroups, are reset and are
                                // neither written, signalled nor counted.
                                if (changes.Count == 0)
                                {
                                    dbEntry.State = EntityState.Unchanged;
                                    continue;
                                }

                                // Rows without a stamp skip the manual UPDATE and stay Modified,
                                // so the context's SaveChanges below writes them; they are still
                                // signalled and counted.
                                if (!string.IsNullOrEmpty(stamp))
                                {
                                    int rowsAffected = 0;
                                    List<object> parameters = new List<object>();
                                    sql = "UPDATE " + TableMapping.GetTableName(dbContext, clrType) + " SET";

                                    // Do not update dirty flags here!
                                    foreach (var change in changes.Where(change => !change.Key.Equals("RaStamp") && !change.Key.Equals("RaSecurityGroups")))
                                    {
                                        // Strings and unlisted types become {n} placeholders that
                                        // ExecuteStoreCommand binds as parameters, numbered by the
                                        // list's current length; dates, nulls, enums and byte
                                        // arrays are written into the SQL text instead.
                                        if (change.Value is string)
                                        {
                                            sql += " " + change.Key + " = {" + parameters.Count + "}, ";
                                            parameters.Add(change.Value);
                                        }
                                        else if (change.Value is DateTime)
                                        {
                                            // Invariant culture keeps the date text independent of
                                            // the thread's culture settings.
                                            sql += " " + change.Key + " = '" + ((DateTime)change.Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                                        }
                                        else if (change.Value is DBNull)
                                        {
                                            sql += " " + change.Key + " = NULL, ";
                                        }
                                        else if (change.Value is Enum)
                                        {
                                            // Unboxing to int succeeds only for enums whose
                                            // underlying type is int; any other enum throws and
                                            // rolls back the save.
                                            sql += " " + change.Key + " = " + (int)change.Value + ", ";
                                        }
                                        else if (change.Value is byte[])
                                        {
                                            sql += " " + change.Key + " = " + Helpers.ByteArrayToString((byte[])change.Value) + ", ";
                                        }
                                        else
                                        {
                                            sql += " " + change.Key + " = {" + parameters.Count + "}, ";
                                            parameters.Add(change.Value);
                                        }
                                        // Counts the SET items; after the command runs, the same
                                        // variable holds the number of rows affected.
                                        rowsAffected++;
                                    }

                                    // For changes Name = "x" and Qty = 5 with key Id 7, the text
                                    // becomes "UPDATE T SET Name = {0},  Qty = {1},  RaStamp = {2}
                                    // WHERE RaStamp = {3} AND Id=7" with parameters x, 5, the new
                                    // stamp and the old stamp; RaStamp goes last because every
                                    // earlier item ends in a comma.
                                    sql += " RaStamp = {" + parameters.Count + "}";
                                    string newStamp = GetUpdatedRaStamp(stamp, connection);
                                    parameters.Add(newStamp);

                                    // Matching the old stamp makes the update conditional: if
                                    // another save already changed the stamp, no row matches and
                                    // the command returns 0.
                                    sql += " WHERE RaStamp = {" + parameters.Count + "} AND " + TableMapping.GetColumnName(dbContext, clrType, entKey.EntityKeyValues[0].Key) + "=" + (int)entKey.EntityKeyValues[0].Value;
                                    parameters.Add(stamp);

                                    if (rowsAffected != 0)
                                    {
                                        rowsAffected = objContext.ExecuteStoreCommand(sql, parameters.ToArray());
                                    }

                                    // Saves the entry, a copy of its original values and the old
                                    // stamp before they change, so the catch block can restore the
                                    // entry as Modified if the transaction fails.
                                    stampedEntries.Add(Tuple.Create(dbEntry, dbEntry.OriginalValues.Clone(), stamp));
                                    if (rowsAffected != 0)
                                    {
                                        ent.RaStamp = newStamp;
                                    }

                                    // Marked Unchanged so the context's SaveChanges does not write
                                    // the row a second time, whether or not the UPDATE matched.
                                    dbEntry.State = EntityState.Unchanged;

                                    // A conflicting row is not signalled and not counted in savedCount.
                                    if (rowsAffected == 0)
                                    {
                                        // Some other user has updated this record in the database
                                        continue;
                                    }
                                }

                                updatedDbMessages.Add(CreateM5DbMessage(M5DbMessage.EventType.Update, (int)entKey.EntityKeyValues[0].Value, (int)ent.RaTableNumber, changes));
                                savedCount++;
                        }
                    }

                    // DELETED
                    foreach (var dbEntry in deletedEntities)
                    {
                        dynamic ent = dbEntry.Entity;
                        if (ent != null)
                        {
                            // A delete message carries every mapped column's original value; the
                            // row itself is removed by the context's SaveChanges below.
                            deletedDbMessages.Add(CreateM5DbMessage(M5DbMessage.EventType.Delete, (int)objContext.ObjectStateManager.GetObjectStateEntry(dbEntry.Entity).EntityKey.EntityKeyValues[0].Value, (int)ent.RaTableNumber, GetAllColumnValues(dbContext, dbEntry)));
                            savedCount++;
                        }
                    }

                    // Writes the inserts, deletes and stampless updates still pending, inside the
                    // same transaction as the manual UPDATEs.
                    dbContext.SaveChanges();

                    // Checked again before committing so changes are not committed after the
                    // connection that must signal them has dropped; the throw lands in the catch
                    // and rolls everything back.
                    if (!connection.IsConnected)
                    {
                        throw new Exception("Could not connect to M5 server.");
                    }

                    tr.Commit();
                }
                catch (Exception e)
                {
                    string innermostMessage = "";
                    // Keeps the message of the deepest inner exception, or an empty string if
                    // there is none.
                    for (Exception i = e.InnerException; i != null; i = i.InnerException)
                    {
                        innermostMessage = i.Message;
                    }

                    // sql holds the last UPDATE built, which may belong to a row processed before
                    // the failure.
                    errorMsg = e.Message + Environment.NewLine + innermostMessage + Environment.NewLine + e.StackTrace + Environment.NewLine + sql;
                    tr.Rollback();

                    // Restores each manually updated entry to its pre-save stamp, state and
                    // original values, so the context again holds those edits and a later call can
                    // retry them.
                    foreach (Tuple<DbEntityEntry, DbPropertyValues, string> stamped in stampedEntries)
                    {
                        ((dynamic)stamped.Item1.Entity).RaStamp = stamped.Item3;
                        stamped.Item1.State = EntityState.Modified;
                        stamped.Item1.OriginalValues.SetValues(stamped.Item2);
                    }
                    
                    hasError = true;
                }
            }

            // On failure nothing is signalled and the reported count is zero.
            if (hasError)
            {
                    return new DbResult(0, DbResultStatus.Error)
                    {
                        ExtraInfo = errorMsg
                    };
            }

            // Signals go out only after the commit: updates first, then deletes, then inserts.
            if (signalDb)
            {
                // Updates
                foreach (M5DbMessage m5DbMessage in updatedDbMessages)
                {
                    connection.SignalDbChanges(m5DbMessage);
                }
            }

            // Deletes
            if (signalDb)
            {
                foreach (M5DbMessage m5DbMessage in deletedDbMessages)
                {
                    connection.SignalDbChanges(m5DbMessage);
                }
            }

            var insertedObjectInfo = new List<InsertedObjectInfo>();

            // Set database assigned properties
            foreach (DbEntityEntry dbEntry in addedEntities)
            {
                dynamic ent = dbEntry.Entity;
                if (ent != null)
                {
                    Type clrType = ent.GetType();
                    EntityKey entKey = objContext.ObjectStateManager.GetObjectStateEntry(dbEntry.Entity).EntityKey;

                        int postKey = (int)entKey.EntityKeyValues[0].Value;
                        insertedObjectInfo.Add(new InsertedObjectInfo(postKey, clrType.ToString()));
                        if (signalDb)
                        {
                            // Insert messages carry no column values.
                            connection.SignalDbChanges(CreateM5DbMessage(M5DbMessage.EventType.Inserted, postKey, (int)ent.RaTableNumber));
                        }
                        // savedCount counts applied updates, deletions and inserts.
                        savedCount++;
                }
            }

            return new DbResult(savedCount, DbResultStatus.Success)
            {
                InsertedObjectInfoList = insertedObjectInfo
            };
        }

        /// <summary>
        /// Returns each scalar property's original value under its column name, skipping navigation
        /// properties and RaTableNumber; a property with no ordinal in the state entry gets null
        /// instead of failing.
        /// </summary>
        private static Dictionary<string, object> GetAllColumnValues(DbContext dbContext, DbEntityEntry entity)
        {
            var retDict = new Dictionary<string, object>();
            var orgValues = ((IObjectContextAdapter)dbContext).ObjectContext
                .ObjectStateManager.GetObjectStateEntry(entity.Entity)
                .OriginalValues;

            var metadata = ((IObjectContextAdapter)dbContext).ObjectContext.MetadataWorkspace;
            var objectItemCollection = ((ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace));
            // GetObjectType maps a change-tracking proxy type back to the entity type so the
            // metadata lookup can find it; Single throws unless exactly one entity type matches.
            Type entityType = ObjectContext.GetObjectType(entity.Entity.GetType());

            var navigationProperties = objectItemCollection
                .OfType<EntityType>()
                .Single(e => objectItemCollection.GetClrType(e) == entityType)
                .NavigationProperties
                .ToDictionary(x => x.Name, x => x);

            foreach (var propertyInfo in entity.Entity.GetType().GetProperties())
            {
                if (!navigationProperties.ContainsKey(propertyInfo.Name) &&
                    !propertyInfo.Name.Equals("RaTableNumber"))
                {
                    object val;
                    try
                    {
                        val = orgValues.GetValue(orgValues.GetOrdinal(propertyInfo.Name));
                    }
                    catch (Exception)
                    {
                        val = null;
                    }

                    string columnName = TableMapping.GetColumnName(dbContext, entity.Entity.GetType(), propertyInfo.Name);
                    retDict.Add(columnName, val);
                }
            }

            return retDict;
        }

        /// <summary>
        /// Maps column names to current values, but only for properties marked modified whose value
        /// actually differs, so a property set to its existing value is not reported.
        /// </summary>
        private static Dictionary<string, object> GetChanges(DbContext dbContext, DbEntityEntry entity)
        {
            var retDict = new Dictionary<string, object>();
            var objectStateEntry = ((IObjectContextAdapter)dbContext).ObjectContext
                                                     .ObjectStateManager.GetObjectStateEntry(entity.Entity);
            CurrentValueRecord curValues = objectStateEntry.CurrentValues;
            DbDataRecord orgValues = objectStateEntry.OriginalValues;

            foreach (string propName in objectStateEntry.GetModifiedProperties())
            {
                var val = curValues.GetValue((curValues.GetOrdinal(propName)));

                var origVal = orgValues.GetValue(orgValues.GetOrdinal(propName));
                // && binds tighter than ?:, so byte arrays are compared by content only when both
                // values are arrays: an original {1,2} and a new array {1,2} count as unchanged,
                // while all other values use Equals.
                if (origVal is byte[] origBytes && val is byte[] bytes ? !origBytes.SequenceEqual(bytes) : !origVal.Equals(val))
                {
                    string columnName = TableMapping.GetColumnName(dbContext, entity.Entity.GetType(), propName);
                    // RaStamp and RaSecurityGroups are left out so they are never written or
                    // reported as ordinary changes.
                    if (entity.Entity != null && !columnName.Equals("RaStamp") && !columnName.Equals("RaSecurityGroups"))
                    {
                        retDict.Add(columnName, val);
                    }
                }
            }

            return retDict;
        }

        /// <summary>
        /// Uses the operator and system name stored by the running SaveChanges; when no changes are
        /// passed, Changes keeps its default value.
        /// </summary>
        private static M5DbMessage CreateM5DbMessage(M5DbMessage.EventType e, int postKey, int tableNr, Dictionary<string, object> changes = null)
        {
            if (changes != null)
            {
                return new M5DbMessage
                {
                    Event = e,
                    PostPrimaryKey = postKey,
                    TableNr = tableNr,
                    OperatorPrimaryKey = _operatorId,
                    SystemName = _systemName,
                    Changes = changes
                };
            }
            return new M5DbMessage
            {
                Event = e,
                PostPrimaryKey = postKey,
                TableNr = tableNr,
                OperatorPrimaryKey = _operatorId,
                SystemName = _systemName
            };
        }
    }
}
