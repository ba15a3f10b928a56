/*
 * Turns DataBaseRows into objects of any type with a public parameterless constructor by matching
 * public property names to column names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DaldaLia.M5.AttendanceListsPrinter.DataAccess
{
    class ObjectMapper
    {
        private Action<DataBaseRow> _action;
        /// <summary>
        /// For each row a new T is created and each property takes the first column whose name
        /// equals its own ignoring case, e.g. property Name takes column NAME. Properties without a
        /// column keep defaults, extra columns are ignored, DBNull becomes null, and output keeps
        /// row order.
        /// </summary>
        public List<T> MapDataToObject<T>(List<DataBaseRow> rows)
        {
            var returnObjects = new List<T>();
            var propertyInfos = typeof(T).GetProperties();
            _action = rw =>
            {
                var modelObject = (T)Activator.CreateInstance(typeof(T));
                foreach (var property in propertyInfos)
                {
                    var col = rw.Columns.Find(x => x.ColumnName.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
                    if (col != null)
                    {
                        if (col.Value == null)
                        {
                            property.SetValue(modelObject, null, null);
                        }
                        else
                        {
                            property.SetValue(modelObject, col.Value.GetType() == typeof(DBNull) ? null : col.Value, null);
                        }
                    }
                }
                returnObjects.Add(modelObject);
            };

            rows.ForEach(_action);
            return returnObjects;
        }
    }
}
