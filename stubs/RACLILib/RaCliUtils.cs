// Stands in for RaServer's COM client utilities (RACLILib.RaCliUtils): client settings, connection tests and the
// system names of the stand-in's data file (RaServerData). No transport or encryption of the real client is rebuilt.
using System.Linq;

namespace RACLILib
{
    public class RaCliUtils
    {
        public int RaLang { get; set; }

        /// <summary>
        /// The stand-in keeps secrets in the clear: the data's parts, split at the separator, joined with commas.
        /// </summary>
        public string DecryptString(string key, string data, string separator)
        {
            return string.Join(",", data.Split(new[] { separator }, System.StringSplitOptions.None));
        }

        /// <summary>
        /// The stand-in's server is reached as given, with no authentication: every value 0, status 0.
        /// </summary>
        public int InitServerDefaultValues(ref string serverLocation, ref int transport, out int authLevel, out int impLevel, out int port, out string certificate)
        {
            authLevel = impLevel = port = 0;
            certificate = "";
            return 0;
        }

        public void AuthErrorToStr(int error, out string text)
        {
            text = $"RaServer stand-in error {error}";
        }

        public void CheckClientDependencies(ref int status)
        {
            status = 0;
        }

        public void GetServerVersion(string server, ref int resultState, ref string resolvedAddress)
        {
            resolvedAddress = server;
            resultState = 0;
        }

        public int CheckServerVersion(string server)
        {
            return 0;
        }

        public void ServerCallTest(string server, ref int resultState)
        {
            resultState = 0;
        }

        public void GetSystemNames(string server, ref string systemNames)
        {
            systemNames = string.Join(",", RaServerData.Current.Systems.Select(s => s.Name));
        }
    }

    public static class RaClientDependencies
    {
        public const int RADEP_MSDTCPERMIT = 1;
        public const int RADEP_MSDTCFIXED = 2;
    }
}
