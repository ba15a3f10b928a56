// Stands in for RaServer, the access-control server that the RACLILib COM client reaches: its systems, their
// operators and their tables, read from the XML data file that the environment variable RASERVER_DATA names
// (format in README.md). Writes through a recordset change the tables in memory, not the file. Commands for
// door controllers, alarm panels and offline locks are only recorded in Commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RaServerDataAccess.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DrawingLogic.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RcardService.Tests")]

namespace RACLILib
{
    internal class RaServerData
    {
        internal const string DataFileSetting = "RASERVER_DATA";
        internal const int ServerNotFound = unchecked((int)0xA0041011);
        private static RaServerData _current;
        private static string _currentFile;

        internal string Version;
        internal readonly List<RaSystemData> Systems = new List<RaSystemData>();
        internal readonly List<string> Commands = new List<string>();

        /// <summary>
        /// The data of the file that the setting names now; read again when the setting names another file.
        /// </summary>
        internal static RaServerData Current
        {
            get
            {
                lock (typeof(RaServerData))
                {
                    string file = Environment.GetEnvironmentVariable(DataFileSetting);
                    if (string.IsNullOrEmpty(file))
                    {
                        throw new COMException($"No RaServer: the setting {DataFileSetting} names no data file", ServerNotFound);
                    }
                    if (file != _currentFile)
                    {
                        _current = Load(file);
                        _currentFile = file;
                    }
                    return _current;
                }
            }
        }

        internal RaSystemData FindSystem(Func<RaSystemData, bool> match, string what)
        {
            return Systems.FirstOrDefault(match)
                   ?? throw new COMException($"The system '{what}' does not exist in the server", ServerNotFound);
        }

        internal void Record(string command)
        {
            lock (Commands)
            {
                Commands.Add(command);
            }
        }

        private static RaServerData Load(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            var data = new RaServerData { Version = Attr(root, "Version") ?? "RaServer stand-in" };
            foreach (XmlElement systemNode in root.SelectNodes("System"))
            {
                var system = new RaSystemData
                {
                    Name = Attr(systemNode, "Name"),
                    Guid = Attr(systemNode, "Guid"),
                    Settings = Attr(systemNode, "Settings") ?? "",
                    ConnectionString = Attr(systemNode, "ConnectionString") ?? "",
                };
                foreach (XmlElement userNode in systemNode.SelectNodes("User"))
                {
                    system.Users.Add(new RaUserData
                    {
                        Number = int.Parse(Attr(userNode, "Number"), CultureInfo.InvariantCulture),
                        Name = Attr(userNode, "Name"),
                        Password = Attr(userNode, "Password") ?? "",
                        PersonalSettings = Attr(userNode, "PersonalSettings") ?? "",
                        SecurityGroups = List(Attr(userNode, "SecurityGroups")),
                        Permissions = List(Attr(userNode, "Permissions")),
                        Menus = List(Attr(userNode, "Menus")).Select(int.Parse).ToList(),
                    });
                }
                foreach (XmlElement procedureNode in systemNode.SelectNodes("Procedure"))
                {
                    system.Procedures[Attr(procedureNode, "Name")] = List(Attr(procedureNode, "Match"));
                    system.ProcedureUnless[Attr(procedureNode, "Name")] = List(Attr(procedureNode, "Unless"));
                    if (Attr(procedureNode, "Table") != null)
                    {
                        system.ProcedureTables[Attr(procedureNode, "Name")] = int.Parse(Attr(procedureNode, "Table"), CultureInfo.InvariantCulture);
                    }
                }
                foreach (XmlElement tableNode in systemNode.SelectNodes("Table"))
                {
                    var table = new RaTableData
                    {
                        Number = int.Parse(Attr(tableNode, "Number"), CultureInfo.InvariantCulture),
                        Name = Attr(tableNode, "Name"),
                    };
                    foreach (string column in List(Attr(tableNode, "Columns")))
                    {
                        string[] nameAndType = column.Split(':');
                        table.Columns.Add(nameAndType[0]);
                        table.Types.Add(nameAndType.Length > 1 ? nameAndType[1] : "string");
                    }
                    foreach (XmlElement rowNode in tableNode.SelectNodes("Row"))
                    {
                        table.Rows.Add(table.Columns.Select((c, i) => ToValue(Attr(rowNode, c), table.Types[i])).ToArray());
                    }
                    system.Tables[table.Number] = table;
                }
                foreach (XmlElement alarmNode in systemNode.SelectNodes("Alarm"))
                {
                    system.Alarms.Add(alarmNode.Attributes.Cast<XmlAttribute>().ToDictionary(a => a.Name, a => a.Value));
                }
                data.Systems.Add(system);
            }
            return data;
        }

        private static string Attr(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }

        private static List<string> List(string text)
        {
            return (text ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        private static object ToValue(string text, string type)
        {
            if (text == null)
            {
                return DBNull.Value;
            }
            switch (type)
            {
                case "int": return int.Parse(text, CultureInfo.InvariantCulture);
                case "double": return double.Parse(text, CultureInfo.InvariantCulture);
                case "bool": return XmlConvert.ToBoolean(text);
                case "datetime": return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.Unspecified);
                case "bytes": return Convert.FromBase64String(text);
                default: return text;
            }
        }
    }

    internal class RaSystemData
    {
        internal string Name;
        internal string Guid;
        internal string Settings;
        internal string ConnectionString;
        internal readonly List<RaUserData> Users = new List<RaUserData>();
        internal readonly Dictionary<int, RaTableData> Tables = new Dictionary<int, RaTableData>();
        internal readonly Dictionary<string, List<string>> Procedures = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, int> ProcedureTables = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, List<string>> ProcedureUnless = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<int, byte[]> OfflineUnitKeys = new Dictionary<int, byte[]>();

        /// <summary>
        /// The active alarms (the data file's Alarm lines: Index, State, Unit, Time, Type, Text), which a connection
        /// that asks for all alarms gets as alarm events.
        /// </summary>
        internal readonly List<Dictionary<string, string>> Alarms = new List<Dictionary<string, string>>();

        internal RaUserData Logon(string userName, string password)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Name, userName, StringComparison.OrdinalIgnoreCase) && u.Password == password)
                   ?? throw new COMException("Invalid user name or password", unchecked((int)0x80070005));
        }

        internal RaTableData Table(int number)
        {
            return Tables.TryGetValue(number, out RaTableData table)
                ? table
                : throw new COMException($"The stand-in's data holds no table {number} of system '{Name}'");
        }

        /// <summary>
        /// SP_&lt;table&gt;_&lt;name&gt; answers the rows of table &lt;table&gt; that match the parameters, in
        /// table order. A parameter "@Column" matches that column (DBNull matches any row); the parameters of a
        /// procedure that the data file lists match its Match columns in order ("A|B": either column, rows
        /// matching A first; "#StartRow" and "#PageSize" pick a page, the first row being 1; "#Any" matches any
        /// row; "Column>Table.Other": the row of that table whose key is Column holds the value in Other); a single
        /// other parameter matches the table's key, the first column. A procedure line may name another Table.
        /// </summary>
        internal List<object[]> ExecuteProcedure(string procedure, List<KeyValuePair<string, object>> parameters, out RaTableData table)
        {
            Match name = Regex.Match(procedure ?? "", @"^SP_(\d+)_");
            if (!name.Success)
            {
                throw new COMException($"Unknown stored procedure '{procedure}'");
            }
            table = Table(ProcedureTables.TryGetValue(procedure, out int tableNumber) ? tableNumber : int.Parse(name.Groups[1].Value, CultureInfo.InvariantCulture));
            RaTableData from = table;
            var conditions = new List<KeyValuePair<string[], object>>();
            int skip = 0, take = int.MaxValue;
            for (int i = 0; i < parameters.Count; i++)
            {
                string column;
                if (Procedures.TryGetValue(procedure, out List<string> match) && i < match.Count)
                {
                    column = match[i];
                }
                else if (parameters[i].Key.StartsWith("@"))
                {
                    column = parameters[i].Key.Substring(1);
                }
                else if (parameters.Count == 1)
                {
                    column = from.Columns[0];
                }
                else
                {
                    throw new COMException($"The stand-in's data file lists no Match columns for '{procedure}'");
                }
                if (column == "#StartRow" || column == "#PageSize")
                {
                    int number = Convert.ToInt32(parameters[i].Value, CultureInfo.InvariantCulture);
                    skip = column == "#StartRow" ? Math.Max(number - 1, 0) : skip;
                    take = column == "#PageSize" ? number : take;
                }
                else if (column != "#Any" && parameters[i].Value != DBNull.Value)
                {
                    conditions.Add(new KeyValuePair<string[], object>(column.Split('|'), parameters[i].Value));
                }
            }
            lock (this)
            {
                return from.Rows
                    .Select(row => new { row, rank = conditions.Select(c => Array.FindIndex(c.Key, col => Equal(from, row, col, c.Value))).ToList() })
                    .Where(r => r.rank.All(x => x >= 0))
                    .Where(r => !LeftOut(procedure, from, r.row))
                    .OrderBy(r => r.rank.Sum())
                    .Select(r => r.row)
                    .Skip(skip)
                    .Take(take)
                    .ToList();
            }
        }

        /// <summary>
        /// A procedure line's "Unless" leaves out the rows for which one of its conditions holds: "Col=NN.Other" (a row
        /// of table NN holds the row's Col in its column Other) or "Col!=value".
        /// </summary>
        private bool LeftOut(string procedure, RaTableData table, object[] row)
        {
            foreach (string condition in ProcedureUnless.TryGetValue(procedure, out List<string> unless) ? unless : new List<string>())
            {
                Match reference = Regex.Match(condition, @"^(\w+)=(\d+)\.(\w+)$");
                string[] differs = condition.Split(new[] { "!=" }, 2, StringSplitOptions.None);
                RaTableData other = reference.Success ? Table(int.Parse(reference.Groups[2].Value, CultureInfo.InvariantCulture)) : null;
                if (reference.Success ? other.Rows.Any(r => other.Equal(r, reference.Groups[3].Value, row[table.Index(reference.Groups[1].Value)]))
                                      : differs.Length == 2 && !table.Equal(row, differs[0], differs[1]))
                {
                    return true;
                }
            }
            return false;
        }

        private bool Equal(RaTableData table, object[] row, string column, object value)
        {
            Match reference = Regex.Match(column, @"^(\w+)>(\d+)\.(\w+)$");
            if (!reference.Success)
            {
                return table.Equal(row, column, value);
            }
            RaTableData referenced = Table(int.Parse(reference.Groups[2].Value, CultureInfo.InvariantCulture));
            object key = row[table.Index(reference.Groups[1].Value)];
            return referenced.Rows.Any(r => Equals(r[0], key) && referenced.Equal(r, reference.Groups[3].Value, value));
        }

        /// <summary>
        /// Runs "SELECT [TOP n] * FROM [Table] [WHERE c = v AND (c = v OR c = v)] [ORDER BY c [DESC]]" on the table
        /// of that name. Of a batch of several SELECTs, the last one answers.
        /// </summary>
        internal List<object[]> ExecuteSql(string sql, out RaTableData table)
        {
            string statement = Regex.Split(sql.Trim(), @"(?=\bSELECT\b)", RegexOptions.IgnoreCase).Last().Trim();
            Match select = Regex.Match(statement,
                @"^SELECT\s+(?:TOP\s+(\d+)\s+)?\*\s+FROM\s+\[?(\w+)\]?(?:\s+WHERE\s+(.+?))?(?:\s+ORDER\s+BY\s+\[?(\w+)\]?(?:\s+(ASC|DESC))?)?$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!select.Success)
            {
                throw new COMException($"The stand-in can't run the SQL '{sql}'");
            }
            table = Tables.Values.FirstOrDefault(t => string.Equals(t.Name, select.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                    ?? throw new COMException($"The stand-in's data holds no table named '{select.Groups[2].Value}'");
            RaTableData from = table;
            var conjunction = select.Groups[3].Success
                ? Regex.Split(select.Groups[3].Value, @"\s+AND\s+", RegexOptions.IgnoreCase)
                    .Select(term => Regex.Split(term.Trim().Trim('(', ')'), @"\s+OR\s+", RegexOptions.IgnoreCase)
                        .Select(c => c.Split('=').Select(s => s.Trim().Trim('\'', '[', ']')).ToArray()).ToList())
                    .ToList()
                : new List<List<string[]>>();
            lock (this)
            {
                IEnumerable<object[]> rows = from.Rows.Where(row => conjunction.All(any => any.Any(c => from.Equal(row, c[0], c[1]))));
                if (select.Groups[4].Success)
                {
                    int column = from.Index(select.Groups[4].Value);
                    rows = string.Equals(select.Groups[5].Value, "DESC", StringComparison.OrdinalIgnoreCase)
                        ? rows.OrderByDescending(r => r[column] as IComparable)
                        : rows.OrderBy(r => r[column] as IComparable);
                }
                if (select.Groups[1].Success)
                {
                    rows = rows.Take(int.Parse(select.Groups[1].Value, CultureInfo.InvariantCulture));
                }
                return rows.ToList();
            }
        }
    }

    internal class RaUserData
    {
        internal int Number;
        internal string Name;
        internal string Password;
        internal string PersonalSettings;
        internal List<string> SecurityGroups;
        internal List<string> Permissions;
        internal List<int> Menus;
    }

    internal class RaTableData
    {
        internal int Number;
        internal string Name;
        internal readonly List<string> Columns = new List<string>();
        internal readonly List<string> Types = new List<string>();
        internal readonly List<object[]> Rows = new List<object[]>();

        internal int Index(string column)
        {
            int index = Columns.FindIndex(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : throw new COMException($"Item '{column}' cannot be found", unchecked((int)0x800A0CC1));
        }

        /// <summary>
        /// Values match as text, a bit as 1 or 0.
        /// </summary>
        internal bool Equal(object[] row, string column, object value)
        {
            return string.Equals(Text(row[Index(column)]), Text(value), StringComparison.OrdinalIgnoreCase);
        }

        private static string Text(object value)
        {
            return value is bool bit ? (bit ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
