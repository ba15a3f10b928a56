// Stands in for RaServer's COM client recordset (RACLILib.RaCliRecordset): runs a stored procedure or a SELECT on
// the tables of the stand-in's data file (RaServerData) and walks the rows forward; AddNew, Update and Delete
// change the table in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ADODB;

namespace RACLILib
{
    public class RaCliRecordset : IRaCliRecordset
    {
        private readonly List<KeyValuePair<string, object>> _parameters = new List<KeyValuePair<string, object>>();
        private RaCliConnection _connection;
        private string _procedure;
        private RaTableData _table;
        private List<object[]> _rows = new List<object[]>();
        private int _position;
        private object[] _edit;
        private bool _isNew;

        public RaCliConnection ActiveConnection
        {
            set => _connection = value;
        }

        public string StoredProcedure
        {
            set => _procedure = value;
        }

        public void NewParameter(string Name = "", DataTypeEnum Type = DataTypeEnum.adEmpty, ParameterDirectionEnum Direction = ParameterDirectionEnum.adParamInput, int Size = 0, object Value = null)
        {
            _parameters.Add(new KeyValuePair<string, object>(Name, Value));
        }

        public void ExecuteStoredProc(RaCliConnection ActiveConnection = null, CursorTypeEnum CursorType = CursorTypeEnum.adOpenForwardOnly, LockTypeEnum LockType = LockTypeEnum.adLockOptimistic, int Options = -1)
        {
            Show((ActiveConnection ?? _connection).SystemData.ExecuteProcedure(_procedure, _parameters, out _table));
        }

        public void Open(object Source, RaCliConnection ActiveConnection = null, CursorTypeEnum CursorType = CursorTypeEnum.adOpenForwardOnly, LockTypeEnum LockType = LockTypeEnum.adLockOptimistic, int Options = -1)
        {
            Show((ActiveConnection ?? _connection).SystemData.ExecuteSql((string)Source, out _table));
        }

        public bool EOF => !_isNew && _position >= _rows.Count;

        public void MoveNext()
        {
            _position++;
            _edit = null;
            _isNew = false;
        }

        /// <summary>
        /// The fields of the current row. As RaCli does, Count leaves out three reserved columns that the callers
        /// read after the counted ones.
        /// </summary>
        public RaCliCollections Fields => new RaCliCollections(this);

        public void AddNew(object FieldList = null, object Values = null)
        {
            _edit = _table.Columns.Select(c => (object)DBNull.Value).ToArray();
            _isNew = true;
        }

        /// <summary>
        /// Stores the new or changed row and gives its key; a new row without a key gets the next free number.
        /// RaStamp is set to "/modified/user/created/user".
        /// </summary>
        public int Update(object Fields, object Values, out int pRetVal)
        {
            object[] row = _edit ?? Stored;
            string now = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            string user = _connection.UserName;
            lock (_connection.SystemData)
            {
                if (_isNew && _table.Types[0] == "int" && (row[0] == DBNull.Value || (int)row[0] == 0))
                {
                    row[0] = _table.Rows.Select(r => r[0]).OfType<int>().DefaultIfEmpty(0).Max() + 1;
                }
                else if (_isNew && _table.Rows.Any(r => Equals(r[0], row[0])))
                {
                    throw new COMException($"Violation of unique key: {_table.Columns[0]} {row[0]} exists");
                }
                int stamp = _table.Columns.FindIndex(c => c == "RaStamp");
                if (stamp >= 0)
                {
                    string[] old = Convert.ToString(_isNew ? null : Stored[stamp]).Split('/');
                    row[stamp] = _isNew || old.Length < 5 ? $"/{now}/{user}/{now}/{user}" : $"/{now}/{user}/{old[3]}/{old[4]}";
                }
                if (_isNew)
                {
                    _table.Rows.Add(row);
                    _rows.Insert(_position, row);
                }
                else
                {
                    row.CopyTo(Stored, 0);
                }
            }
            _edit = null;
            _isNew = false;
            pRetVal = 1;
            return Convert.ToInt32(row[0], CultureInfo.InvariantCulture);
        }

        public void Delete(AffectEnum AffectRecords = AffectEnum.adAffectCurrent)
        {
            lock (_connection.SystemData)
            {
                _table.Rows.Remove(Stored ?? throw NoCurrentRow());
            }
        }

        public void Close()
        {
            _rows = new List<object[]>();
            _edit = null;
            _isNew = false;
        }

        internal RaTableData Table => _table;

        internal object[] Current => _edit ?? Stored;

        private object[] Stored => _position < _rows.Count ? _rows[_position] : null;

        internal object[] Editable => _edit ?? (_edit = (object[])(Current ?? throw NoCurrentRow()).Clone());

        internal static COMException NoCurrentRow()
        {
            return new COMException("Either BOF or EOF is True, or the current record has been deleted", unchecked((int)0x800A0BCD));
        }

        private void Show(List<object[]> rows)
        {
            _rows = rows;
            _position = 0;
            _edit = null;
            _isNew = false;
            _parameters.Clear();
        }
    }

    /// <summary>
    /// The fields of a recordset's current row, by position or by name (any case).
    /// </summary>
    public class RaCliCollections
    {
        private readonly RaCliRecordset _recordset;

        internal RaCliCollections(RaCliRecordset recordset)
        {
            _recordset = recordset;
        }

        public int Count => _recordset.Table.Columns.Count - 3;

        public RaCliField this[object index]
        {
            get
            {
                int column = index is string name ? _recordset.Table.Index(name) : Convert.ToInt32(index, CultureInfo.InvariantCulture);
                if (column < 0 || column >= _recordset.Table.Columns.Count)
                {
                    throw new COMException($"Item {index} cannot be found", unchecked((int)0x800A0CC1));
                }
                return new RaCliField(_recordset, column);
            }
        }
    }

    public class RaCliField
    {
        private readonly RaCliRecordset _recordset;
        private readonly int _column;

        internal RaCliField(RaCliRecordset recordset, int column)
        {
            _recordset = recordset;
            _column = column;
        }

        public string Name => _recordset.Table.Columns[_column];

        public object Value
        {
            get => (_recordset.Current ?? throw RaCliRecordset.NoCurrentRow())[_column];
            set => _recordset.Editable[_column] = value;
        }
    }
}
