/*
 * Copies values between database rows and objects by matching column names to public property
 * names. FromDataBaseRows builds a new T per row through FromDataBaseRow, which uses
 * GetSafeDbColumnValue to turn nulls into type defaults and option strings into a
 * ConfigurationOptionList. ToRecordset goes the other way for IDbBase types: it skips reserved
 * fields and the key, and merges option lists into what the recordset already holds. The logger is
 * the only state.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;

    using RACLILib;

    using DaldaLia.M5.LoggingContract;
    using DaldaLia.M5.RaServerDataAccess.DbClasses;

    public class DbObjectMapper
    {
        private readonly ILogger _logger;

        public DbObjectMapper(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        ///     Maps the database rows to object of Type T
        /// </summary>
        /// <param name="rows">
        ///     The rows.
        /// </param>
        internal List<T> FromDataBaseRows<T>(List<DataBaseRow> rows)
        {
            List<T> tableRows = new List<T>();
            try
            {
                foreach (DataBaseRow row in rows)
                {
                    T dataEntryBase = this.FromDataBaseRow<T>(row);
                    tableRows.Add(dataEntryBase);
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                // A failed call gives no rows and reads as an empty list; a row that does not map
                // fails the whole read.
                if (rows != null)
                {
                    throw;
                }
            }
            
            return tableRows;
        }

        /// <summary>
        /// Writes the data from a object of the given type T to 
        /// the given record set.
        /// </summary>
        /// <param name="sourceObject">
        /// The source object.
        /// </param>
        /// <param name="targetRecordset">
        /// The target record set.
        /// </param>
        /// <typeparam name="T">
        /// The type of the source object
        /// </typeparam>
        internal void ToRecordset<T>(T sourceObject, IRaCliRecordset targetRecordset) where T : IDbBase
        {
            foreach (PropertyInfo sourceProperty in typeof(T).GetProperties())
            {
                // Reserved names are matched ignoring case, but the key name must match the
                // property name exactly; for AdminItemBase, "id" skips the id property.
                if (IsReservedDatabaseField(sourceProperty.Name) || IsPrimaryKey(sourceObject, sourceProperty))
                {
                    _logger.Debug($"Not writing the reserved database property '{sourceProperty.Name}' to the recordset.");
                    continue;
                }

                object orgValue;
                try
                {
                    // The stored value is read before writing so that ConvertToDatabaseValue can
                    // merge option lists into it. If this read throws, the property is skipped and
                    // nothing is written for it.
                    orgValue = targetRecordset.Fields[sourceProperty.Name].Value;
                }
                catch (Exception)
                {
                    continue;
                }

                // A null property value, such as a null string or byte array, is stored as DBNull.
                var fieldValue = ConvertToDatabaseValue(sourceObject, sourceProperty, orgValue) ?? DBNull.Value;
                targetRecordset.Fields[sourceProperty.Name].Value = fieldValue;
            }
        }

        private static bool IsReservedDatabaseField(string propertyName)
        {
            return
                ReservedDataBaseField.AllReservedFields.Any(
                    reservedField =>
                    propertyName.Equals(reservedField, StringComparison.InvariantCultureIgnoreCase));
        }

        private static bool IsPrimaryKey<T>(T sourceObject, PropertyInfo sourceProperty) where T : IDbBase
        {
            // Uses ordinal, case-sensitive string equality, so a key name that differs from the
            // property name only in case is still written.
            return sourceObject.GetPrimaryKey().Equals(sourceProperty.Name);
        }

        private T FromDataBaseRow<T>(DataBaseRow dataBaseRow)
        {
            // Needs a public parameterless constructor; properties with no matching column keep
            // the values the constructor leaves.
            var resultInstance = (T)Activator.CreateInstance(typeof(T));
            PropertyInfo[] objectProperties = typeof(T).GetProperties();
            foreach (PropertyInfo propertyInfo in objectProperties)
            {
                // Columns are matched to property names ignoring case, and the first match wins.
                DataBaseColumn dataBaseColumn =
                    dataBaseRow.Columns.Find(x => x.ColumnName.Equals(propertyInfo.Name, StringComparison.OrdinalIgnoreCase));

                if (dataBaseColumn != null)
                {
                    object value = GetSafeDbColumnValue(dataBaseColumn, propertyInfo);
                    try
                    {
                        propertyInfo.SetValue(resultInstance, value, null);
                    }
                    catch (Exception)
                    {
                        // Handles a value of another numeric type. For example, a null short
                        // column gets the int 0 default, direct assignment throws, and ChangeType
                        // gives a short 0. A failure here propagates to FromDataBaseRows.
                        propertyInfo.SetValue(resultInstance, Convert.ChangeType(value, propertyInfo.PropertyType), null);
                    }
                }
            }

            return resultInstance;
        }

        private object GetSafeDbColumnValue(DataBaseColumn dataBaseColumn, PropertyInfo property)
        {
            // Both a null reference and DBNull count as missing data and get a type default
            // instead.
            if (dataBaseColumn.Value == null || dataBaseColumn.Value.GetType() == typeof(DBNull))
            {
                return GetDefaultValueForNullData(property);
            }

            if (property.PropertyType == typeof(ConfigurationOptionList))
            {
                // An option-list property expects the column to hold a string; any other value
                // type throws at this cast.
                ConfigurationOptionList options = OptionHelper.OptionStringToList.ConvertOptionString(
                    (string)dataBaseColumn.Value);
                return options;
            }

            return dataBaseColumn.Value;
        }

        private object GetDefaultValueForNullData(PropertyInfo propertyInfo)
        {
            if (Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null)
            {
                return null;
            }

            if (propertyInfo.PropertyType == typeof(string))
            {
                return string.Empty;
            }

            if (propertyInfo.PropertyType == typeof(double) || propertyInfo.PropertyType == typeof(float))
            {
                // A double is returned for both double and float, and an int for short and long.
                // The mismatched types are then set through the Convert.ChangeType fallback.
                return 0.00;
            }

            if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(short)
                || propertyInfo.PropertyType == typeof(long))
            {
                return 0;
            }

            if (propertyInfo.PropertyType == typeof(byte[]))
            {
                return null;
            }

            if (propertyInfo.PropertyType == typeof(ConfigurationOptionList))
            {
                return new ConfigurationOptionList();
            }

            // Any other type, such as bool, DateTime or an enum, has no default, so a null column
            // of that type fails the read.
            _logger.Debug("No match on data type " + propertyInfo);
            throw new Exception("The field from database is of type  " + propertyInfo);
        }

        private static object ConvertToDatabaseValue<T>(T sourceObject, PropertyInfo targetProperty, object orgValue)
        {
            if (targetProperty.PropertyType == typeof(ConfigurationOptionList))
            {
                // The stored option string is the base for merging; a null or DBNull field starts
                // from an empty list.
                ConfigurationOptionList orgOptions = orgValue != null && orgValue != DBNull.Value
                                                         ? OptionHelper.OptionStringToList.ConvertOptionString(
                                                             (string)orgValue)
                                                         : new ConfigurationOptionList();

                // An object option overwrites a stored option of the same name, a new name is
                // appended, and a stored option missing from the object is kept. For example,
                // stored A and B with object B and C gives A, B with the object's value, then C. A
                // null list on the object throws here.
                foreach (
                    ConfigurationOption cfgOption in
                        (ConfigurationOptionList)targetProperty.GetValue(sourceObject, null))
                {
                    ConfigurationOption tempOrgOption = orgOptions.Find(option => option.Name == cfgOption.Name);
                    if (tempOrgOption != null)
                    {
                        tempOrgOption.Value = cfgOption.Value;
                    }
                    else
                    {
                        orgOptions.Add(new ConfigurationOption(cfgOption.Name, cfgOption.Value));
                    }
                }

                return OptionHelper.OptionStringToList.ConvertOptionToString(orgOptions);
            }

            return targetProperty.GetValue(sourceObject, null);
        }
    }
}
