using System.Diagnostics;
using System.Security.Principal;

namespace DaldaLia.M5.RcardService.Service
{
    public static class NetshWrapper
    {

        public static void RegisterServiceAddress(int portNumber)
        {
            // S-1-1-0 is the well-known Everyone SID. Translating it gives the account name in the
            // local language, and netsh needs that name rather than the SID.
            var everyone = new SecurityIdentifier("S-1-1-0").Translate(typeof(NTAccount));
            var everyoneString = everyone.ToString();
            var startInfo = new ProcessStartInfo("netsh", $"http add urlacl url=http://+:{portNumber}/ user=\\\\{everyoneString}")
            {
                Verb = "runas",
                RedirectStandardOutput = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = true
            };
            // The runas verb needs shell execution to request elevated rights. The result is
            // awaited and a failing exit code is reported through tracing.
            using (var process = Process.Start(startInfo))
            {
                if (process == null)
                    return;
                process.WaitForExit();
                if (process.ExitCode != 0)
                    Trace.TraceError($"netsh http add urlacl exited with code {process.ExitCode}.");
            }
        }
    }
}
