// Stands in for RaServer's COM client utilities (RACLILib.RaCliUtils): client settings, connection tests and the
// system names of the stand-in's data file (RaServerData). No transport or encryption of the real client is rebuilt:
// the stand-in server is reached in-process, by any name that resolves to this machine.
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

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
        /// A client's defaults: a transport not yet chosen (0 none, 1 unknown) becomes RPC (5); RPC port 5320 for a
        /// server on this machine, else 5321; DCOM levels packet integrity (5) and impersonate (3); no certificate.
        /// </summary>
        public int InitServerDefaultValues(ref string serverLocation, ref int transport, out int authLevel, out int impLevel, out int port, out string certificate)
        {
            if (transport == 0 || transport == 1)
                transport = 5;
            authLevel = 5;
            impLevel = 3;
            port = IsThisMachine(serverLocation) ? 5320 : 5321;
            certificate = "";
            return 0;
        }

        public void AuthErrorToStr(int error, out string text)
        {
            text = $"RaServer stand-in error {error}";
        }

        /// <summary>
        /// The stand-in client needs no distributed-transaction service: no dependency flag is raised.
        /// </summary>
        public void CheckClientDependencies(ref int status)
        {
            status = 0;
        }

        /// <summary>
        /// The RaServer stand-in runs on this machine: a server name that does not resolve fails at name resolution
        /// (state 7), one that resolves to another machine at the server call (state 2). Else the data file's version.
        /// </summary>
        public void GetServerVersion(string server, ref int resultState, ref string version)
        {
            resultState = Reach(server);
            if (resultState == 0)
                version = RaServerData.Current.Version;
        }

        /// <summary>
        /// 0 (OK) for any version the server answered, 1 when it answered none.
        /// </summary>
        public int CheckServerVersion(string version)
        {
            return string.IsNullOrEmpty(version) ? 1 : 0;
        }

        public void ServerCallTest(string server, ref int resultState)
        {
            resultState = Reach(server);
        }

        public void GetSystemNames(string server, ref string systemNames)
        {
            systemNames = string.Join(",", RaServerData.Current.Systems.Select(s => s.Name));
        }

        private static int Reach(string server)
        {
            try
            {
                Dns.GetHostAddresses(server);
            }
            catch (Exception)
            {
                return 7;
            }
            return IsThisMachine(server) ? 0 : 2;
        }

        private static bool IsThisMachine(string server)
        {
            try
            {
                var local = NetworkInterface.GetAllNetworkInterfaces()
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(a => a.Address)).ToList();
                return Dns.GetHostAddresses(server).Any(a => IPAddress.IsLoopback(a) || local.Contains(a));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class RaClientDependencies
    {
        public const int RADEP_MSDTCPERMIT = 1;
        public const int RADEP_MSDTCFIXED = 2;
    }
}
