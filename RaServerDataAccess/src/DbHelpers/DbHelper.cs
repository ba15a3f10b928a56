/*
 * Runs stored procedures and SQL text through RACLI recordsets and turns the results into lists of
 * DataBaseRow, each a list of named, indexed column values. Each entry point (ExecProcedure,
 * ExecSqlCommand, GetRecordset) runs its worker through the connection's RaCliCOMDispatcher. The
 * worker uses that dispatcher again to create the recordset, then binds it to the connection's
 * RaCliConnection. GetRows walks the recordset forward, and GetFields builds one row per record,
 * reusing the column names cached on the first record. Failures at either level are logged and
 * become a null return, so callers check for null instead of catching exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ADODB;
using RACLILib;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RaServerDataAccess.DbHelpers
{
    public class DbHelper
    {
        private readonly ILogger _log;

        public DbHelper(ILogger log)
        {
            _log = log;
        }

        /// <summary>
        /// Runs the whole worker through the COM dispatcher and returns its rows. The worker
        /// catches its own exceptions, so this outer catch handles failures of the dispatch itself.
        /// Both paths return null on failure.
        /// </summary>
        internal List<DataBaseRow> ExecProcedure(RaSystemConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            try
            {
                return connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(() => ExecProcedureWorker(connection, procedureName, procedureParams));
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }
        }

        /// <summary>
        /// Creates the recordset through the dispatcher and adds each parameter in list order. It
        /// then runs the procedure with a forward-only, read-only cursor, copies every record into
        /// rows and renames repeated column names. Finally it closes the recordset and releases the
        /// COM object. Any exception, including one from a null parameter list, is logged and gives
        /// null.
        /// </summary>
        internal List<DataBaseRow> ExecProcedureWorker(RaSystemConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            try
            {
                RaCliRecordset raRec = null;

                // We can only have connection in main thread
                connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(() =>
                {
                    raRec = new RaCliRecordset();
                    return;
                });

                raRec.ActiveConnection = connection.RaCliConnection;
                raRec.StoredProcedure = procedureName;

                foreach (var param in procedureParams)
                {
                    raRec.NewParameter(param.ParamName, param.DbType, param.DbDirection, param.DbFieldLength, param.Value);
                }

                raRec.ExecuteStoredProc(null, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly);
                var rows = GetRows(raRec);

                // Only this procedure path renames repeated column names. ExecSqlCommandWorker
                // returns them unchanged.
                RenameDuplicateFieldNames(rows);

                // The rows are already copied into .NET objects, so the recordset can be closed
                // and its COM reference released here.
                raRec.Close();
                if (Marshal.IsComObject(raRec)) Marshal.ReleaseComObject(raRec);
                raRec = null;

                return rows;
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }
        }

        internal List<DataBaseRow> ExecSqlCommand(RaSystemConnection connection, string sqlCommand)
        {
            try
            {
                return connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(() => ExecSqlCommandWorker(connection, sqlCommand));
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }
        }

        /// <summary>
        /// Same flow as ExecProcedureWorker, but the recordset is opened from SQL text with a
        /// forward-only cursor and optimistic locking. Repeated column names are kept as they are.
        /// </summary>
        internal List<DataBaseRow> ExecSqlCommandWorker(RaSystemConnection connection, string sqlCommand)
        {
            try
            {
                RaCliRecordset raRec = null;

                connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(
                    () =>
                    {
                        raRec = new RaCliRecordset();
                        return;
                    });
                raRec.ActiveConnection = connection.RaCliConnection;
                raRec.Open(sqlCommand, null, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockOptimistic);

                var rows = GetRows(raRec);

                raRec.Close();
                if (Marshal.IsComObject(raRec)) Marshal.ReleaseComObject(raRec);
                raRec = null;

                return rows;
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }

        }

        internal RaCliRecordset GetRecordset(RaSystemConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            try
            {
                return connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(() => GetRecordsetWorker(connection, procedureName, procedureParams));
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }
        }


        /// <summary>
        /// Returns the executed recordset still open, with a dynamic cursor and optimistic locking,
        /// instead of copying its rows. The caller becomes responsible for closing and releasing
        /// it.
        /// </summary>
        internal RaCliRecordset GetRecordsetWorker(RaSystemConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            try
            {
                RaCliRecordset raRec = null;

                // We can only have connection in main thread
                connection.RcardSystemDao.RaCliCOMDispatcher.Invoke(() =>
                {
                    raRec = new RaCliRecordset();
                    return;
                });

                raRec.ActiveConnection = connection.RaCliConnection;
                raRec.StoredProcedure = procedureName;

                foreach (var param in procedureParams)
                {
                    raRec.NewParameter(param.ParamName, param.DbType, param.DbDirection, param.DbFieldLength, param.Value);
                }

                raRec.ExecuteStoredProc(null, CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic);

                return raRec;
            }
            catch (Exception exc)
            {
                _log.Error(exc);
                return null;
            }
        }

        /// <summary>
        /// Reads from the current position until EOF, adding one DataBaseRow per record. A
        /// recordset that starts at EOF gives an empty list. The shared fieldNames list lets
        /// GetFields read names on the first record and reuse them for every later one.
        /// </summary>
        private List<DataBaseRow> GetRows(RaCliRecordset raRec)
        {
            var dataBaseRows = new List<DataBaseRow>();

            IList<string> fieldNames = new List<string>();

            while (!raRec.EOF)
            {
                dataBaseRows.Add(GetFields(raRec, ref fieldNames));
                raRec.MoveNext();
            }


            return dataBaseRows;
        }

        private DataBaseRow GetFields(RaCliRecordset raRec, ref IList<string> fieldNames)
        {
            var newRow = new DataBaseRow();

            var length = raRec.Fields.Count + 3; //Adding reserved fields

            for (int i = 0; i < length; i++)
            {

                // A name is added only while the cache holds i or fewer entries, so the first
                // record fills it and later records reuse it. For example, with a length of 5 the
                // first call adds five names and later calls add none.
                if (fieldNames.Count - 1 < i)
                {
                    fieldNames.Add(raRec.Fields[i].Name);
                }

                // Index keeps the column's position, which stays the same after
                // RenameDuplicateFieldNames changes ColumnName.
                newRow.Columns.Add(new DataBaseColumn { ColumnName = fieldNames[i], Index = i, Value = raRec.Fields[i].Value });
            }

            return newRow;
        }


        /// <summary>
        /// Within each row, groups columns by name and appends 0, 1, 2 and so on, in column order,
        /// to each name that occurs more than once. For example, columns Name, Id, Name become
        /// Name0, Id, Name1. Names that occur once stay unchanged.
        /// </summary>
        private static void RenameDuplicateFieldNames(IEnumerable<DataBaseRow> rows)
        {
            // Added to solve entity object layer
            foreach (var row in rows)
            {
                var duplicates =  from f in row.Columns
                                 group f by f.ColumnName into w
                                 where w.Count() > 1
                                 select w;


                if (duplicates.Any())
                {
                    foreach (var nameGroup in duplicates)
                    {
                       var j = 0;

                        foreach (var duplicate in nameGroup)
                        {                                
                            duplicate.ColumnName += j.ToString(CultureInfo.InvariantCulture);
                            j++;
                        }
                    }
                }
            }        
        }
    }

    /// <summary>
    /// Holds the values for one RaCliRecordset.NewParameter call: name, ADO data type, direction,
    /// field length and value.
    /// </summary>
    class StoredProcedureParam
    {
        public Object Value { get; set; }
        public string ParamName { get; set; }
        public DataTypeEnum DbType { get; set; }
        public ParameterDirectionEnum DbDirection { get; set; }
        public int DbFieldLength { get; set; }
    }

    class DataBaseColumn
    {
        public string ColumnName { get; set; }
        public int Index { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// The constructor makes Columns start as an empty list, so GetFields can add to it straight
    /// away.
    /// </summary>
    class DataBaseRow
    {
        public List<DataBaseColumn> Columns { get; set; }

        public DataBaseRow()
        {
            if (Columns == null)
                Columns = new List<DataBaseColumn>();
        }
    }
}
