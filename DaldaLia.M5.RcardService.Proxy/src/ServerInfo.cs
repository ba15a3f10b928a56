/*
 * Parses the server's '¤'-separated key=value text once per Set into a dictionary, and each
 * permission property reads one flag from it.
 */
using System;
using System.Collections.Generic;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// What the logged-on operator may do, as the server reported it at logon:
    /// "&lt;version&gt;¤CanSeeEvents=True¤CanSeeAlarms=False¤...". A flag the server does not send reads false.
    /// </summary>
    public static class ServerInfo
    {
        private static Dictionary<string, string> _values = new Dictionary<string, string>();

        public static string RaServerLocation { get; private set; }
        public static string SystemName { get; private set; }
        public static string UserName { get; private set; }

        public static bool HasRcontrolLicense => GetFlag("HasRcontrolLicense");
        public static bool CanUseRControl => GetFlag("CanUseRControl");
        public static bool CanSeeEvents => GetFlag("CanSeeEvents");
        public static bool CanSeeAlarms => GetFlag("CanSeeAlarms");
        public static bool CanSeeSystem => GetFlag("CanSeeSystem");

        internal static void Set(string serverInfo, string raServerLocation, string systemName, string userName)
        {
            var values = new Dictionary<string, string>();
            // A null text is treated as empty, which gives one empty part and no flags.
            foreach (var part in (serverInfo ?? "").Split('¤'))
            {
                var separator = part.IndexOf('=');
                // Parts without '=' are skipped, as are parts that begin with it.
                // "CanSeeEvents=True" stores key "CanSeeEvents" with value "True", and a later
                // duplicate key wins.
                if (separator > 0)
                    values[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim();
            }
            // The whole dictionary is replaced, so no flag from an earlier Set survives.
            _values = values;
            RaServerLocation = raServerLocation;
            SystemName = systemName;
            UserName = userName;
        }

        private static bool GetFlag(string key)
        {
            bool flag;
            // bool.TryParse ignores case, but a value such as "1" or "yes" reads false.
            return _values.ContainsKey(key) && bool.TryParse(_values[key], out flag) && flag;
        }
    }
}
