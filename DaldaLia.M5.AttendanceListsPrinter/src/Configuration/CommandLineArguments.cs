/*
 * Turns the argument array into either a usage request or a configuration file name: no argument
 * picks the default file, a single "/h" asks for usage, and any other single argument is taken as
 * the file path.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class CommandLineArguments
    {
        const string AttendanceListXml = "AttendanceList.xml";

        CommandLineArguments()
        {
        }

        public bool DisplayUsage { get; private set; }
        public string ConfigurationFile { get; private set; }

        public static CommandLineArguments Parse(string[] arguments)
        {
            var commandLineArguments = new CommandLineArguments();
            if (arguments.Length == 0)
            {
                commandLineArguments.DisplayUsage = false;
                commandLineArguments.ConfigurationFile = AttendanceListXml;
            }
            else if (arguments.Length == 1)
            {
                if (IsDisplayUsageArgument(arguments[0]))
                {
                    // ConfigurationFile stays null on this path, so callers must check
                    // DisplayUsage before using it.
                    commandLineArguments.DisplayUsage = true;
                }
                else
                {
                    commandLineArguments.ConfigurationFile = arguments[0];
                }
            }
            else
            {
                // The exit code is set before the throw, so a caller that catches the exception
                // and returns normally still leaves InvalidUsage as the process exit code.
                Environment.ExitCode = (int)ExitCode.InvalidUsage;
                throw new Exception("Wrong number of command line arguments");
            }

            return commandLineArguments;
        }

        private static bool IsDisplayUsageArgument(string argument)
        {
            return argument.Equals("/h", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
