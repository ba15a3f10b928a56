/*
 * Runs the printer executable under mono as a child process, with RASERVER_DATA naming the example
 * server data, and checks both the exit code it prints and the process exit status. The printing
 * test feeds in the example list, polls ~/PDF for a file written after the run began, and reads it
 * back through pdftotext to match the rows of each area. The fault tests either edit a temporary
 * copy of the example list or name a list that does not exist, and each expects its own exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace AttendanceListsPrinter.Tests
{
    /// <summary>
    /// Runs the printer as its README starts it: mono, the stand-in's data file named by RASERVER_DATA, a list file.
    /// Printing goes to the CUPS queue "PDF", whose files cups-pdf writes to ~/PDF.
    /// </summary>
    public class AttendanceListsPrinterTests
    {
        /// <summary>
        /// CodeBase is a file URI and LocalPath turns it into a path, so the executable and the
        /// example folder are looked for beside the test assembly.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(AttendanceListsPrinterTests).Assembly.CodeBase).LocalPath);
        private static readonly string ExampleList = Path.Combine(Folder, "example", "AttendanceList.xml");

        /// <summary>
        /// The program prints its exit code; the process's exit status on Linux is that code's low byte.
        /// </summary>
        private static string Run(string argument, int exitCode)
        {
            // The argument is appended as given, so callers must quote any path themselves.
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(Folder, "DaldaLia.M5.AttendanceListsPrinter.exe")}\" {argument}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["RASERVER_DATA"] = Path.Combine(Folder, "example", "RaServerData.xml");
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                // For 0x20001601 the status must be 0x01, while the output must show "Exit code
                // [536876545]", which is the full code in decimal.
                Assert.True(process.ExitCode == (exitCode & 0xFF) && output.Contains($"Exit code [{exitCode}]"), output);
                return output;
            }
        }

        private static string ListWith(string from, string to)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Replace changes every occurrence, and a text without the searched value is copied
            // unchanged under a fresh GUID name.
            File.WriteAllText(file, File.ReadAllText(ExampleList).Replace(from, to));
            return file;
        }

        [Fact]
        public void PrintsTheAttendeesOfTheListedAreas()
        {
            string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // The start time is set one second early so that a PDF stamped within the same second
            // as the start still passes the >= check below.
            DateTime started = DateTime.Now.AddSeconds(-1);

            string output = Run($"\"{ExampleList}\"", 0);

            string pdf = null;
            // This makes up to 60 polls 500 ms apart, about 30 seconds in all, and takes the first
            // PDF written since started.
            for (int i = 0; i < 60 && pdf == null; i++)
            {
                Thread.Sleep(500);
                pdf = Directory.Exists(pdfFolder)
                    ? Directory.GetFiles(pdfFolder, "*.pdf").FirstOrDefault(f => File.GetLastWriteTime(f) >= started)
                    : null;
            }
            Assert.True(pdf != null, "No printed page in " + pdfFolder + ": " + output);
            // With -layout, each table row stays on one line, so the \s+ patterns below can match
            // across the columns; "-" sends the text to standard output.
            var text = Process.Start(new ProcessStartInfo("pdftotext", $"-layout \"{pdf}\" -") { UseShellExecute = false, RedirectStandardOutput = true })
                .StandardOutput.ReadToEnd();
            // Office holds Anna and Bertil, Warehouse the visitor Carla; David (Garage) and Eva (no area) are not listed.
            Assert.Contains("Area Office", text);
            Assert.Matches(@"Andersson\s+Anna\s+Sales\s+1001\s+Main entrance", text);
            Assert.Matches(@"Berg\s+Bertil\s+Logistics\s+1002", text);
            Assert.Matches(@"Carlsson\s+Carla\s+Acme Consulting\s+1003\s+Goods entrance", text);
            Assert.DoesNotContain("Dahl", text);
            Assert.DoesNotContain("Ek ", text);
            Assert.Contains("Page 2 of 2", text);
        }

        [Fact]
        public void ShowsTheUsage()
        {
            string output = Run("/h", 0);
            Assert.Contains("USAGE: DaldaLia.M5.AttendanceListsPrinter [/h] [path]filename", output);
        }

        [Fact]
        public void RejectsTwoArguments()
        {
            string output = Run("a.xml b.xml", 0x20001601);
            Assert.Contains("Wrong number of command line arguments", output);
        }

        [Theory]
        [InlineData("<Server ", "<Serwer ", 0x20001602)]
        [InlineData("example", "missing", 0x20001606)]
        [InlineData("SystemName=\"Demo\"", "SystemName=\"Other\"", 0x20001603)]
        [InlineData("Password=\"secret\"", "Password=\"wrong\"", 0x20001604)]
        public void GivesTheExitCodeOfTheFault(string from, string to, int exitCode)
        {
            // The "example" row renames the folder in the list's path, so that file does not
            // exist; the other rows edit a temporary copy of the list.
            string list = from == "example" ? ExampleList.Replace(from, to) : ListWith(from, to);

            Run($"\"{list}\"", exitCode);
        }
    }
}
