/*
 * Builds a FileRepository the way the application wires it, rooted in a fresh folder under the
 * temp path. A mocked IApplicationConfiguration reports only that folder. Helpers build passwords,
 * deterministic blobs and a sample saved domain. Tests create one inside a using block so Dispose
 * deletes the folder and all it holds; the static Logger mock is shared by every test.
 */
using System;
using System.IO;
using System.Security;
using ApplicationConfiguration;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.LocalData;
using Moq;

namespace ODM.Tests
{
    /// <summary>
    /// The ODM's local store in a fresh temporary settings folder, built as the container builds it.
    /// </summary>
    internal sealed class StoreHelper : IDisposable
    {
        public StoreHelper()
        {
            Folder = Path.Combine(Path.GetTempPath(), "odm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var configuration = new Mock<IApplicationConfiguration>();
            // Only UserSettingsDirectory is set up; every other member of the loose mock returns
            // its default.
            configuration.Setup(c => c.UserSettingsDirectory).Returns(Folder);
            Configuration = configuration.Object;
            Encryption = new AesAndHmacEncryption();
            // The same Configuration and Encryption instances go to the repository and its XML and
            // MD5 helpers, and are exposed so tests can build other components over the same
            // store.
            Repository = new FileRepository(Logger, Configuration, Encryption, new XmlUtil(Configuration), new Md5Utils(Logger, Encryption));
        }

        public static ILogger Logger { get; } = new Mock<ILogger>().Object;
        public string Folder { get; }
        public IApplicationConfiguration Configuration { get; }
        public AesAndHmacEncryption Encryption { get; }
        public FileRepository Repository { get; }

        public static SecureString Password(string text)
        {
            // SecureString is filled one character at a time; an empty text gives an empty
            // password.
            var password = new SecureString();
            foreach (var c in text)
            {
                password.AppendChar(c);
            }
            return password;
        }

        /// <summary>
        /// A domain as the download saves it: one first-generation reader at address 1 with all five server blobs.
        /// </summary>
        public StoredDomainModel SaveDomain(string password, string type = "Mif800")
        {
            // The domain id, server name and system name set here are the values the tests expect
            // to see in the key srv_sys_3.
            var domain = new StoredDomainModel { DomainId = 3, DomainName = "Kontor", ServerName = "srv", RcardSystemName = "sys" };
            domain.DeviceDataInfos.Add(new DeviceDataInfo
            {
                DeviceAddress = 1,
                Type = type,
                DeviceName = "Dörr 1",
                Position = "A3",
                IdentificationData = Blob(1, 40),
                DeploymentData = Blob(2, 70),
                UpdateData = Blob(3, 100),
                LogDataRequest = Blob(4, 16),
                FactoryResetData = Blob(5, 33),
                ValidDeviceConfig = true
            });
            // The ObjectKey is generated before saving, and the tests read it back and select the
            // domain with it.
            domain.GenerateKey();
            Repository.SaveDomainAndDeviceData(domain, Password(password));
            return domain;
        }

        public static byte[] Blob(byte seed, int length)
        {
            var blob = new byte[length];
            for (var i = 0; i < length; i++)
            {
                // The cast wraps modulo 256: Blob(2, 70) runs from 62 to 131, and Blob(7, 100)
                // passes 255 at i = 38 and reaches 0 at i = 39.
                blob[i] = (byte)(seed * 31 + i);
            }
            return blob;
        }

        public void Dispose()
        {
            // The recursive delete removes the whole folder, including RaODM-files and every saved
            // domain.
            Directory.Delete(Folder, true);
        }
    }
}
