/*
    ini file "RaClientSys.ini" content: (Only ASCII characters)
    [Startsystem]
    StartSystemNames=
    port,systemname.domain,

    port     5320 = Debug
             5321 = Live
    [Inställningar]
    LanguageId=2
*/

using System.Collections.Generic;
using System.IO;

namespace RaClientSecurity
{
    //-------------------------------------------------------
    class CliSysIniFile
    {
        /// <summary>
        /// The status text doubles as state. It starts at INI_EMPTY, and while it stays there
        /// GetStartSystemServerNames returns an empty list, so ReadIniFile must run before the list
        /// is read.
        /// </summary>
        private const string INI_EMPTY = "RaClientSys.ini does not exist";
        private const string INI_READ_VS = "RaClientSys.ini read from VirtualStore";
        private const string INI_READ_ROOT = "RaClientSys.ini read from Root";
        private const string INI_CREATED = "RaClientSys.ini created";

        /// <summary>
        /// Both paths are filled by ReadIniFile. Until it runs they are null, so every read or
        /// write here depends on ReadIniFile being called first.
        /// </summary>
        private string m_PathIniFile;
        private string m_VirtualStoreIniFile;
        private string m_Status = INI_EMPTY;
        /// <summary>
        /// Picks which file GetIniFile reads from. When true, WriteString also writes to the
        /// virtual-store copy.
        /// </summary>
        private bool m_ReadFromVirtualStore = false;
        //-------------------------------------------------------
        // Last, the ini file paths were set
        private string GetIniFile()
        {
            if (!m_ReadFromVirtualStore)
                return m_PathIniFile;

            return m_VirtualStoreIniFile;
        }
        //-------------------------------------------------------
        public List<string> GetStartSystemServerNames()
        {
            List<string> servers = new List<string>();
            if (m_Status == INI_EMPTY)
                return servers;

            // A missing key or missing file yields the default "0". A key with an empty value
            // yields "" because IniReadValue maps zero copied characters to "". Either way the
            // list is empty.
            string startSystemNames = Utils.IniReadValue("Startsystem", "StartSystemNames", "0", GetIniFile()).Trim();
            if ((startSystemNames == "0") || (startSystemNames.Length == 0))
                return servers;

            // Example: "srvA, srvB,," splits into "srvA", " srvB", "", "" and gives [srvA, srvB].
            // Pieces that are empty after trimming, such as those after the trailing comma, are
            // dropped.
            string[] words = startSystemNames.Split(',');
            foreach (string word in words)
            {
                string newServer = word.Trim();
                if (newServer.Length > 0)
                    servers.Add(newServer);
            }
            return servers;
        }
        //-------------------------------------------------------
        public bool ReadIniFile()
        {
            bool ok = false;
            m_ReadFromVirtualStore = Utils.GetPathRaClientSysIniFile(out m_PathIniFile, out m_VirtualStoreIniFile);
            // The virtual-store file is used only if the path call reports it and that file
            // exists. Otherwise the root file is tried and the flag is cleared, so later reads and
            // writes use the root path alone.
            if (m_ReadFromVirtualStore && FileExist(m_VirtualStoreIniFile))
            {
                m_Status = INI_READ_VS;
                ok = true;
            }
            else if (FileExist(m_PathIniFile))
            {
                m_ReadFromVirtualStore = false;
                m_Status = INI_READ_ROOT;
                ok = true;
            }
            return ok;
        }
        //-------------------------------------------------------
        private bool FileExist(string fileName)
        {
            if (!File.Exists(fileName))
                return false;
            return true;
        }
        //-------------------------------------------------------
        private string GetStartSystemNamesAsString(List<string> servers)
        {
            string startSystemNames = "";
            foreach (string server in servers)
            {
                // Every name is followed by a comma, so [a, b] becomes "a,b,". An empty list
                // becomes "", which leaves the key empty.
                startSystemNames += server;
                startSystemNames += @",";
            }
            return startSystemNames;
        }
        //-------------------------------------------------------
        private bool AppendStartSystemNames(string server)
        {
            bool ok = false;
            // IndexOf is an exact, case-sensitive match. A name already present is not written
            // again and the method returns false, while "srv" and "SRV" count as different names.
            List<string> servers = GetStartSystemServerNames();

            //Add new server to list
            if (servers.IndexOf(server) == -1)
            {
                servers.Add(server);
                string startSystemNames = GetStartSystemNamesAsString(servers);
                ok = WriteString("Startsystem", "StartSystemNames", startSystemNames);
            }
            return ok;
        }
        //-------------------------------------------------------
        public bool RemoveStartSystemNames(string server)
        {
            bool ok = false;
            List<string> servers = GetStartSystemServerNames();
            // Only the first matching entry is removed. A name not in the list leaves the file
            // untouched and returns false.
            int pos = servers.IndexOf(server);

            //Remove server from list
            if (pos > -1)
            {
                servers.RemoveAt(pos);
                string startSystemNames = GetStartSystemNamesAsString(servers);
                ok = WriteString("Startsystem", "StartSystemNames", startSystemNames);
            }
            return ok;
        }
        //-------------------------------------------------------
        private bool WriteString(string appName, string keyName, string value)
        {
            bool ok1 = true;
            // The root file is always written. The virtual-store copy is written too when it was
            // the one read, so both stay in step. The result is true only if every attempted write
            // succeeded.
            bool ok2 = Utils.IniWriteValue(appName, keyName, value, m_PathIniFile);
            if (m_ReadFromVirtualStore)
                ok1 = Utils.IniWriteValue(appName, keyName, value, m_VirtualStoreIniFile);
            return (ok1 & ok2);
        }
        //-------------------------------------------------------
        public bool WriteToIniFile(string serverLocation)
        {
            // Write "Startsystem" section
            string startSystemNames = Utils.IniReadValue("Startsystem", "StartSystemNames", "0", GetIniFile());
            // Compared untrimmed against "0". A missing key or file gives "0", so the list is
            // written fresh and the status becomes created; the write creates the file. A present
            // but empty key gives "" and goes through AppendStartSystemNames, which builds the
            // same one-entry list without changing the status.
            if (startSystemNames == "0")
            { // StartSystemNames=
                string newLine = serverLocation + @",";  // Default project - last used
                if (!WriteString("Startsystem", "StartSystemNames", newLine))
                    return false;
                m_Status = INI_CREATED;
            }
            else
                AppendStartSystemNames(serverLocation);

            // If BRAROREL4 is calling RaServerSecurity we need to write the language to old [Inställningar], otherwise to new "Language"
            string languageId = Utils.IniReadValue("Inställningar", "LanguageId", "-1", GetIniFile()).Trim();
            // The language is written as the integer of RaLang, so English gives "2". The old
            // section is updated only when it already holds a LanguageId; otherwise the Default
            // key of the Language section is written.
            if (languageId != "-1")
            {
                // If ini file was created by installation make sure installation language is applied in Inställningar also
                if (!WriteString("Inställningar", "LanguageId", ((int)Utils.GetRaLangId()).ToString()))
                    return false;
            }
            else if (!WriteString("Language", "Default", ((int)Utils.GetRaLangId()).ToString()))
                return false;
            return true;
        }
        //--------------------------------------------------------
        private string GetPathIniFile()
        {
            return m_PathIniFile;
        }
        //--------------------------------------------------------
        private string GetStatus()
        {
            return m_Status;
        }
        //--------------------------------------------------------
    }
}
