namespace DaldaLia.M5.RaServerDataAccess.Storage
{
    #region

    using RACLILib;

    using DaldaLia.M5.DataAccessContract;
    using DaldaLia.M5.LoggingContract;
    using DaldaLia.M5.RaServerDataAccess.DataAccessExceptions;
    using DaldaLia.M5.RaServerDataAccess.DbClasses;
    using DaldaLia.M5.RaServerDataAccess.DbHelpers;
    using DaldaLia.M5.RaServerDataAccess.QueryClasses;

    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;

    #endregion

    /// <summary>
    /// The repository access and uses our dbhelper to communicate with the database.
    /// </summary>
    public class Repository : IRepository
    {
        /// <summary>
        /// The database helper instance.
        /// </summary>
        private readonly DbHelper _dbHelper;

        /// <summary>
        /// The database object mapper.
        /// </summary>
        private readonly DbObjectMapper _dbObjectMapper;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="Repository"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="dbHelper">The database helper.</param>
        /// <param name="dbObjectMapper">The database object mapper.</param>
        public Repository(ILogger logger, DbHelper dbHelper, DbObjectMapper dbObjectMapper)
        {
            this._logger = logger;
            this._dbHelper = dbHelper;
            this._dbObjectMapper = dbObjectMapper;
        }

        /// <summary>
        /// Create object.
        /// </summary>
        /// <typeparam name="T">Source object</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">The stored procedure that can handle id parameter.</param>
        /// <param name="sourceObject">The source object, which hold all the data.</param>
        /// <param name="id">The id.</param>
        /// <returns>
        /// The <see cref="T"/> object.
        /// </returns>
        public T CreateObject<T>(IRaSystemConnection connection, string storedProcedureName, T sourceObject, int id)
            where T : IDbBase
        {
            var param = new List<StoredProcedureParam> { CreateProcedureParam(id) };

            var recordset = this._dbHelper.GetRecordset((RaSystemConnection)connection, storedProcedureName, param);

            // AddNew must come before mapping so the mapped values land in a fresh row rather than
            // overwriting the row the procedure returned.
            recordset.AddNew();
            this._dbObjectMapper.ToRecordset(sourceObject, recordset);
            int rowsAffected;
            // The value returned by Update is taken as the new row id and written into the primary
            // key property named by GetPrimaryKey.
            var idInserted = recordset.Update(System.Type.Missing, System.Type.Missing, out rowsAffected);

            SetObjectId(sourceObject, idInserted);
            // The stamp is copied from the recordset after insert so the new object can be updated
            // later without a concurrency violation.
            SetObjectChangedTimeStamp(sourceObject, recordset);

            recordset.Close();
            // The COM recordset is released explicitly so the underlying client object is freed
            // now and not at some later finalization.
            if (Marshal.IsComObject(recordset)) Marshal.ReleaseComObject(recordset);
            recordset = null;

            this._logger.Debug($"Created object {sourceObject} in the database");

            return sourceObject;
        }

        /// <summary>
        /// Create object.
        /// </summary>
        /// <typeparam name="T">Source object</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">The stored procedure that can't handle id parameter.</param>
        /// <param name="sourceObject">The source object, which hold all the data.</param>
        /// <returns>
        /// The <see cref="T"/> object.
        /// </returns>
        public T CreateObject<T>(IRaSystemConnection connection, string storedProcedureName, T sourceObject)
            where T : IDbBase
        {
            var param = new List<StoredProcedureParam>();

            var recordset = this._dbHelper.GetRecordset((RaSystemConnection)connection, storedProcedureName, param);

            recordset.AddNew();
            this._dbObjectMapper.ToRecordset(sourceObject, recordset);
            int rowsAffected;
            var id = recordset.Update(System.Type.Missing, System.Type.Missing, out rowsAffected);

            SetObjectId(sourceObject, id);
            SetObjectChangedTimeStamp(sourceObject, recordset);

            recordset.Close();
            if (Marshal.IsComObject(recordset)) Marshal.ReleaseComObject(recordset);
            recordset = null;

            this._logger.Debug($"Created object {sourceObject} in the database");

            return sourceObject;
        }

        /// <summary>
        /// Gets the all objects.
        /// </summary>
        /// <typeparam name="T">The source object</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">Name of the stored procedure, that has no parameters.</param>
        /// <returns>
        /// The list of objects found.
        /// </returns>
        public List<T> ReadObjects<T>(IRaSystemConnection connection, string storedProcedureName)
        {
            var param = new List<StoredProcedureParam>();

            var dataBaseRows = this._dbHelper.ExecProcedure((RaSystemConnection)connection, storedProcedureName, param);

            return this._dbObjectMapper.FromDataBaseRows<T>(dataBaseRows);
        }

        /// <summary>
        /// Gets the objects filtered by id.
        /// </summary>
        /// <typeparam name="T">The return object.</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">Name of the stored procedure, that has one parameter.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// The list of objects that was found.
        /// </returns>
        public List<T> ReadObjectsById<T>(IRaSystemConnection connection, string storedProcedureName, int id)
        {
            var param = new List<StoredProcedureParam> { CreateProcedureParam(id) };

            var dataBaseRows = this._dbHelper.ExecProcedure((RaSystemConnection)connection, storedProcedureName, param);

            return this._dbObjectMapper.FromDataBaseRows<T>(dataBaseRows);
        }

        /// <summary>
        /// Gets the objects filtered by params
        /// </summary>
        /// <typeparam name="T">The return object.</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <param name="listParam">The ordered list of params that must match procedure.</param>
        /// <returns>
        /// The list of objects that was found.
        /// </returns>
        public List<T> ReadObjectsByParams<T>(IRaSystemConnection connection, string storedProcedureName, List<object> listParam)
        {
            var index = 0;
            // Parameter names follow list position, so the first value becomes Value0, the next
            // Value1, and so on; the list order must match the procedure's parameter order.
            var param = listParam.Select(value => CreateProcedureParam(value, index++)).ToList();

            var dataBaseRows = this._dbHelper.ExecProcedure((RaSystemConnection)connection, storedProcedureName, param);

            return this._dbObjectMapper.FromDataBaseRows<T>(dataBaseRows);
        }

        /// <summary>
        /// Read commands, the stroed proc must return rows. The query classes must hold the procedure name and the .
        /// correct parameters in order. 
        /// </summary>
        /// <typeparam name="T">The source object that the method return</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="baseQuery">The stored procedure name and parameters.</param>
        /// <returns>
        /// A list of objects retrured form the stored procedure.
        /// </returns>
        public List<T> ReadByQueryObject<T>(IRaSystemConnection connection, IBaseQuery baseQuery)
        {
            var param = this.GetParamsFromQueryObject(baseQuery);

            var dataBaseRows = this._dbHelper.ExecProcedure((RaSystemConnection)connection, baseQuery.GetProcedureName(), param);

            return this._dbObjectMapper.FromDataBaseRows<T>(dataBaseRows);
        }

        /// <summary>
        /// Updates the object with parameters source from a query class
        /// </summary>
        /// <typeparam name="T">The source object</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="baseQuery">The base query with the parameters and procedure.</param>
        /// <param name="sourceObject">The source object.</param>
        /// <returns>
        /// The updated <see cref="T" /> object.
        /// </returns>
        public T UpdateObject<T>(IRaSystemConnection connection, IBaseQuery baseQuery, T sourceObject)
            where T : IDbBase
        {
            var param = this.GetParamsFromQueryObject(baseQuery);

            var recordset = this._dbHelper.GetRecordset((RaSystemConnection)connection, baseQuery.GetProcedureName(), param);

            // An empty recordset means the procedure found no row to update; this is reported as
            // an error rather than silently inserting nothing.
            if (recordset.EOF)
            {
                var errorMessage =
                    $"Can't find the specified row in the database. Procedure '{baseQuery.GetProcedureName()}'";

                this._logger.Debug(errorMessage);
                throw new System.Exception(errorMessage);
            }

            // Optimistic concurrency check: the stamp the caller read must still equal the stamp
            // on the row now, otherwise another writer changed it and the update is refused with
            // DataAccessConcurrencyException before any field is written.
            if (!this.IsSourceAndTargetSameVersion(sourceObject, recordset))
            {
                throw new DataAccessConcurrencyException();
            }

            this._dbObjectMapper.ToRecordset(sourceObject, recordset);
            int rowsAffected;
            recordset.Update(System.Type.Missing, System.Type.Missing, out rowsAffected);

            // The stamp is read back after Update so the returned object carries the new version;
            // without this the next update of the same object would always fail the concurrency
            // check.
            SetObjectChangedTimeStamp(sourceObject, recordset);

            recordset.Close();
            if (Marshal.IsComObject(recordset)) Marshal.ReleaseComObject(recordset);
            recordset = null;

            this._logger.Debug($"Updated object {sourceObject} in the database");

            return sourceObject;
        }

        /// <summary>
        /// Gets the params from query object.
        /// </summary>
        /// <param name="baseQuery">The base query with procedure name and params.</param>
        /// <returns>The list of params</returns>
        private List<StoredProcedureParam> GetParamsFromQueryObject(IBaseQuery baseQuery)
        {
            var param = new List<StoredProcedureParam>();
            var parameterUsed = false;
            // Parameters are logged at Debug when at least one has a value and at Info when all
            // are null.
            var parametersAsString = this.GetParametersAsString(baseQuery, ref parameterUsed);
            if (parameterUsed)
            {
                this._logger.Debug(parametersAsString);
            }
            else
            {
                this._logger.Info(parametersAsString);
            }

            var propInfos = baseQuery.GetType().GetProperties();
            // ParamOrder fixes the order parameters are passed in; each name must match a public
            // property of the query, or First throws.
            var paramOrder = baseQuery.ParamOrder();
            for (var i = 0; i < paramOrder.Length; i++)
            {
                var paramName = paramOrder[i];
                var prop = propInfos.First(info => info.Name == paramName);
                // Null properties are still added, as DBNull, so the parameter count always equals
                // the length of ParamOrder.
                if (prop.GetValue(baseQuery, null) != null)
                {
                    param.Add(CreateProcedureParam(prop.GetValue(baseQuery, null), prop.Name));
                }
                else
                {
                    param.Add(CreateProcedureParam(System.DBNull.Value, prop.Name));
                }
            }

            return param;
        }

        /// <summary>
        /// Gets the parameters as string.
        /// </summary>
        /// <param name="baseQuery">The base query with procedure name and parameters.</param>
        /// <param name="parameterUsed">
        /// if set to <c>true</c> at least one of the parameters were used.
        /// </param>
        /// <returns>
        /// The string.
        /// </returns>
        private string GetParametersAsString(IBaseQuery baseQuery, ref bool parameterUsed)
        {
            var result = new System.Text.StringBuilder();
            var propInfos = baseQuery.GetType().GetProperties();
            // The text lists each parameter as name = value in ParamOrder order, each followed by
            // ", ", including the last.
            result.Append("Procedure Name: " + baseQuery.GetProcedureName() + " Parameters: ");
            var paramOrder = baseQuery.ParamOrder();
            for (var i = 0; i < paramOrder.Length; i++)
            {
                var paramName = paramOrder[i];
                var prop = propInfos.First(info => info.Name == paramName);
                if (prop.GetValue(baseQuery, null) != null)
                {
                    result.Append(prop.Name + " = " + prop.GetValue(baseQuery, null));
                    // Stays true once any parameter has a value; it is never reset here, so the
                    // caller must pass it in as false.
                    parameterUsed = true;
                }
                else
                {
                    result.Append(prop.Name + " = NULL");
                }

                result.Append(", ");
            }

            return result.ToString();
        }

        /// <summary>
        /// Updates an object, with a stored procedure that need an object id.
        /// </summary>
        /// <typeparam name="T">The returning object</typeparam>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">The stored procedure that handle id parameters.</param>
        /// <param name="sourceObject">The source object.</param>
        /// <param name="id">The object id.</param>
        /// <returns>
        /// The updated object.
        /// </returns>
        public T UpdateObject<T>(IRaSystemConnection connection, string storedProcedureName, T sourceObject, int id)
            where T : IDbBase
        {
            var param = new List<StoredProcedureParam> { CreateProcedureParam(id) };

            var recordset = this._dbHelper.GetRecordset((RaSystemConnection)connection, storedProcedureName, param);

            if (recordset.EOF)
            {
                var errorMessage =
                    $"Can't find the specified row in the database. Procedure '{storedProcedureName}' id={id.ToString(CultureInfo.InvariantCulture)}";
                this._logger.Debug(errorMessage);
                throw new System.Exception(errorMessage);
            }

            if (!this.IsSourceAndTargetSameVersion(sourceObject, recordset))
            {
                throw new DataAccessConcurrencyException();
            }

            this._dbObjectMapper.ToRecordset(sourceObject, recordset);
            int rowsAffected;
            recordset.Update(System.Type.Missing, System.Type.Missing, out rowsAffected);

            SetObjectChangedTimeStamp(sourceObject, recordset);

            recordset.Close();
            if (Marshal.IsComObject(recordset)) Marshal.ReleaseComObject(recordset);
            recordset = null;

            this._logger.Debug($"Updated object {sourceObject} in the database");

            return sourceObject;
        }

        /// <summary>
        /// Deletes the object by id.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <param name="id">The unique database id.</param>
        /// <returns>
        /// if successful <c>true</c> otherwise <c>false</c>
        /// </returns>
        public bool DeleteObjectById(IRaSystemConnection connection, string storedProcedureName, int id)
        {
            var param = new List<StoredProcedureParam> { CreateProcedureParam(id) };

            var recordset = this._dbHelper.GetRecordset((RaSystemConnection)connection, storedProcedureName, param);

            // A null recordset is treated as nothing to delete and still counts as success.
            if (recordset == null)
            {
                var errorMessage =
                    $"No recordset returned from the procedure {storedProcedureName} with parameter:{id.ToString(CultureInfo.InvariantCulture)}";
                this._logger.Debug(errorMessage);
                return true;
            }

            try
            {
                // Every row the procedure returns is deleted, so a procedure that returns several
                // rows for one id removes all of them.
                while (!recordset.EOF)
                {
                    this._logger.Debug($"Delete object id={id} in the database");

                    recordset.Delete(ADODB.AffectEnum.adAffectCurrent);
                    recordset.MoveNext();
                }

                return true;
            }
            catch (System.Exception exception)
            {
                this._logger.Error(exception);
                return false;
            }
            finally
            {
                recordset.Close();
                if (Marshal.IsComObject(recordset)) Marshal.ReleaseComObject(recordset);
                recordset = null;
            }
        }

        /// <summary>
        /// Determines whether [is source and target same version] [the specified source object].
        /// </summary>
        /// <typeparam name="T">The source object</typeparam>
        /// <param name="sourceObject">The source object.</param>
        /// <param name="targetRecordset">The target recordset.</param>
        /// <returns>
        /// <c>true</c> if  [is source and target same version] [the specified source object]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsSourceAndTargetSameVersion<T>(T sourceObject, IRaCliRecordset targetRecordset)
        {
            // The stamp property is found by the reserved field name, and the same name is used to
            // read the recordset column, so the type T must expose a property with exactly that
            // name or prop is null and the call fails.
            var prop = typeof(T).GetProperty(ReservedDataBaseField.RaStamp);
            var sourceTimeStamp = prop.GetValue(sourceObject, null);
            dynamic targetTimeStamp = targetRecordset.Fields[prop.Name].Value;

            // Stamps are compared as strings, so the two values only need to render the same text,
            // not share a runtime type; a null source stamp throws here.
            var isMatch = string.Equals(sourceTimeStamp.ToString(), targetTimeStamp.ToString());
            if (!isMatch)
            {
                this._logger.Info(
                    string.Format(
                        "Concurrency violation occured! Checking timestamps for record set operations. Source={0} Target={1}",
                        sourceTimeStamp,
                        targetTimeStamp));
            }

            return isMatch;
        }

        /// <summary>
        /// Sets the object identifier.
        /// </summary>
        /// <typeparam name="T">The source object</typeparam>
        /// <param name="sourceObject">The source object, that will get the updated id.</param>
        /// <param name="id">The updated id.</param>
        private static void SetObjectId<T>(T sourceObject, int id) where T : IDbBase
        {
            // The primary key property is looked up by the name the object reports for itself, so
            // that name must match a property on T.
            var idField = typeof(T).GetProperty(sourceObject.GetPrimaryKey());
            idField.SetValue(sourceObject, id, null);
        }

        /// <summary>
        /// Sets the object changed time stamp.
        /// </summary>
        /// <typeparam name="T">The source object type</typeparam>
        /// <param name="sourceObject">The source object, that will get the updated stamp.</param>
        /// <param name="updatedRecordset">The updated recordset, that hold the updated value.</param>
        private static void SetObjectChangedTimeStamp<T>(T sourceObject, RaCliRecordset updatedRecordset)
        {
            var stampProperty = typeof(T).GetProperty(ReservedDataBaseField.RaStamp);
            // The stamp is read dynamically and assigned by reflection, so the column's value type
            // must be assignable to the property's type.
            dynamic timeStamp = updatedRecordset.Fields[stampProperty.Name].Value;
            stampProperty.SetValue(sourceObject, timeStamp, null);
        }

        /// <summary>
        /// Creates the procedure parameter.
        /// </summary>
        /// <param name="value">The data base field value.</param>
        /// <returns>
        /// The StoredProcedureParam parameter.
        /// </returns>
        private static StoredProcedureParam CreateProcedureParam(int value)
        {
            // The single id parameter is always named Value1, a 4-byte input integer.
            var param = new StoredProcedureParam
            {
                DbDirection = ADODB.ParameterDirectionEnum.adParamInput,
                DbType = ADODB.DataTypeEnum.adInteger,
                DbFieldLength = 4,
                ParamName = "Value1",
                Value = value
            };
            return param;
        }

        /// <summary>
        /// Creates the procedure parameter.
        /// </summary>
        /// <param name="value">The data base field value.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        /// The StoredProcedureParam parameter.
        /// </returns>
        /// <exception cref="System.NotImplementedException">If the datatype is not implemented.</exception>
        private static StoredProcedureParam CreateProcedureParam(object value, int index)
        {
            // Only string and int values are accepted here; a null value throws on value.GetType()
            // in the else branch.
            var param = new StoredProcedureParam
            {
                DbDirection = ADODB.ParameterDirectionEnum.adParamInput,
                ParamName = string.Format("Value{0}", index),
                Value = value
            };
            if (value is string)
            {
                param.DbType = ADODB.DataTypeEnum.adVarChar;
                // A string parameter's length is the length of this value, so "abc" is sent as a
                // varchar of length 3; an empty string gives length 0.
                param.DbFieldLength = ((string)value).Length;
            }
            else if (value is int)
            {
                param.DbType = ADODB.DataTypeEnum.adInteger;
                param.DbFieldLength = 4;
            }
            else
            {
                throw new System.NotImplementedException("No code exist for datatype " + value.GetType());
            }

            return param;
        }

        /// <summary>
        /// Create a stored proc parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="paramName">Name of the parameter.</param>
        /// <returns>
        /// The StoredProcedureParam parameter
        /// </returns>
        /// <exception cref="System.NotImplementedException">If the datatype is not implemented.</exception>
        private static StoredProcedureParam CreateProcedureParam(object value, string paramName)
        {
            var param = new StoredProcedureParam
            {
                DbDirection = ADODB.ParameterDirectionEnum.adParamInput,
                ParamName = "@" + paramName,
                Value = value
            };
            if (value is string)
            {
                param.DbType = ADODB.DataTypeEnum.adVarChar;
                param.DbFieldLength = ((string)value).Length;
            }
            else if (value is int)
            {
                param.DbType = ADODB.DataTypeEnum.adInteger;
                param.DbFieldLength = 4;
            }
            else if (value is System.DBNull)
            {
                // A null query property is sent as DBNull typed as an integer with no length set,
                // whatever the property's declared type.
                param.DbType = ADODB.DataTypeEnum.adInteger;
            }
            else
            {
                throw new System.NotImplementedException("No code exist for datatype " + value.GetType());
            }

            return param;
        }
    }
}
