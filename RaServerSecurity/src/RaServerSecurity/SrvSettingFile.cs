/*
 * Reads and writes server settings in RaSettings.ini next to the executable: a security mode in
 * the Security section and local and remote RPC options in the RPC section. ReadIniFile must run
 * first, because it sets the path every other method uses. Each Get method fills in defaults when
 * a key is missing or cannot be parsed, and records what it returned. The matching Set method
 * compares against that record to raise IsSettingsChanged, then writes to the file.
 */
using System.IO;
using System.Windows.Forms;

namespace RaServerSecurity
{
    //-----------------------------------------------------------------
    class SrvSettingFile
    {
        private string m_PathIniFile;
        private bool m_SettingsChanged = false;
        //Parameters to write to ini file- local RPC parameters
        private bool m_RpcAllowLocal = true;
        private int m_RpcPortLocal = DEFAULT_RPC_PORT_LOCAL;
        //Global RPC parameters
        private const ushort DEFAULT_RPC_PORT_LOCAL = 5320;
        private const ushort DEFAULT_RPC_PORT_REMOTE = 5321;
        private bool m_RpcAllowRemote = false;
        private int m_RpcPortRemote = DEFAULT_RPC_PORT_REMOTE;
        //-------------------------------------------------------------
        public bool ReadIniFile()
        {
            //ini files is stored in the same directory as the RaServerSecurity.exe
            m_PathIniFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RaSettings.ini");
            // The path is set even when the file is missing, so the Set methods can still create
            // it.
            return File.Exists(m_PathIniFile);
        }
        //-------------------------------------------------------------
        public RaAuthDcomOption GetSecuritySetting()
        {  //Authenticate Outbound Calls
            string setting = RaClientSecurity.Utils.IniReadValue("Security", "AllowAll", "", m_PathIniFile).Trim();
            int si;
            // Any integer is cast without a range check. "2" gives Domain, while "7" passes
            // through as an undefined value. Empty or non-numeric text gives Workgroup.
            if (!string.IsNullOrEmpty(setting) && int.TryParse(setting, out si))
                return (RaAuthDcomOption)si;
            else
               return RaAuthDcomOption.Workgroup; // default
        }
        //-------------------------------------------------------------
        public bool SetSecuritySetting(RaAuthDcomOption value)
        {
            int si = (int)value;
            return RaClientSecurity.Utils.IniWriteValue("Security", "AllowAll", si.ToString(), m_PathIniFile);
        }
        //-------------------------------------------------------------
        public void GetGRpcLocalSettings(out bool allow, out int port)
        {
            // The local allow flag always reads as true, and only the port is stored in the file.
            allow = true; // default
            port = DEFAULT_RPC_PORT_LOCAL; // default
            string portSetting = RaClientSecurity.Utils.IniReadValue("RPC", "PortLocal", "", m_PathIniFile).Trim();
            int pi;
            // Example: "8080" is used, while "0", "70000" or "abc" leave the default 5320.
            if (!string.IsNullOrEmpty(portSetting) && int.TryParse(portSetting, out pi))
            {
                if ((pi > 0) && (pi < 65536)) // port nr between 0 and 65535. 5320 is default RPC debug port.		
                    port = pi;
            }
            m_RpcAllowLocal = allow;
            m_RpcPortLocal = port;
        }
        //-------------------------------------------------------------
        public bool SetGRpcLocalSettings(bool allow, int port)
        {
            // Compared with the values last read or set, so call GetGRpcLocalSettings first;
            // otherwise the field defaults, true and 5320, are the baseline. The allow flag is
            // kept only in memory.
            if ((m_RpcAllowLocal != allow) || (m_RpcPortLocal != port))
                m_SettingsChanged = true;
            m_RpcAllowLocal = allow;
            m_RpcPortLocal = port;
            return RaClientSecurity.Utils.IniWriteValue("RPC", "PortLocal", port.ToString(), m_PathIniFile);
        }
        //-------------------------------------------------------------
        public void GetGRpcRemoteSettings(out bool allow, out int port)
        {
            allow = false; // default
            port = DEFAULT_RPC_PORT_REMOTE; // default
            string allowRemote = RaClientSecurity.Utils.IniReadValue("RPC", "AllowRemote", "", m_PathIniFile).Trim();
            int ai;
            // Any non-zero integer allows remote calls. Text that is not a number keeps the
            // default false.
            if (!string.IsNullOrEmpty(allowRemote) && int.TryParse(allowRemote, out ai))
                allow = ai != 0;
            string portRemote = RaClientSecurity.Utils.IniReadValue("RPC", "PortRemote", "", m_PathIniFile).Trim();
            int pr;
            if (!string.IsNullOrEmpty(portRemote) && int.TryParse(portRemote, out pr))
            {
                if ((pr > 0) && (pr < 65536)) // port nr between 0 and 65535.
                    port = pr;
            }
            m_RpcAllowRemote = allow;
            m_RpcPortRemote = port;
        }
        //-------------------------------------------------------------
        public bool SetGRpcRemoteSettings(bool allow, int port)
        {
            if ((m_RpcAllowRemote != allow) || (m_RpcPortRemote != port))
                m_SettingsChanged = true;
            m_RpcAllowRemote = allow;
            m_RpcPortRemote = port;
            // The port is written only if the allow flag was written, since && stops at the first
            // failure.
            bool ok = RaClientSecurity.Utils.IniWriteValue("RPC", "AllowRemote", allow ? "1" : "0", m_PathIniFile);
            return ok && RaClientSecurity.Utils.IniWriteValue("RPC", "PortRemote", port.ToString(), m_PathIniFile);
        }
        //-------------------------------------------------------------
        public bool IsSettingsChanged
        {
            // Set to true by either Set method when a value differs; callers clear it by assigning
            // false.
            get
            {
                return m_SettingsChanged;
            }
            set
            {
                m_SettingsChanged = value;
            }
        }
        //-------------------------------------------------------------
        //-------------------------------------------------------------
    }
}
