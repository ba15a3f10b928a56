/*
 * Prints attendance lists from the command line. Main parses the arguments, reads the XML
 * configuration, logs on to the server to collect the attendees of each area and logs off again.
 * Then, for each list configuration, it filters the attendees, builds a sorted table, splits that
 * table by group value when grouping is on, and hands the result to PrintWorker. Every exit,
 * whether normal, on a usage request or on an unhandled exception, goes through ExitApplication,
 * which ends the process with whatever Environment.ExitCode holds. The static _logger and
 * Environment.ExitCode are the shared state all these steps read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DaldaLia.M5.AttendanceListsPrinter.Configuration;
using DaldaLia.M5.AttendanceListsPrinter.DataAccess;
using DaldaLia.M5.AttendanceListsPrinter.Model;
using DaldaLia.M5.Log4NetLogging;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.AttendanceListsPrinter
{
    public class Program
    {
        /// <summary>
        /// Assigned once, early in Main, and then used by every static method here, including the
        /// exception handler and the exit path.
        /// </summary>
        private static ILogger _logger;

        /// <summary>
        /// Every path ends in Environment.Exit through ExitApplication. A usage request exits
        /// before any configuration is read.
        /// </summary>
        private static void Main(string[] args)
        {
            // Registered first so that failures in configuration parsing, server access or
            // printing are routed through UnhandledExceptionHandler, which picks an exit code and
            // ends the process.
            RegisterForUnhandledExceptions();
            _logger = CreateLogger();

            // Comes after CreateLogger because the header also writes a start entry through
            // _logger.
            WriteConsoleHeader();

            // When DisplayUsage is set, WriteUsageMessageAndExit calls Environment.Exit and never
            // returns, so nothing below runs.
            CommandLineArguments commandLineArguments = CommandLineArguments.Parse(args);

            if (commandLineArguments.DisplayUsage)
            {
                WriteUsageMessageAndExit();
            }

            // The current directory is set to the folder of the executable, so relative paths
            // resolve from there rather than from where the tool was started.
            SetCurrentDirectoryToInstallationDir();
            
            // Runs after the directory change, so a relative configuration file name is looked up
            // in the executable's folder.
            GenerateAndPrintReport(XmlConfiguration.Parse(commandLineArguments.ConfigurationFile));

            // The process ends with the current Environment.ExitCode, unchanged by this method.
            ExitApplication();
        }

        private static void SetCurrentDirectoryToInstallationDir()
        {
            // Uses the executing assembly's file location, so it follows wherever the tool was
            // installed.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        }

        private static void RegisterForUnhandledExceptions()
        {
            // ReSharper disable AssignNullToNotNullAttribute
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            // ReSharper restore AssignNullToNotNullAttribute
        }

        private static ILogger CreateLogger()
        {
            return new Log4NetLogger();
        }

        private static void WriteConsoleHeader()
        {
            Console.WriteLine(string.Format("R-Card M5 Attendance List Printer [Version {0}]", GetModuleVersion()));
            Console.WriteLine("Copyright (c) 2012 Example Vendor Ltd");
            Console.WriteLine();
            Console.WriteLine("Prints lists of persons within one or more attendance areas based on the specified configuration file.");
            _logger.Info($"{GetModuleName()} started");
        }

        /// <summary>
        /// Called by the runtime for an exception nothing caught. It logs the exception object and
        /// then hands only the message text to the shared error-and-exit path.
        /// </summary>
        public static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // Something unexpected happened, default the exit code to unknown error
            if (Environment.ExitCode == (int)ExitCode.Success)
            {
                // The exit code is only replaced when no code has been set yet, so an earlier
                // specific code is kept.
                Environment.ExitCode = (int)ExitCode.Unknown;
            }
            // The exception object is cast directly to Exception for logging and for its message.
            var exception = (Exception) e.ExceptionObject;
            _logger.Error(exception);
            WriteErrorMessageAndExitApplication(exception.Message);
        }

        /// <summary>
        /// Writes the message to standard error and to the log. Whether usage text follows depends
        /// only on the exit code set before this call.
        /// </summary>
        private static void WriteErrorMessageAndExitApplication(string errorMessage)
        {
            Console.WriteLine();
            Console.Error.WriteLine($"ERROR: {errorMessage}");
            Console.WriteLine();
            _logger.Error(errorMessage);

            // Special case
            if (Environment.ExitCode == (int)ExitCode.InvalidUsage)
            {
                // Shown only when an earlier step has set the exit code to InvalidUsage, so a bad
                // command line ends with usage help as well as the error.
                WriteUsageMessageAndExit();
            }
            else
            {
                ExitApplication();
            }
        }

        private static void WriteUsageMessageAndExit()
        {
            WriteUsageMessage();
            ExitApplication();
        }

        private static void WriteUsageMessage()
        {
            Console.WriteLine();
            Console.WriteLine($"USAGE: {GetModuleName()} [/h] [path]filename");
            Console.WriteLine();
            Console.WriteLine("  filename      The name of the configuration file");
            Console.WriteLine("  /h            Displays the usage of the module");
        }

        /// <summary>
        /// Never returns. The printed, logged and returned exit code are all read from
        /// Environment.ExitCode at this moment.
        /// </summary>
        private static void ExitApplication()
        {
            string exitMessage = $"Exit code [{Environment.ExitCode}]";
            Console.WriteLine();
            Console.WriteLine(exitMessage);
            _logger.Info(exitMessage);
            Environment.Exit(Environment.ExitCode);
        }

        private static string GetModuleName()
        {
            // The file name without its extension; an assembly at C:\Tools\Printer.exe gives
            // "Printer".
            return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
        }

        private static string GetModuleVersion()
        {
            // The version shows three parts: major, minor and build.
            return Assembly.GetEntryAssembly().GetName().Version.ToString(3);
        }

        internal static void GenerateAndPrintReport(XmlConfiguration xmlConfiguration)
        {
            // The server session is closed once every area has been fetched, before any filtering
            // or printing.
            var raServerDataAccess = new RaServerDataAccess(_logger);
            // Logon must come first because fetching the areas and their attendees uses the open
            // server session.
            raServerDataAccess.Logon(xmlConfiguration.Server);
            List<AttendanceAreaModel> attendanceAreas = raServerDataAccess.GetAllAttendanceAreasWithAttendees(xmlConfiguration);
            raServerDataAccess.Logoff();

            // From here on, all work is done on the in-memory attendee models.
            List<AttendeeModel> attendees = JoinAllAreas(attendanceAreas);

            // Every list configuration is filtered and printed separately from the same joined set
            // of attendees.
            foreach (ListConfiguration listConfiguration in xmlConfiguration.ListConfigurations)
            {
                _logger.Debug("Processing list configuration");
                // Each list starts again from the full joined set, so one list's filters never
                // affect another list.
                List<AttendeeModel> filteredAttendees = FilterAttendees(attendees, listConfiguration);
                List<Table> tables = CreateTablesFromConfiguration(filteredAttendees, listConfiguration);
                SendToPrinter(tables, listConfiguration);
            }
        }

        /// <summary>
        /// Filters are combined with OR. For example, with one filter allowing Department "Sales"
        /// and another allowing Company "X", an attendee in Sales at company Y is kept.
        /// </summary>
        private static List<AttendeeModel> FilterAttendees(List<AttendeeModel> allAttendees, ListConfiguration listConfiguration)
        {
            // A person stays on the list if any filter's field value is one of that filter's
            // allowed values. The filters are ORed together, and an empty filter list keeps
            // everyone.
            Predicate<AttendeeModel> filterPredicate = attendee =>
                                                       {
                                                           if (listConfiguration.Table.Filters.Count == 0)
                                                           {
                                                               return true;
                                                           }

                                                           foreach (FilterConfiguration filterConfiguration in listConfiguration.Table.Filters)
                                                           {
                                                               // The filter compares the attendee's value as a
                                                               // string, the same one used for table cells.
                                                               string filterValue = attendee.GetValueFromField(filterConfiguration.FilterField);
                                                               if (filterConfiguration.AllowedValues.Contains(filterValue))
                                                               {
                                                                   return true;
                                                               }
                                                           }
                                                           _logger.Debug($"  - Removing attende '{attendee.GetValueFromField(FieldKey.FirstName)} {attendee.GetValueFromField(FieldKey.LastName)}' from the list of all users");
                                                           return false;
                                                       };
            _logger.Debug("Applying filter to users...");
            // FindAll keeps the joined order; rows are sorted later, in ToTable.
            List<AttendeeModel> filteredAttendees = allAttendees.FindAll(filterPredicate);
            _logger.Debug($"{filteredAttendees.Count} users left after filtering");
            return filteredAttendees;
        }

        /// <summary>
        /// Areas are concatenated in the order the data access returned them.
        /// </summary>
        private static List<AttendeeModel> JoinAllAreas(IEnumerable<AttendanceAreaModel> attendanceAreas)
        {
            _logger.Debug("Joining all attendees from all areas:");
            var attendees = new List<AttendeeModel>();
            foreach (AttendanceAreaModel area in attendanceAreas)
            {
                // A person found in more than one area is added once for each area.
                attendees.AddRange(area.Attendees);
                _logger.Debug($" + Added {area.Attendees.Count} attendees to area {area.Name}");
            }
            _logger.Debug($"{attendees.Count} attendees in total");
            return attendees;
        }

        private static List<Table> CreateTablesFromConfiguration(List<AttendeeModel> attendees, ListConfiguration list)
        {
            var tables = new List<Table>();

            // Get one complete table with all users
            Table completeTable = ToTable(attendees, list);

            // Split the table according to grouping
            tables.AddRange(SplitTableAccordingToGrouping(completeTable, list));

            return tables;
        }

        /// <summary>
        /// Builds one row per attendee, with cells in the order of the configured columns, so the
        /// cells line up with the headers from CreateColumnHeaders.
        /// </summary>
        private static Table ToTable(List<AttendeeModel> attendees, ListConfiguration list)
        {
            var table = new Table(CreateColumnHeaders(list));
            foreach (AttendeeModel attendee in attendees)
            {
                var tableRow = new TableRow();
                foreach (ColumnConfiguration columnConfiguration in list.Table.Columns)
                {
                    string value = attendee.GetValueFromField(columnConfiguration.Field);
                    tableRow.Columns.Add(value);
                }
                // The group value is stored on every row even when grouping is off; only
                // SplitTableAccordingToGrouping reads it.
                tableRow.GroupValue = attendee.GetValueFromField(list.Table.GroupOnField);
                table.TableRows.Add(tableRow);
            }

            // Sorting happens before grouping, so each group table keeps the sort order.
            table.TableRows.Sort(new TableRowComparer(list));

            return table;
        }

        private static List<string> CreateColumnHeaders(ListConfiguration list)
        {
            var columnHeaders = new List<string>();
            foreach (ColumnConfiguration columnConfiguration in list.Table.Columns)
            {
                columnHeaders.Add(columnConfiguration.Header);
            }
            return columnHeaders;
        }

        /// <summary>
        /// With grouping off, the sorted complete table is returned as the only table. With
        /// grouping on, rows go into one table per distinct group value.
        /// </summary>
        private static IEnumerable<Table> SplitTableAccordingToGrouping(Table table, ListConfiguration list)
        {
            if (!list.Table.GroupingIsEnabled)
            {
                return new List<Table> {table};
            }

            _logger.Debug("Splitting complete table with all users according to grouping settings");

            // Tables are gathered in a Dictionary and returned from Values. Their order is not
            // guaranteed to be sorted by group value.
            var tables = new Dictionary<string, Table>();

            foreach (TableRow tableRow in table.TableRows)
            {
                string groupValue = tableRow.GroupValue;
                if (!tables.ContainsKey(groupValue))
                {
                    // Group tables built from rows reuse the complete table's ColumnHeaders list,
                    // while the empty tables added below get a freshly built header list with the
                    // same texts.
                    var newTable = new Table(table.ColumnHeaders) {GroupValue = groupValue, IsGrouped = true};
                    tables.Add(groupValue, newTable);
                }
                _logger.Debug(
                    $"  Added table row '{string.Join(" ", tableRow.Columns.ToArray())}' to table with group value '{groupValue}'");
                tables[groupValue].TableRows.Add(tableRow);
            }

            // Add empty tables for each filter
            foreach (FilterConfiguration filter in list.Table.Filters)
            {
                // Only a filter on the grouping field can add empty tables, because only its
                // allowed values are also group values.
                if (filter.FilterField != list.Table.GroupOnField)
                {
                    continue;
                }

                // Add a new table for each value that does not exist as a table
                foreach (string allowedFilterValue in filter.AllowedValues)
                {
                    // For example, with rows grouped as Sales, Sales and a filter on the group
                    // field allowing Sales and HR, the result is a Sales table with two rows and
                    // an empty HR table.
                    if (tables.ContainsKey(allowedFilterValue))
                    {
                        continue;
                    }

                    var newTable = new Table(CreateColumnHeaders(list))
                                   {
                                       GroupValue = allowedFilterValue,
                                       IsGrouped = true
                                   };
                    // The empty table is still returned and sent to the printer, so every allowed
                    // value of that filter gets its own list even when nobody matches.
                    tables.Add(allowedFilterValue, newTable);
                }
            }

            // The caller receives a new list built from the dictionary's values.
            return new List<Table>(tables.Values);
        }

        private static void SendToPrinter(List<Table> tables, ListConfiguration listConfiguration)
        {
            // A new PrintWorker is created for each list configuration, and it receives the shared
            // logger.
            var printer = new PrintWorker();
            printer.PrintAttendanceList(_logger, listConfiguration, tables);
        }
    }
}
