/*
 * Joins DbHelper and ObjectMapper: each Read method runs a stored procedure or SQL text on the
 * given connection and maps the resulting rows to a list of T. The workers in DataAccess/Workers
 * each call one of these methods with a fixed procedure name.
 */
using System.Collections.Generic;
using System.Data;
using ADODB;
using RACLILib;
using ParameterDirectionEnum = ADODB.ParameterDirectionEnum;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    public class Repository
    {
        private readonly DbHelper _dbHelper;
        private readonly ObjectMapper _objectMapper;

        public Repository()
        {
            _dbHelper = new DbHelper();
            _objectMapper = new ObjectMapper();
        }

        /// <summary>
        /// Runs the procedure with no parameters; an empty result gives an empty list.
        /// </summary>
        public List<T> ReadObjects<T>(RaCliConnection connection, string storedProcedureName)
        {
            //Execute
            var rows = _dbHelper.ExecProcedure(connection, storedProcedureName,
                new List<DbHelper.StoredProcedureParam>());

            // Mapping
            return _objectMapper.MapDataToObject<T>(rows);
        }

        /// <summary>
        /// Passes id as the procedure's single integer input, built by CreateProcedureParamWithId.
        /// </summary>
        public List<T> ReadObjectsById<T>(RaCliConnection connection, string storedProcedureName, int id)
        {
            //Execute
            var rows = _dbHelper.ExecProcedure(connection, storedProcedureName, new List<DbHelper.StoredProcedureParam>()
            {
                CreateProcedureParamWithId(id)
            });

            // Mapping
            return _objectMapper.MapDataToObject<T>(rows);
        }

        /// <summary>
        /// Takes a complete SQL statement rather than a procedure name. The caller is responsible
        /// for putting any values into the text.
        /// </summary>
        public List<T> ReadObjectsByQuery<T>(RaCliConnection connection, string query)
        {
            //Execute
            var rows = _dbHelper.ExecSqlCommand(connection, query);

            // Mapping
            return _objectMapper.MapDataToObject<T>(rows);
        }

        /// <summary>
        /// Always named Value1 and typed adInteger with length 4, the byte size of an Int32, so
        /// every procedure called through ReadObjectsById receives its id under that one name.
        /// </summary>
        private static DbHelper.StoredProcedureParam CreateProcedureParamWithId(int id)
        {
            return new DbHelper.StoredProcedureParam
            {
                DbDirection = ParameterDirectionEnum.adParamInput,
                DbType = DataTypeEnum.adInteger,
                DbFieldLength = 4,
                ParamName = "Value1",
                Value = id
            };
        }
    }
}
