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
                UseShellExecute = false
            };
            // With UseShellExecute set to false, the runas verb is ignored. The process starts
            // with the caller's rights, and its result is not awaited or checked.
            Process.Start(startInfo);
        }
    }
}
