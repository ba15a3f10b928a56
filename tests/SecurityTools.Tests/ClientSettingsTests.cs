/*
 * Checks the client tool's settings store through its own classes: CliSysIniFile and Utils for
 * RaClientSys.ini in the test program's folder, and CliAuthReg for the per-server keys under the
 * local machine's registry. The constructor and Dispose both delete the ini, so each test reads
 * only what it wrote itself. The registry test removes its own server key at its end. File
 * contents are compared as code page 1252 text so the written bytes match the expected strings
 * exactly.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using RaClientSecurity;
using Xunit;

namespace SecurityTools.Tests
{
    /// <summary>
    /// The client tool's Save and Remove: RaClientSys.ini beside the program (the RaBase stand-in's place for it) and
    /// the per-server registry keys. The registry is Mono's (HKLM needs root).
    /// </summary>
    public class ClientSettingsTests : IDisposable
    {
        private readonly string _ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RaClientSys.ini");
        /// <summary>
        /// Code page 1252 stores the "ä" of the old section name as one byte, so writing and
        /// reading the file with it keeps that name intact.
        /// </summary>
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        public ClientSettingsTests()
        {
            // Deleting here as well removes a file that an earlier run left behind; File.Delete
            // does nothing when the file is absent.
            File.Delete(_ini);
        }

        public void Dispose()
        {
            File.Delete(_ini);
        }

        [Fact]
        public void SaveListsEachServerOnceInTheIniAndRemoveTakesItOut()
        {
            var ini = new CliSysIniFile();
            // Without a file ReadIniFile returns false, yet the write that follows still creates
            // the file, adding a Language section whose Default is 2.
            Assert.False(ini.ReadIniFile());
            Assert.True(ini.WriteToIniFile("SRV1"));
            // Every name is written with a trailing comma, the last one too, so a single server
            // reads "SRV1,".
            Assert.Equal("[Startsystem]\r\nStartSystemNames=SRV1,\r\n[Language]\r\nDefault=2\r\n", File.ReadAllText(_ini, Ansi));

            ini = new CliSysIniFile();
            Assert.True(ini.ReadIniFile());
            Assert.True(ini.WriteToIniFile("SRV2"));
            // SRV1 is already listed, so writing it again adds nothing and the order stays SRV1,
            // SRV2.
            Assert.True(ini.WriteToIniFile("SRV1"));
            Assert.Equal(new[] { "SRV1", "SRV2" }, ini.GetStartSystemServerNames());

            Assert.True(ini.RemoveStartSystemNames("SRV1"));
            // The second removal finds nothing and returns false, so the result tells whether a
            // name was taken out.
            Assert.False(ini.RemoveStartSystemNames("SRV1"));
            Assert.Equal(new[] { "SRV2" }, ini.GetStartSystemServerNames());
            Assert.Contains("StartSystemNames=SRV2,\r\n", File.ReadAllText(_ini, Ansi));
        }

        [Fact]
        public void SaveWritesTheLanguageToTheOldSectionWhereTheFileHasIt()
        {
            File.WriteAllText(_ini, "[inställningar]\r\nlanguageid = 0\r\nOther=x\r\n\r\n[Startsystem]\r\nStartSystemNames=\r\n", Ansi);
            var ini = new CliSysIniFile();
            Assert.True(ini.ReadIniFile());
            // An empty StartSystemNames value yields no names, not one empty name.
            Assert.Empty(ini.GetStartSystemServerNames());
            Assert.True(ini.WriteToIniFile("SRV1"));
            // The language goes into the existing old section: its "languageid = 0" line becomes
            // "LanguageId=2" and other keys and the blank line stay, with no new Language section.
            Assert.Equal("[inställningar]\r\nLanguageId=2\r\nOther=x\r\n\r\n[Startsystem]\r\nStartSystemNames=SRV1,\r\n",
                File.ReadAllText(_ini, Ansi));
        }

        [Fact]
        public void IniValuesFallBackToTheDefaultAndANullValueDeletesTheKey()
        {
            // With no file at all the given default comes back.
            Assert.Equal("0", Utils.IniReadValue("Startsystem", "StartSystemNames", "0", _ini));
            Assert.True(Utils.IniWriteValue("RPC", "Port", "  5321 ", _ini));
            // A differently cased section name finds the existing [RPC] section, which keeps the
            // casing of its first write.
            Assert.True(Utils.IniWriteValue("rpc", "Host", "\"a b\"", _ini));
            // Lookups ignore case, and the value is trimmed on reading, so "  5321 " reads as
            // "5321".
            Assert.Equal("5321", Utils.IniReadValue("Rpc", "PORT", "x", _ini));
            // The surrounding double quotes are dropped on reading but remain in the file, as the
            // final comparison shows.
            Assert.Equal("a b", Utils.IniReadValue("RPC", "Host", "x", _ini));
            // A null value deletes the key, so the next read falls back to the default.
            Assert.True(Utils.IniWriteValue("RPC", "Port", null, _ini));
            Assert.Equal("", Utils.IniReadValue("RPC", "Port", "", _ini));
            Assert.Equal("[RPC]\r\nHost=\"a b\"\r\n", File.ReadAllText(_ini, Ansi));
        }

        [Fact]
        public void SaveStoresTheTransportAndItsValuesUnderTheServersKeyAndRemoveDeletesIt()
        {
            const string server = "SECURITYTOOLSTEST";
            string key = Utils.REG_FENVATIA_SECURITY + "\\" + server;
            var reg = new CliAuthReg();
            // The defaults for a new server are the GRPC transport on port 5321.
            Assert.Equal(AuthError.OK, reg.InitServerDefaultValues(server));
            Assert.Equal(CliTransport.GRPC, reg.CliTransport);
            Assert.Equal(5321, reg.Port);
            Assert.Equal(AuthError.OK, reg.WriteServerConfig(server));
            using (var rk = Registry.LocalMachine.OpenSubKey(key))
            {
                // The transport is stored as an int under the value name "AllowAll".
                Assert.Equal((int)CliTransport.GRPC, rk.GetValue("AllowAll"));
                Assert.Equal(5321, rk.GetValue("Port"));
            }
            // Writing a server's configuration also records it as the last server.
            Assert.Equal(server, Utils.GetLastServer());

            reg.CliTransport = CliTransport.DCOM_DOMAIN;
            Assert.Equal(AuthError.OK, reg.WriteServerConfig(server));
            var read = new CliAuthReg();
            // An empty name reads the last server's configuration, so ServerLocation comes back as
            // the server written above.
            Assert.Equal(AuthError.OK, read.ReadServerConfig(""));
            Assert.Equal(server, read.ServerLocation);
            Assert.Equal(CliTransport.DCOM_DOMAIN, read.CliTransport);
            // After the DCOM domain write, the levels read back are packet integrity and
            // impersonate.
            Assert.Equal(AuthLevel.RPC_C_AUTHN_LEVEL_PKT_INTEGRITY, read.AuthLevel);
            Assert.Equal(ImpLevel.RPC_C_IMP_LEVEL_IMPERSONATE, read.ImpLevel);
            Assert.True(CliAuthReg.IsServerExisting(server));

            // RemoveServer deletes the key, clears the last server and empties this object's
            // ServerLocation.
            Assert.Equal(AuthError.OK, read.RemoveServer(server));
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            Assert.Equal("", Utils.GetLastServer());
            Assert.Equal("", read.ServerLocation);
        }

        [Fact]
        public void SaveRefusesAPortOfZeroLevelsOutOfRangeAndNoTransport()
        {
            var reg = new CliAuthReg { CliTransport = CliTransport.GRPC, Port = 0 };
            // A GRPC transport with port 0 is rejected.
            Assert.Equal(AuthError.ERROR_PORT, reg.ValidateConfig());
            reg.Port = 5321;
            Assert.Equal(AuthError.OK, reg.ValidateConfig());

            reg.CliTransport = CliTransport.DCOM_WORKGROUP;
            reg.AuthLevel = AuthLevel.RPC_C_AUTHN_LEVEL_NONE;
            reg.ImpLevel = ImpLevel.RPC_C_IMP_LEVEL_ANONYMOUS;
            // In a workgroup the lowest levels, NONE and ANONYMOUS, are accepted, but a value
            // outside the enum is not.
            Assert.Equal(AuthError.OK, reg.ValidateConfig());
            reg.AuthLevel = (AuthLevel)7;
            Assert.Equal(AuthError.ERROR_REG_AUTHLEVEL, reg.ValidateConfig());

            reg.CliTransport = CliTransport.DCOM_DOMAIN;
            reg.AuthLevel = AuthLevel.RPC_C_AUTHN_LEVEL_NONE;
            // The impersonation level is still ANONYMOUS here, yet the authentication error is
            // reported, so the authentication level is checked first.
            Assert.Equal(AuthError.ERROR_REG_AUTHLEVEL, reg.ValidateConfig());
            reg.AuthLevel = AuthLevel.RPC_C_AUTHN_LEVEL_CONNECT;
            reg.ImpLevel = ImpLevel.RPC_C_IMP_LEVEL_ANONYMOUS;
            Assert.Equal(AuthError.ERROR_REG_IMPLEVEL, reg.ValidateConfig());

            reg.CliTransport = CliTransport.UNKNOWN;
            // An unknown transport gets the error named after the AllowAll value that stores the
            // transport.
            Assert.Equal(AuthError.ERROR_REG_ALLOWALL, reg.ValidateConfig());
        }
    }
}
