/*
 * Static helpers shared by the client and server security tools. A lazily created RaBaseUtils
 * instance supplies the client ini file paths, the language and localized texts. Win32 calls give
 * the computer name, domain membership, ini reads and writes and a known folder path, and the
 * current user's registry holds the last used server. Server locations are compared after
 * TrimAndUpperCase, and loopback names are mapped to the cached NetBIOS computer name so stored
 * and compared names agree. LogAppendText shows nothing until SetLogTextControl has been called.
 */
using Microsoft.Win32;
using RaBaseLib;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

namespace RaClientSecurity
{
    internal static partial class Utils
    {
        /// <summary>
        /// Created on first use by any of the three wrappers below and then reused for the rest of
        /// the process, so paths, language and texts all come from one instance.
        /// </summary>
        private static RaBaseUtils raUtils = null;

        /// <summary>
        /// Member order sets the integers passed to GetComputerNameEx: ComputerNameNetBIOS is 0,
        /// ComputerNameDnsDomain 2 and ComputerNameDnsFullyQualified 3.
        /// </summary>
        private enum COMPUTER_NAME_FORMAT { ComputerNameNetBIOS, ComputerNameDnsHostname, ComputerNameDnsDomain, ComputerNameDnsFullyQualified, ComputerNamePhysicalNetBIOS, ComputerNamePhysicalDnsHostname, ComputerNamePhysicalDnsDomain, ComputerNamePhysicalDnsFullyQualified, ComputerNameMax };

        /// <summary>
        /// Cache for GetComputerName. It stays null or empty until a lookup succeeds.
        /// </summary>
        private static string m_LocalComputerName = null;

        public const string REG_FENVATIA_SECURITY = @"SOFTWARE\Wow6432Node\FENVATIA\Security";
        /// <summary>
        /// Opened under HKEY_CURRENT_USER, so the last server is kept per user.
        /// </summary>
        public const string REG_KEY_USER_LAST_SERVER = @"SOFTWARE\Classes\VirtualStore\MACHINE\SOFTWARE\WOW6432Node\FENVATIA\Security";
        //-------------------------------------------------------------
        public static bool GetPathRaClientSysIniFile(out string PathIniFile, out string VirtualStoreIniFile)
        {
            if (raUtils == null)
                raUtils = new RaBaseUtils();
            return raUtils.GetPathRaClientSysIniFile(out PathIniFile, out VirtualStoreIniFile);
        }
        //-------------------------------------------------------------
        public static Language GetRaLangId()
        {
            if (raUtils == null)
                raUtils = new RaBaseUtils();
            // The integer from RaLang is cast without a range check, so values outside 0 to 4 give
            // an unnamed Language value.
            return (Language)raUtils.RaLang;
        }
        //-------------------------------------------------------------
        [DllImport("shell32", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern string SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, int hToken = 0);
        //-------------------------------------------------------------
        public static string GetRaText(int ID, string Param1=null, string Param2=null, string Param3=null, string Param4=null, string Param5=null)
        {
            if (raUtils == null)
                raUtils = new RaBaseUtils();
            // The call goes through the interface, whose attributes give the BStr marshaling.
            // Optional parameters left out are passed as null.
            return ((IRaBaseUtils)raUtils).GetRaText(ID, Param1, Param2, Param3, Param4, Param5);
        }
        //------------------------------------------------------------------------
        private static string GetHelpFilePath()
        {
            // Text id 0 is used as the help file path by all three help entry points.
            return GetRaText(0, null, null, null, null, null);
        }
        //------------------------------------------------------------------------
        public static void ShowHelpContents()
        {
            Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.TableOfContents);
        }
        //------------------------------------------------------------------------
        public static void ShowHelpIndex()
        {
            Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.Index);
        }
        //------------------------------------------------------------------------
        public static void ShowHelpTopic(long topicId)
        {
            // For English no topic id is passed, so the help file opens without jumping to
            // topicId.
            if (GetRaLangId() == Language.English)
            {
                // There is a problem with numerical TopicId for the English file               
                Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.TopicId, null);
            }
            else
                Help.ShowHelp(null, GetHelpFilePath(), HelpNavigator.TopicId, topicId.ToString());
        }
        //------------------------------------------------------------------------
        // Get the client PCs own name
        public static string GetComputerName()
        {
            if ((m_LocalComputerName == null) || (m_LocalComputerName.Length == 0))
            {
                // NetBIOS format gives a shorter name than DNS format
                StringBuilder buffer = new StringBuilder(256);
                // Capacity is in characters, and the call updates size. A return of 0 means
                // failure, which returns "" without caching, so the next call tries again.
                int size = 256;
                if (GetComputerNameEx((int)COMPUTER_NAME_FORMAT.ComputerNameNetBIOS, buffer, ref size) == 0)
                    return "";
                m_LocalComputerName = TrimAndUpperCase(buffer.ToString());
            }
            return m_LocalComputerName;
        }
        //------------------------------------------------------------------------
        // Get the client PCs own name in DNS format
        public static string GetComputerNameDnsFullyQualified()
        {
            StringBuilder buffer = new StringBuilder(256);
            int size = 256;
            // Not cached and not upper-cased; IsLocalHostServer upper-cases it before comparing.
            if (GetComputerNameEx((int)COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, buffer, ref size) == 0)
                return "";
            return buffer.ToString();
        }
        //------------------------------------------------------------------------
        // Check if the PC is a member of a Windows Server domain
        public static bool IsPartOfDomain()
        {
            StringBuilder buffer = new StringBuilder(256);
            int size = 256;            
            // A failed call is treated as not being in a domain.
            if (GetComputerNameEx((int)COMPUTER_NAME_FORMAT.ComputerNameDnsDomain, buffer, ref size) == 0) 
                return false;
            return (buffer.ToString().Length > 0); // returns DNS domain name when PC is part of a domain
        }
        //------------------------------------------------------------------------
        public static string LocalHostToComputerName(string serverLocation)
        {
            // Example: " localhost " becomes "LOCALHOST" and then the NetBIOS name, while "srv01"
            // just becomes "SRV01". Empty input returns "" with no lookup.
            serverLocation = Utils.TrimAndUpperCase(serverLocation);
            if (serverLocation.Length == 0)
                return serverLocation;

            if ((serverLocation == "127.0.0.1") || (serverLocation == "LOCALHOST"))
                serverLocation = Utils.GetComputerName();
            return serverLocation;
        }
        //------------------------------------------------------------------------
        // RaServer physically running on local PC?
        public static bool IsLocalHostServer(string serverLocation)
        {
            // Checks, in order, the loopback names, the NetBIOS name and then the fully qualified
            // DNS name, all upper-cased, so a location in any letter case matches.
            serverLocation = TrimAndUpperCase(serverLocation);
            if ((serverLocation == "127.0.0.1") || (serverLocation == "LOCALHOST"))
                return true;
            string computerName = GetComputerName();
            if (serverLocation == computerName)
                return true;

            string computerNameDns = TrimAndUpperCase(GetComputerNameDnsFullyQualified());
            if (serverLocation == computerNameDns)
                return true;

            return false;
        }
        //------------------------------------------------------------------------
        public static bool IsReservedServerName(string serverLocation)
        {
            serverLocation = TrimAndUpperCase(serverLocation);
            // Only "DEFAULT" is reserved, in any letter case and with any surrounding blanks.
            return serverLocation == "DEFAULT";
        }
        //------------------------------------------------------------------------
        // RaServer service installed on local PC?
        public static bool IsRaServerInstalled()
        {
            // This is an exact, case-sensitive match on the service name. Without a service manager (Mono) there is
            // no RaServer service.
            try
            {
                var raService = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == "RaServer");
                return (raService != null);
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }
        //------------------------------------------------------------------------
        public static string GetDefaultServer()
        {
            // With no local service the default is "", so callers get an empty location rather
            // than the local name.
            if (IsRaServerInstalled())
                return GetComputerName();
            return "";
        }
        //------------------------------------------------------------------------
        //Get the server last used by this client user - stored in HKEY_CURRENT_USER\SOFTWARE\Classes\VirtualStore\MACHINE\SOFTWARE\WOW6432Node\FENVATIA\Security\LastServer
        public static string GetLastServer()
        {
            try
            {
                // For a missing key OpenSubKey returns null. Like any other read failure, this
                // ends in the catch, which falls back to the default server.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(REG_KEY_USER_LAST_SERVER);
                string lastServer = (string)rk.GetValue("LastServer", null);
                if ((lastServer == null) || (lastServer.Length == 0))
                    lastServer = GetDefaultServer();
                return lastServer;
            }
            catch (Exception)
            {
                return GetDefaultServer();
            }
        }
        //------------------------------------------------------------------------
        // If empty, default server = local server host
        public static bool SetLastServer(string lastServer, bool allowEmpty=false)
        {
            try
            {
                // This call will always write - the Last Server client location is user dependant.
                if ((lastServer != null && lastServer.Length > 0) || allowEmpty)
                {
                    //Replace "LOCALHOST" with computer name
                    lastServer = LocalHostToComputerName(lastServer);

                    RegistryKey key = Registry.CurrentUser.CreateSubKey(Utils.REG_KEY_USER_LAST_SERVER, true);
                    key.SetValue("LastServer", lastServer);
                }
            }
            catch (Exception)
            {
                //No error handling- but should not stop the program if server location cannot be stored!
                return false;
            }
            return true;
        }
        //------------------------------------------------------------------------
        public static string TrimAndUpperCase(string inText)
        {
            // Upper-casing uses the current culture. Results are compared with each other and with
            // the upper-case literal names used in this class.
            inText = inText.Trim();
            inText = inText.ToUpper();
            return inText;
        }
        //-------------------------------------------------------------
        static TextBox m_LogTextControl = null;
        public static void SetLogTextControl(TextBox logTextControl)
        {
            m_LogTextControl = logTextControl;
        }
        public static void LogAppendText(string strToAppend)
        {
            // Logging does nothing until a TextBox is registered. Each entry is appended to the
            // control's Text as a whole line ending in CRLF.
            if (m_LogTextControl == null)
                return;
            string newText = strToAppend + "\r\n";
            m_LogTextControl.Text += newText;
        }
        //-------------------------------------------------------------
        const uint SW_NORMAL = 1;
        /// <summary>
        /// Passes straight through to WinExec and returns its raw result. SW_NORMAL (1) is the
        /// default show mode.
        /// </summary>
        public static uint WinProcExec(string lpCmdLine, uint uCmdShow = SW_NORMAL)
        {
            return WinExec(lpCmdLine, uCmdShow);
        }
        //-------------------------------------------------------------
        const int INI_VALUE_MAX = 2048;

        public static string IniReadValue(string section, string key, string defaultValue, string path)
        {
            StringBuilder temp = new StringBuilder(Utils.INI_VALUE_MAX);
            // The buffer holds at most 2048 characters, so longer values are cut. For a missing
            // key the default is copied in, so a non-empty default comes back. A zero count (an
            // empty value, or an empty default for a missing key) gives "".
            int i = GetPrivateProfileString(section, key, defaultValue, temp, Utils.INI_VALUE_MAX, path);
            if (i == 0)
                return "";
            return temp.ToString();
        }
        //-------------------------------------------------------------
        public static bool IniWriteValue(string section, string key, string value, string path)
        {
            // A non-zero return means the write succeeded; writing to a file that does not exist
            // creates it.
            int i = WritePrivateProfileString(section, key, value, path);
            return (i != 0);
        }
        //-------------------------------------------------------------
        private enum KnownFolder
        {
            LocalAppData = 0
        }
        //-------------------------------------------------------------
        private static string GetPath(KnownFolder folder)
        {
            Guid id;
            // Only LocalAppData is mapped to a folder id. Any other value returns "" without
            // calling the shell.
            switch (folder)
            {
                case KnownFolder.LocalAppData:
                    id = new Guid("F1B32785-6FBA-4FCF-9D55-7B8E7F157091");
                    break;
                default:
                    return "";
            }
            // With PreserveSig false, a failing HRESULT is raised as an exception instead of being
            // returned.
            return SHGetKnownFolderPath(id, 0);
        }
        //------------------------------------------------------------------------
        public static string GetPathLocalAppData()
        {
            return GetPath(KnownFolder.LocalAppData);
        }
        //-------------------------------------------------------
        public enum Language
        {
            /// <summary>
            /// These integers are the language ids returned by RaLang and written to the ini files.
            /// </summary>
            Swedish = 0,
            Finnish = 1,
            English = 2,
            Danish = 3,
            Norwegian = 4
        }
        //-------------------------------------------------------
        //General assembly info
        //-------------------------------------------------------
        public static string AssemblyTitle
        {
            get
            {
                // A missing or empty title falls back to the assembly file name without extension,
                // taken from CodeBase.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }
        //-------------------------------------------------------
        public static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        //-------------------------------------------------------
        public static string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // This and the following properties return "" when the assembly has no such
                // attribute.
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
        //-------------------------------------------------------
        public static string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }
        //-------------------------------------------------------
        public static string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        //-------------------------------------------------------
        public static string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        //-------------------------------------------------------
        //------------------------------------------------------------------------
    }
}
