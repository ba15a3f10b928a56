// Stands in for the native security helper CRaSecurityHlp (RaUtilsEx): the machine's and RaServer application's DCOM
// permissions. Windows' DCOM access lists are not touched: the stand-in keeps the application's permitted accounts
// in memory, changed by the commands as given (set / remove), and records every command in Commands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaUtilsEx
{
    public class CRaSecurityHlp
    {
        private const char Sep = '\u00a4';

        /// <summary>Well-known groups as "type;name": the type is the security tool's image index.</summary>
        private static readonly string[] WellKnownGroups =
        {
            "3;Everyone", "4;INTERACTIVE", "5;NETWORK", "7;SYSTEM", "1;Administrators", "1;Users", "1;Authenticated Users",
        };

        /// <summary>Every command given to SetDcomPermission, in order.</summary>
        public static readonly List<string> Commands = new List<string>();

        /// <summary>The application's permitted accounts and their rights ("A" access, "LA" also remote launch).</summary>
        private static readonly Dictionary<string, string> Permitted = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string GetAnonymousName()
        {
            return "ANONYMOUS LOGON";
        }

        public bool DcomLimitsSupported()
        {
            return true;
        }

        public string GetWellKnownGroups()
        {
            return string.Join(Sep.ToString(), WellKnownGroups);
        }

        /// <summary>
        /// "-ma|-ml¤set¤account¤permit¤level:..." (machine) or "-aa|-al¤{AppID}¤set|remove¤account[¤permit¤level:...]"
        /// (application). Returns 0 when done, 1 for a command it does not know.
        /// </summary>
        public int SetDcomPermission(string command)
        {
            Commands.Add(command);
            string[] parts = command.Split(Sep);
            if (parts.Length >= 4 && (parts[0] == "-aa" || parts[0] == "-al"))
            {
                string account = parts[3];
                if (parts[2] == "remove")
                    Permitted.Remove(account);
                else if (parts[2] == "set")
                {
                    string right;
                    Permitted.TryGetValue(account, out right);
                    Permitted[account] = right == "LA" || command.Contains("level:rl") ? "LA" : "A";
                }
                else
                    return 1;
                return 0;
            }
            return parts.Length >= 4 && (parts[0] == "-ma" || parts[0] == "-ml") ? 0 : 1;
        }

        /// <summary>The application's permitted accounts as "domain\name\right\type", separated by "¤".</summary>
        public string ListM5PermittedAccount()
        {
            return string.Join(Sep.ToString(), Permitted.Select(p =>
            {
                int slash = p.Key.IndexOf('\\');
                string domain = slash < 0 ? Environment.MachineName : p.Key.Substring(0, slash);
                string name = p.Key.Substring(slash + 1);
                string type = WellKnownGroups.Any(g => g.EndsWith(";" + name, StringComparison.OrdinalIgnoreCase)) ? "wkgroup" : "user";
                return domain + "\\" + name + "\\" + p.Value + "\\" + type;
            }));
        }
    }
}
