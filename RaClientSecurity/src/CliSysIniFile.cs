/*
 * Finds RaClientSys.ini either in a VirtualStore copy or at its root path, and edits the
 * comma-separated StartSystemNames list and the language id in it. ReadIniFile must run first: it
 * sets both paths, decides which copy is read, and sets m_Status. While m_Status is still the
 * "does not exist" text, the server list reads as empty. Writes always go to the root file and
 * also to the VirtualStore copy when that copy was the one read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RaClientSecurity
{
	internal class CliSysIniFile
	{
		#region Declarations

		private const string INI_EMPTY = "RaClientSys.ini does not exist";
		private const string INI_READ_VS = "RaClientSys.ini read from VirtualStore";
		private const string INI_READ_ROOT = "RaClientSys.ini read from Root";
		private const string INI_CREATED = "RaClientSys.ini created";

		private string m_PathIniFile;
		private string m_VirtualStoreIniFile;
		private bool m_ReadFromVirtualStore;
		/// <summary>
		/// m_Status acts as a state flag; GetStartSystemServerNames compares it by string equality
		/// with INI_EMPTY.
		/// </summary>
		private string m_Status = "RaClientSys.ini does not exist";
		#endregion

		#region SpecialMethods
		private string GetIniFile ()
		{
			return m_ReadFromVirtualStore ? m_VirtualStoreIniFile : m_PathIniFile;
		}

		/// <summary>
		/// A missing key comes back as "0" and gives an empty list. Otherwise blank entries are
		/// dropped; for example, " a, ,b," yields ["a", "b"].
		/// </summary>
		public List<string> GetStartSystemServerNames ()
		{
			var serverList = new List<string>();
			if (m_Status == INI_EMPTY)
				return serverList;

			var strServers = Utils.IniReadValue ("Startsystem", "StartSystemNames", "0", GetIniFile());
			strServers = strServers.Trim();
			if (strServers == "0" || strServers.Length == 0)
				return serverList;

            string[] sa = strServers.Split (',');
			foreach (string s in sa)
			{
				var trim = s.Trim();
				if (trim.Length > 0)
					serverList.Add(trim);
			}

			return serverList;
		}

		public bool ReadIniFile ()
		{
			//	Return true if the file exist
			bool retVal = false;
			// VirtualStore is preferred only when this call reports it and that file exists.
			// Otherwise the root file is used, and the flag is cleared so later writes skip the
			// VirtualStore copy. If neither file exists, m_Status stays unchanged and false is
			// returned.
			m_ReadFromVirtualStore = Utils.GetPathRaClientSysIniFile (out m_PathIniFile, out m_VirtualStoreIniFile);

			//	1.	Check the Virtual store is the prefered place to read and write
			if (m_ReadFromVirtualStore && FileExist (m_VirtualStoreIniFile))
			{
				m_Status = INI_READ_VS;
				retVal = true;
			}
			else if (FileExist (m_PathIniFile))
			{
				m_ReadFromVirtualStore = false;
				m_Status = INI_READ_ROOT;
				retVal = true;
			}
			return (retVal);
		}

		private bool FileExist (string fileName)
		{
			return File.Exists (fileName);
		}

		/// <summary>
		/// Every name is followed by a comma, so ["a", "b"] becomes "a,b,"; the reader drops the
		/// empty trailing entry.
		/// </summary>
		private string GetStartSystemNamesAsString (List<string> servers)
		{
			string str = "";

			foreach (var server in servers)
			{
				str += server;
				str += ",";
			}

			return str;
		}

		/// <summary>
		/// Returns false without writing when the name is already listed; the IndexOf match is
		/// exact and case-sensitive.
		/// </summary>
		private bool AppendStartSystemNames (string server)
		{
			bool retVal = false;
			var servers = GetStartSystemServerNames();
			if (servers.IndexOf (server) == -1)
			{
				servers.Add(server);
				var str = GetStartSystemNamesAsString (servers);
				retVal = WriteString ("Startsystem", "StartSystemNames", str);
			}
			return retVal;
		}

		public bool RemoveStartSystemNames(string server)
		{
			bool retVal = false;
			var servers = GetStartSystemServerNames();
			var index = servers.IndexOf(server);
			if (index > -1)
			{
				servers.RemoveAt(index);
				var str = GetStartSystemNamesAsString(servers);
				retVal = WriteString("Startsystem", "StartSystemNames", str);
			}
			return retVal;
		}
		/// <summary>
		/// Both writes run even if the first fails, and true is returned only when both succeed.
		/// </summary>
		private bool WriteString (string appName, string keyName, string value)
		{
			bool retVal1 = true;
			bool retVal2 = Utils.IniWriteValue (appName, keyName, value, m_PathIniFile);
			if (m_ReadFromVirtualStore)
				retVal1 = Utils.IniWriteValue (appName, keyName, value, m_VirtualStoreIniFile);

			return retVal2 && retVal1;
		}
		#endregion SpecialMethods

		#region InstanceMethods

		public bool WriteToIniFile (string serverLocation)
		{
			// Start systems
			var str = Utils.IniReadValue ("Startsystem", "StartSystemNames", "0", GetIniFile());
			// "0" is the default passed to IniReadValue, so it marks a missing StartSystemNames
			// key.
			if (str == "0")
			{
				// Create it
				var ss = serverLocation + ",";
				if (!WriteString ("Startsystem", "StartSystemNames", ss))
					return false;
				m_Status = INI_CREATED;
			}
			else
			{
				// Append it
				AppendStartSystemNames (serverLocation);
			}

			// Language
			str = Utils.IniReadValue("Inställningar", "LanguageId", "-1", GetIniFile());
			str = str.Trim();
			// An existing LanguageId under "Inställningar" is overwritten in place; otherwise the
			// id is written to the Default key of a "Language" section.
			if (str != "-1")
			{
				if (!WriteString ("Inställningar", "LanguageId", ((int)Utils.GetRaLangId()).ToString()))
					return false;
			}
			else
			{
				if (!WriteString ("Language", "Default", ((int)Utils.GetRaLangId ()).ToString()))
					return false;
			}
			return true;
		}
		#endregion InstanceMethods
		
		#region PropertyMethods
		private string GetPathIniFile ()
		{
			return m_PathIniFile;
		}

		private string GetStatus ()
		{
			return m_Status;
		}
		#endregion PropertyMethods
	}
}
