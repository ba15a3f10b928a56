/*
 * Runs the admin-bin console as a separate mono process and checks its exit code, its standard
 * output and the order of service operations it calls on a TestService. Serve installs a handler
 * that appends each operation name to _operations and each AdminBinRequest to _batches. The tests
 * compare those lists with what a batch run, a failed search and a help request should produce.
 * xUnit makes a new instance of the class for each test, so both lists start empty in every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DaldaLia.M5.RcardService.MessageBase;
using DaldaLia.M5.RcardService.Messages;
using Xunit;

namespace Proxy.Tests
{
    /// <summary>
    /// The admin-bin console run under mono, as a script runs it: its output and exit code, against the test service.
    /// </summary>
    public class AdminBinConsoleTests
    {
        /// <summary>
        /// The StartRow and Args of each AdminBinRequest the service received, in call order,
        /// copied as they were at the time of the call.
        /// </summary>
        private readonly List<AdminBinRequest> _batches = new List<AdminBinRequest>();
        /// <summary>
        /// Operation names in the order the service received them.
        /// </summary>
        private readonly List<string> _operations = new List<string>();

        /// <summary>
        /// Each argument is wrapped in double quotes, so an argument with a semicolon or a space
        /// reaches the console as one argument.
        /// </summary>
        private static (int exitCode, string output) Run(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "DaldaLia.M5.AdminBinConsole.exe " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                // Standard output is read to its end before the wait, so a child that fills the
                // pipe is not left blocked while this process waits for it to exit.
                var output = process.StandardOutput.ReadToEnd();
                // The run fails if the console has not exited within 60 seconds.
                Assert.True(process.WaitForExit(60000));
                return (process.ExitCode, output);
            }
        }

        /// <summary>
        /// The service's side of a run: the search finds rows on the first page only; the actions hit 2 rows on the
        /// second page and then have none left.
        /// </summary>
        private TestService Serve(bool searchFails = false)
        {
            return new TestService((operation, request) =>
            {
                _operations.Add(operation);
                var batch = request as AdminBinRequest;
                // Only batch requests are recorded here; the token, logon and logoff requests
                // appear only in _operations.
                if (batch != null)
                    _batches.Add(new AdminBinRequest { StartRow = batch.StartRow, Args = batch.Args });
                switch (operation)
                {
                    case "GetToken": return new TokenResponse { AccessToken = "t" };
                    case "Logon": return new LogonResponse();
                    // The count includes the entry just added, so only the first search gets 5
                    // rows and every later search gets 0.
                    case "BatchSearchAndUpdateAdminBin":
                        return searchFails
                            ? new AdminBinResponse { MessageResponse = MessageResponseType.Error, Message = "no access" }
                            : new AdminBinResponse { BatchResult = _operations.Count(o => o == operation) == 1 ? 5 : 0 };
                    case "BatchProcessExtraArgs":
                        // An action at start row 1 reports 2 processed rows; any other start row
                        // reports none processed and 2 hits.
                        return batch.StartRow == 1 ? new AdminBinResponse { BatchResult = 2 } : new AdminBinResponse { BatchResult = 0, BatchHitsResult = 2 };
                    case "GetAdminBinCriterias": return new AdminBinResponse { HelpString = "-b  blocked cards" };
                    case "Logoff": return new DefaultResponse();
                    default: return new AdminBinResponse();
                }
            });
        }

        [Fact]
        public void WithoutArgumentsItPrintsItsUsageAndSucceeds()
        {
            var (exitCode, output) = Run();
            Assert.Equal(0, exitCode);
            Assert.StartsWith("INPUT: <address> <system name> <username> <password> help or", output);
        }

        [Fact]
        public void AnAddressWhereNoServiceListensFailsWithCodeOne()
        {
            // Port 1 on the loopback has no listener; the text after the semicolon is reported as
            // the server identity.
            var (exitCode, output) = Run("net.tcp://127.0.0.1:1/RcardServices/RcardService;thumb", "System", "admin", "pw", "-b");
            Assert.Equal(1, exitCode);
            Assert.Contains("Could not connect with address: net.tcp://127.0.0.1:1/RcardServices/RcardService (Server identity: thumb)", output);
        }

        [Fact]
        public void ABatchRunSearchesActsPageByPageCleansAndLogsOff()
        {
            using (var service = Serve())
            {
                var (exitCode, output) = Run(service.Address, "System", "admin", "pw", "-b", "-remallcards");

                Assert.Equal(0, exitCode);
                Assert.Contains("Batch [search] processed 5 rows...", output);
                Assert.Contains("Batch [action] processed 2 rows...", output);
                // The expected sequence is two searches (5 rows, then 0), two action pages, then
                // cleanup and logoff.
                Assert.Equal(new[] { "GetToken", "Logon", "BatchSearchAndUpdateAdminBin", "BatchSearchAndUpdateAdminBin", "BatchProcessExtraArgs", "BatchProcessExtraArgs", "CleanAdminBin", "Logoff" }, _operations);
                // Both searches start at row 1, and the actions start at 1 and then at 201, so the
                // second action page begins 200 rows after the first.
                Assert.Equal(new[] { 1, 1, 1, 201 }, _batches.Take(4).Select(b => b.StartRow));
                // The first request carries the console's full argument list, including the
                // address.
                Assert.Equal(new[] { service.Address, "System", "admin", "pw", "-b", "-remallcards" }, _batches[0].Args);
            }
        }

        [Fact]
        public void AFailedSearchLogsOffAndFailsWithCodeOne()
        {
            using (var service = Serve(searchFails: true))
            {
                var (exitCode, output) = Run(service.Address, "System", "admin", "pw", "-b");

                Assert.Equal(1, exitCode);
                Assert.Contains("Could not search and update db!\nno access", output);
                // After the failed search no action or cleanup runs, but the session is still
                // logged off.
                Assert.Equal(new[] { "GetToken", "Logon", "BatchSearchAndUpdateAdminBin", "Logoff" }, _operations);
            }
        }

        [Fact]
        public void HelpShowsTheCriteriaAndLeavesTheBinAlone()
        {
            using (var service = Serve())
            {
                var (exitCode, output) = Run(service.Address, "System", "admin", "pw", "help");

                Assert.Equal(0, exitCode);
                Assert.Contains("-b  blocked cards", output);
                // help fetches the criteria text and prints it without any search, action or
                // cleanup call.
                Assert.Equal(new[] { "GetToken", "Logon", "GetAdminBinCriterias", "Logoff" }, _operations);
            }
        }
    }
}
