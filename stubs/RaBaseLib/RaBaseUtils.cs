// Stands in for the RaBase COM class RaBaseUtils (RaBaseLib): program texts by id, the language number, separated
// strings and the paths of RaClientSys.ini. The texts are the English captions the security tools' designers and
// comments give; any other id shows as "#<id>" followed by its parameters. No help file is in the tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RaBaseLib
{
    public class RaBaseUtils : IRaBaseUtils
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            // RaClientSecurity
            { 12, "Systems" }, { 17, "Advanced" }, { 22, "File" }, { 29, "Save" }, { 3600, "About Client Security" },
            { 58605, "Help" }, { 63490, "R-CARD M5 Client Security" }, { 63491, "Server connection" },
            { 63492, "Client:" }, { 63493, "Server:" }, { 63494, "Properties" }, { 63495, "Workgroup" },
            { 63496, "Domain" }, { 63497, "Manual dcomcnfg" }, { 63499, "Result:" }, { 63500, "Clear results" },
            { 63501, "Remove" }, { 63502, "Test connection" }, { 63503, "Tools" }, { 63504, "Computer Management" },
            { 63505, "Component Services (DCOMCNFG)" }, { 63506, "Credential Manager" }, { 63507, "Exit" },
            { 63537, "Port" }, { 63620, "Add new" },
            // RaServerSecurity (RaClientSecurity.LangRes*)
            { 64000, "File" }, { 64001, "Help" }, { 64002, "About Server Security" }, { 64100, "Close" },
            { 64200, "R-CARD M5 Server Security" }, { 64201, "Workgroup (Anonymous)" }, { 64202, "Manual (DCOMCNFG)" },
            { 64203, "Domain (User and Groups)" }, { 64204, "Accounts" }, { 64205, "Allowed" }, { 64206, "Add >" },
            { 64207, "< Remove" }, { 64208, "RPC Properties" }, { 64209, "Allow local connections" },
            { 64210, "Local TCP Port server" }, { 64211, "Allow remote connections" },
            { 64212, "Remote TCP Port server" }, { 64213, "Save" },
        };

        /// <summary>Swedish 0, Finnish 1, English 2, Danish 3, Norwegian 4; the stand-in's texts are English.</summary>
        public int RaLang { get; set; } = 2;

        /// <summary>Text id 0 is the help file's path: none here.</summary>
        public string GetRaText(int TextId, string Param1 = null, string Param2 = null, string Param3 = null, string Param4 = null, string Param5 = null)
        {
            if (TextId == 0)
                return "";
            var parameters = new[] { Param1, Param2, Param3, Param4, Param5 }.Where(p => !string.IsNullOrEmpty(p));
            string text;
            if (!Texts.TryGetValue(TextId, out text))
                text = "#" + TextId;
            return string.Join(" ", new[] { text }.Concat(parameters));
        }

        /// <summary>
        /// The index-th (from 1) field of the string split at the separator; a missing field gives the default.
        /// </summary>
        public string GetSepStrByIndexEx(string PropString, int index, string Sep, string Default, int RemoveSepIfFirst = 0)
        {
            if (string.IsNullOrEmpty(PropString) || index < 1)
                return Default;
            if (RemoveSepIfFirst != 0 && PropString.StartsWith(Sep))
                PropString = PropString.Substring(Sep.Length);
            string[] fields = PropString.Split(new[] { Sep }, StringSplitOptions.None);
            return index <= fields.Length ? fields[index - 1] : Default;
        }

        /// <summary>
        /// RaClientSys.ini stands beside the program; its per-user VirtualStore copy under the local application
        /// data. True when that copy exists, so that it is read first.
        /// </summary>
        public bool GetPathRaClientSysIniFile(out string pPathIniFile, out string pVirtualStoreIniFile)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            pPathIniFile = Path.Combine(folder, "RaClientSys.ini");
            pVirtualStoreIniFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "VirtualStore", folder.Substring(Path.GetPathRoot(folder).Length), "RaClientSys.ini");
            return File.Exists(pVirtualStoreIniFile);
        }
    }
}
