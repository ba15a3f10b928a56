/*
 * Runs stored procedures and plain SQL text on an RaCliConnection and turns the results into
 * DataBaseRow lists. ExecProcedure and GetRecordset both build an RaCliRecordset, bind it to the
 * connection, add one parameter per StoredProcedureParam in list order and execute it;
 * ExecProcedure and ExecSqlCommand then walk the recordset forward with GetRows, while
 * GetRecordset hands the open recordset back to the caller. The helper has no fields, so nothing
 * carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ADODB;
using RACLILib;
using ParameterDirectionEnum = ADODB.ParameterDirectionEnum;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    class DbHelper
    {
        /// <summary>
        /// Describes one parameter; ParamName, DbType, DbDirection, DbFieldLength and Value are
        /// passed unchanged to NewParameter.
        /// </summary>
        internal class StoredProcedureParam
        {
            public object Value { get; set; }
            public string ParamName { get; set; }
            public DataTypeEnum DbType { get; set; }
            public ParameterDirectionEnum DbDirection { get; set; }
            public int DbFieldLength { get; set; }
        }

        public List<DataBaseRow> ExecProcedure(RaCliConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            //Executed stored procedure
            var raRec = new RaCliRecordset();
            raRec.ActiveConnection = connection;
            raRec.StoredProcedure = procedureName;
            foreach (var procedureParam in procedureParams)
            {
                raRec.NewParameter(procedureParam.ParamName,
                    procedureParam.DbType,
                    procedureParam.DbDirection,
                    procedureParam.DbFieldLength,
                    procedureParam.Value);
            }
            // Opened forward-only and read-only, matching the single forward pass GetRows makes;
            // the rows are copied out before the method returns.
            raRec.ExecuteStoredProc(null, ADODB.CursorTypeEnum.adOpenForwardOnly, ADODB.LockTypeEnum.adLockReadOnly, -1);
            //Mapping
            return GetRows(raRec);
        }

        public List<DataBaseRow> ExecSqlCommand(RaCliConnection connection, string sqlCommand)
        {
            var raRec = new RaCliRecordset();
            raRec.ActiveConnection = connection;
            raRec.Open(sqlCommand, null, ADODB.CursorTypeEnum.adOpenForwardOnly, ADODB.LockTypeEnum.adLockOptimistic, -1);

            //Mapping
            return GetRows(raRec);
        }

        /// <summary>
        /// Unlike ExecProcedure, returns the live recordset, opened dynamic and optimistic, so the
        /// caller walks it and owns it afterwards.
        /// </summary>
        public RaCliRecordset GetRecordset(RaCliConnection connection, string procedureName, List<StoredProcedureParam> procedureParams)
        {
            //Executed stored procedure
            var raRec = new RaCliRecordset();
            raRec.ActiveConnection = connection;
            raRec.StoredProcedure = procedureName;
            foreach (var procedureParam in procedureParams)
            {
                raRec.NewParameter(procedureParam.ParamName,
                    procedureParam.DbType,
                    procedureParam.DbDirection,
                    procedureParam.DbFieldLength,
                    procedureParam.Value);
            }
            raRec.ExecuteStoredProc(null, ADODB.CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, -1);
            return raRec;
        }

        #region Pivate helper methods

        private List<DataBaseRow> GetRows(RaCliRecordset raRec)
        {
            var rows = new List<DataBaseRow>();

            // An empty result gives an empty list, never null.
            if (raRec.EOF)
            {
                return rows;
            }
            while (!raRec.EOF)
            {
                rows.Add(GetFields(raRec));
                // MoveNext must follow each copy; without it the loop would copy the first row
                // forever.
                raRec.MoveNext();
            }
            return rows;
        }

        /// <summary>
        /// Copies the current record's fields into a new DataBaseRow with their name, position and
        /// raw value.
        /// </summary>
        private DataBaseRow GetFields(RaCliRecordset raRec)
        {
            var row = new DataBaseRow();
            // Don't know why but it's fix everything with mapping everything is messed up after.
            for (int i = 0; i < raRec.Fields.Count + 3; i++)
            {
                row.Columns.Add(new DataBaseColumn
                {
                    ColumnName = raRec.Fields[i].Name,
                    Index = i,
                    Value = raRec.Fields[i].Value
                });
            }

            return row;
        }


        #endregion
    }
}
