/*
 * Works on one folder of encrypted device files: the folder of the first domain FileRepository
 * loads, or the bare "RaODM-files" root when there is none. Each guarded read and write first
 * checks the folder's "lock" with the caller's password, then rewrites the lock after changes and
 * raises DataChanged. Between BeginUpdate and EndUpdate, _isUpdating suspends these checks, lock
 * rewrites and events, and EndUpdate rewrites the lock once and raises a single event. The lock
 * format and hashing match Md5Utils, computed over this folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using ApplicationConfiguration;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.ODM.LocalData
{
    public class SecureDataStorage
    {
        private readonly string _baseDirectory;
        private readonly ILogger _logger;
        private readonly AesAndHmacEncryption _fileEncryption;

        private readonly FileRepository _fileRepository;

        public EventHandler DataChanged;

        /// <summary>
        /// While true, VerifyDataIntegrity passes without checking, RecalculateDataIntegrity does
        /// nothing and OnDataChanged stays silent.
        /// </summary>
        private bool _isUpdating = false;

        public SecureDataStorage(ILogger logger, IApplicationConfiguration configuration, AesAndHmacEncryption fileEncryption, FileRepository fileRepository)
        {
            _logger = logger;
            _fileEncryption = fileEncryption;
            _fileRepository = fileRepository;

            // Runs before _baseDirectory is set and depends only on _fileRepository, which is
            // assigned just above.
            var domainDirectory = GetDomainDirectory();
            if (!string.IsNullOrEmpty(domainDirectory))
            {
                _baseDirectory = Path.Combine(configuration.UserSettingsDirectory, "RaODM-files") + Path.DirectorySeparatorChar + domainDirectory;
            }
            else
            {
                _baseDirectory = Path.Combine(configuration.UserSettingsDirectory, "RaODM-files");
            }

            Directory.CreateDirectory(_baseDirectory);
        }

        /// <summary>
        /// Returns the folder of the first stored domain, or an empty string when there is none.
        /// </summary>
        private string GetDomainDirectory()
        {
            // LoadDomains throws if any domain's "lock" cannot be verified with this password.
            // The password of the test modes' data is the setting TestDataPassword.
            SecureString temppassword = new SecureString();
            // The TestDataPassword setting must exist, since a foreach over a null string throws
            // NullReferenceException.
            foreach (char c in System.Configuration.ConfigurationManager.AppSettings["TestDataPassword"]) temppassword.AppendChar(c);
            List<StoredDomainModel> list = _fileRepository.LoadDomains(temppassword);
            if (list != null && list.Count > 0)
            {
                // The first domain in registry order decides the folder this instance uses.
                return list[0].FolderName;
            }

            return "";
        }

        public bool IsEmpty
        {
            get
            {
                // Only files directly in the folder count, lock included, so a folder holding just
                // a lock is not empty.
                return Directory.GetFiles(_baseDirectory).Length == 0;
            }
        }

        public DeviceDataInfo GetDeviceDataInfo(SecureString password, ushort deviceAddress)
        {
            // No integrity check is done here; only a null password is rejected before reading.
            if (password == null)
            {
                throw new DecryptionFailedException();
            }

            string cipheredContent = File.ReadAllText(GetFilePath(OdmFileType.DeviceInfo, deviceAddress.ToString(CultureInfo.InvariantCulture)));

            return DeviceDataInfo.Parse(_fileEncryption.Decrypt(cipheredContent, password));
        }

        public List<DeviceDataInfo> GetAllDeviceDataInfos(SecureString password)
        {
            if (password == null)
            {
                throw new DecryptionFailedException();
            }

            List<DeviceDataInfo> deviceInfos = new List<DeviceDataInfo>();

            // Files are read in path order. One file that decrypts to null aborts the whole call,
            // so no partial list is returned.
            var files = Directory.GetFiles(_baseDirectory, "*.info").OrderBy(p => p).ToList();
            foreach (var fileName in files)
            {
                string content = File.ReadAllText(fileName);
                string decryptedContent = _fileEncryption.Decrypt(content, password);
                if (decryptedContent == null)
                {
                    throw new DecryptionFailedException();
                }

                DeviceDataInfo deviceInfo = DeviceDataInfo.Parse(decryptedContent);

                deviceInfos.Add(deviceInfo);
            }

            return deviceInfos;
        }

        private string GetFilePath(OdmFileType dataType, string deviceAddress)
        {
            // Same naming as FileRepository, such as "DeviceInfo-5.info", but always directly
            // inside _baseDirectory.
            string suffix = dataType == OdmFileType.DeviceInfo ? ".info" : ".blob";
            string deviceFileName = dataType.ToString() + "-" + deviceAddress + suffix;
            return Path.Combine(_baseDirectory, deviceFileName);
        }

        internal void InsertDeviceInfo(SecureString password, DeviceDataInfo deviceInfo)
        {
            // The check comes before the write, so nothing changes in a folder whose lock fails.
            // .info files are not hashed, so the rewrite only re-encrypts the same hash.
            if (!VerifyDataIntegrity(password))
            {
                throw new Exception("Data is compromised");
            }

            string filePath = GetFilePath(OdmFileType.DeviceInfo, deviceInfo.DeviceAddress.ToString(CultureInfo.InvariantCulture));
            string cipheredContent = _fileEncryption.Encrypt(deviceInfo.ToXml(), password);
            File.WriteAllText(filePath, cipheredContent);

            RecalculateDataIntegrity(password);
            OnDataChanged();
        }

        internal string InsertData(SecureString password, OdmFileType dataType, string deviceAddress, byte[] data)
        {
            // Unlike FileRepository.InsertData, null data is not skipped here but passed to
            // Encrypt. Errors are logged and rethrown with their original stack.
            if (!VerifyDataIntegrity(password))
            {
                throw new Exception("Data is compromised");
            }

            try
            {
                byte[] cipheredContent = _fileEncryption.Encrypt(data, password);
                string filePath = GetFilePath(dataType, deviceAddress);
                using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(cipheredContent, 0, cipheredContent.Length);
                }

                RecalculateDataIntegrity(password);
                OnDataChanged();

                return filePath;
            }
            catch (Exception error)
            {
                _logger.Error(error);
                throw;
            }
        }


        internal byte[] GetData(SecureString password, ushort deviceAddress, OdmFileType dataType)
        {
            // A failed check throws before any file is read; a blob that was never written returns
            // null.
            if (!VerifyDataIntegrity(password))
            {
                throw new Exception("Data is compromised");
            }

            try
            {
                string filePath = GetFilePath(dataType, deviceAddress.ToString(CultureInfo.InvariantCulture));

                _logger.Debug("Loaded byte blob:" + filePath);
                if (!File.Exists(filePath))
                {
                    return null;
                }

                byte[] cipheredContent = File.ReadAllBytes(filePath);
                return _fileEncryption.Decrypt(cipheredContent, password);
            }
            catch (Exception error)
            {
                _logger.Error(error);
                throw;
            }
        }

        /// <summary>
        /// Deletes every file, lock included, but not subfolders. With neither blobs nor lock left,
        /// VerifyDataIntegrity then passes for any password.
        /// </summary>
        internal void ClearStorage()
        {
            var directoryInfo = new DirectoryInfo(_baseDirectory);
            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                file.Delete();
            }

            OnDataChanged();
        }

        private bool VerifyDataIntegrity(SecureString password)
        {
            // Same rule as Md5Utils.VerifyDataIntegrity: with no lock, the folder passes only when
            // it has no blobs, and any exception counts as failure.
            if (_isUpdating)
            {
                return true;
            }

            byte[] md5Value = CalculateMd5ForFolder();
            
            if (!File.Exists(GetIntegrityFilePath()))
            {
                _logger.Debug("No integrity file found");
                return md5Value.Length == 0;
            }

            try
            {
                byte[] loadedMd5 = _fileEncryption.Decrypt(File.ReadAllBytes(GetIntegrityFilePath()), password);

                string marker = System.Text.Encoding.ASCII.GetString(loadedMd5, 0, 5);
                if (marker != "RaODM")
                {
                    return false;
                }

                byte[] storedHash = new byte[loadedMd5.Length - 5];
                Array.Copy(loadedMd5, 5, storedHash, 0, storedHash.Length);
                return md5Value.SequenceEqual(storedHash);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void RecalculateDataIntegrity(SecureString password)
        {
            if (_isUpdating)
            {
                return;
            }

            // The stored plaintext is "RaODM" and the hash, 5 + 16 = 21 bytes, or just the 5
            // marker bytes when there are no blobs.
            byte[] odmBytes = System.Text.Encoding.ASCII.GetBytes("RaODM");
            byte[] md5Bytes = CalculateMd5ForFolder();

            List<byte> integrityData = new List<byte>();
            integrityData.AddRange(odmBytes);
            integrityData.AddRange(md5Bytes);

            File.WriteAllBytes(GetIntegrityFilePath(), _fileEncryption.Encrypt(integrityData.ToArray(), password));
        }

        private byte[] CalculateMd5ForFolder()
        {
            // Hashes each blob's lower-cased name relative to _baseDirectory and then its content,
            // in sorted path order; no blobs gives an empty array.
            List<string> blobList =
                Directory.GetFiles(_baseDirectory, "*.blob").OrderBy(p => p).ToList();

            if (blobList.Count == 0)
            {
                return new byte[0];
            }

            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            for (var i = 0; i < blobList.Count; i++)
            {
                string fileName = blobList[i];
                if (fileName.Equals(GetIntegrityFilePath()))
                {
                    continue;
                }

                string noPathName = fileName.Substring(_baseDirectory.Length + 1);
                byte[] namesBytes = System.Text.Encoding.UTF8.GetBytes(noPathName.ToLower());
                md5.TransformBlock(namesBytes, 0, namesBytes.Length, namesBytes, 0);

                byte[] fileContent = File.ReadAllBytes(fileName);
                if (i == blobList.Count - 1)
                {
                    md5.TransformFinalBlock(fileContent, 0, fileContent.Length);
                }
                else
                {
                    md5.TransformBlock(fileContent, 0, fileContent.Length, fileContent, 0);
                }
            }

            return md5.Hash;
        }

        private string GetIntegrityFilePath()
        {
            return Path.Combine(_baseDirectory, "lock");
        }

        internal void BeginUpdate()
        {
            // Must be paired with EndUpdate; until then the lock is not refreshed, so a check
            // after the flag is cleared would fail against changed blobs.
            _isUpdating = true;
        }

        internal void EndUpdate(SecureString password)
        {
            // The flag is cleared first so that the lock rewrite and the event actually run.
            _isUpdating = false;
            RecalculateDataIntegrity(password);
            OnDataChanged();
        }

        private void OnDataChanged()
        {
            if (_isUpdating)
            {
                return;
            }

            if (DataChanged != null)
            {
                DataChanged(this, new EventArgs());
            }
        }

        public bool CheckPassword(SecureString password)
        {
            // Passes when lock decrypts with password and matches; it also passes during an
            // update, or when the folder holds neither blobs nor lock.
            return VerifyDataIntegrity(password);
        }
    }
}
