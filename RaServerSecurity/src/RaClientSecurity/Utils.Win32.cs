using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace RaClientSecurity
{
    /// <summary>
    /// Managed forms of the kernel32 calls the tools make (GetComputerNameEx, WinExec, Get/WritePrivateProfileString),
    /// with the same signatures and results, so that they also run where kernel32 is missing (Mono).
    /// </summary>
    internal static partial class Utils
    {
        /// <summary>
        /// NetBIOS name, DNS host name, DNS domain ("" outside a domain) or fully qualified DNS name; 0 for another
        /// format.
        /// </summary>
        internal static int GetComputerNameEx(int NameType, StringBuilder nameBuffer, ref int bufferSize)
        {
            string name;
            switch ((COMPUTER_NAME_FORMAT)NameType)
            {
                case COMPUTER_NAME_FORMAT.ComputerNameNetBIOS:
                    name = Environment.MachineName;
                    break;
                case COMPUTER_NAME_FORMAT.ComputerNameDnsHostname:
                    name = Dns.GetHostName();
                    break;
                case COMPUTER_NAME_FORMAT.ComputerNameDnsDomain:
                    name = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                    if (name == "(none)")
                        name = "";
                    break;
                case COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified:
                    try
                    {
                        name = Dns.GetHostEntry(Dns.GetHostName()).HostName;
                    }
                    catch (Exception)
                    {
                        name = Dns.GetHostName();
                    }
                    break;
                default:
                    return 0;
            }
            nameBuffer.Clear().Append(name);
            bufferSize = name.Length;
            return 1;
        }

        /// <summary>
        /// Starts the command line's program; above 31 when it started, 2 (file not found) when it did not.
        /// </summary>
        private static uint WinExec(string lpCmdLine, uint uCmdShow)
        {
            int space = lpCmdLine.IndexOf(' ');
            try
            {
                if (space < 0)
                    Process.Start(lpCmdLine);
                else
                    Process.Start(lpCmdLine.Substring(0, space), lpCmdLine.Substring(space + 1));
                return 33;
            }
            catch (Exception)
            {
                return 2;
            }
        }

        // INI files are ANSI (Windows-1252: "[Inställningar]"); section and key names match in any letter case.
        private static readonly Encoding IniEncoding = Encoding.GetEncoding(1252);

        /// <summary>
        /// The key's value, or the default when the file, section or key is missing, cut to size - 1 characters;
        /// returns the number of characters copied.
        /// </summary>
        static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            string value = def ?? "";
            List<string> lines = ReadIniLines(filePath);
            int line = FindIniKey(lines, section, key, out int sectionLine);
            if (line >= 0)
            {
                value = lines[line].Substring(lines[line].IndexOf('=') + 1).Trim();
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2);
            }
            if (value.Length > size - 1)
                value = value.Substring(0, Math.Max(0, size - 1));
            retVal.Clear().Append(value);
            return value.Length;
        }

        /// <summary>
        /// Sets the key, creating the file and section as needed; a null value deletes the key. 0 when the file
        /// cannot be written.
        /// </summary>
        static int WritePrivateProfileString(string section, string key, string val, string filePath)
        {
            try
            {
                List<string> lines = ReadIniLines(filePath);
                int line = FindIniKey(lines, section, key, out int sectionLine);
                if (line >= 0 && val == null)
                    lines.RemoveAt(line);
                else if (line >= 0)
                    lines[line] = key + "=" + val;
                else if (val != null && sectionLine < 0)
                    lines.AddRange(new[] { "[" + section + "]", key + "=" + val });
                else if (val != null)
                {
                    int end = sectionLine + 1;
                    while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
                        end++;
                    while (end > sectionLine + 1 && lines[end - 1].Trim().Length == 0)
                        end--;
                    lines.Insert(end, key + "=" + val);
                }
                File.WriteAllText(filePath, string.Concat(lines.Select(l => l + "\r\n")), IniEncoding);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static List<string> ReadIniLines(string filePath)
        {
            return File.Exists(filePath) ? File.ReadAllLines(filePath, IniEncoding).ToList() : new List<string>();
        }

        /// <summary>
        /// The line of the key in the section, or -1; sectionLine is the section's header line, or -1.
        /// </summary>
        private static int FindIniKey(List<string> lines, string section, string key, out int sectionLine)
        {
            sectionLine = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    if (sectionLine >= 0)
                        return -1;
                    if (string.Equals(line.TrimEnd(']').Substring(1).Trim(), section, StringComparison.OrdinalIgnoreCase))
                        sectionLine = i;
                }
                else if (sectionLine >= 0 && line.Contains("=")
                         && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
