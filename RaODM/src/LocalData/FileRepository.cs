/*
 * Stores each domain's device records as encrypted files in its own subfolder of a "RaODM-files"
 * directory under the user settings directory, while _xmlUtil keeps the registry that maps object
 * keys to folder names. Saving registers the domain, then writes one encrypted .info file and up
 * to five encrypted .blob files per device. Every write is followed by Md5Utils rewriting the
 * folder's "lock" file, and device-info writes and domain loads first check that lock. Loading
 * looks up the folder by object key, verifies the lock, then rebuilds each device from its .info
 * and .blob files. IsAllEmpty reconciles folders and registry entries in both directions.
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
    public class FileRepository
    {
        private readonly ILogger _logger;
        private readonly AesAndHmacEncryption _fileEncryption;
        private readonly XmlUtil _xmlUtil;
        private readonly Md5Utils _md5Utils;
        /// <summary>
        /// Root of all domain folders; GetFilePath joins it with a folder name for every file this
        /// class touches.
        /// </summary>
        private readonly string _baseDirectory;

        public FileRepository(ILogger logger, IApplicationConfiguration configuration, AesAndHmacEncryption fileEncryption, XmlUtil xmlUtil, Md5Utils md5Utils)
        {
            _logger = logger;
            _fileEncryption = fileEncryption;
            _xmlUtil = xmlUtil;
            _md5Utils = md5Utils;
            _baseDirectory = Path.Combine(configuration.UserSettingsDirectory, "RaODM-files");
            // CreateDirectory does nothing when the folder already exists, so repeated
            // construction leaves existing data in place.
            Directory.CreateDirectory(_baseDirectory);
        }

        /// <summary>
        /// Returns a GUID in "N" form (32 hex digits, no hyphens), and recurses with a fresh GUID
        /// when a folder of that name already exists under _baseDirectory.
        /// </summary>
        private string GenerateUniqueFolderName()
        {
            string result = Guid.NewGuid().ToString("N");
            if (Directory.Exists(Path.Combine(_baseDirectory, result)))
            {
                return GenerateUniqueFolderName();
            }
            return result;
        }

        public void SaveDomainAndDeviceData(StoredDomainModel domain, SecureString password)
        {
            string uniqueFolderName = GenerateUniqueFolderName();
            // FolderName must be set before _xmlUtil.SaveDomain registers the domain, and
            // registration must come before SaveDevices, because InsertDeviceInfo finds the folder
            // again through the registry by object key.
            domain.FolderName = uniqueFolderName;
            string path = Path.Combine(_baseDirectory, uniqueFolderName);
            Directory.CreateDirectory(path);
            _xmlUtil.SaveDomain(domain);
            SaveDevices(domain, password, path);
        }

        public string DomainPath(StoredDomainModel domain)
        {
            // No check is made that the folder exists.
            return Path.Combine(_baseDirectory, domain.FolderName);
        }

        public void RemoveDomain(StoredDomainModel storedDomainModel)
        {
            string path = Path.Combine(_baseDirectory, storedDomainModel.FolderName);
            // The registry entry is removed first; a missing folder is then not an error.
            _xmlUtil.RemoveDomain(storedDomainModel);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Used to save all devices of a domain
        /// </summary>
        private void SaveDevices(StoredDomainModel domain, SecureString password, string path)
        {
            // Each device writes its .info file first, so its integrity check runs against the
            // lock left by the previous device's blobs, then its five blobs; InsertData skips any
            // that are null.
            foreach (DeviceDataInfo currentDevice in domain.DeviceDataInfos)
            {
                InsertDeviceInfo(password, domain.ObjectKey, currentDevice);
                InsertData(password, OdmFileType.IdentifyBlob, path, currentDevice.DeviceAddress.ToString(CultureInfo.InvariantCulture), currentDevice.IdentificationData);
                InsertData(password, OdmFileType.DeploymentBlob, path, currentDevice.DeviceAddress.ToString(CultureInfo.InvariantCulture), currentDevice.DeploymentData);
                InsertData(password, OdmFileType.FactoryResetBlob, path, currentDevice.DeviceAddress.ToString(CultureInfo.InvariantCulture), currentDevice.FactoryResetData);
                InsertData(password, OdmFileType.LogRequestBlob, path, currentDevice.DeviceAddress.ToString(CultureInfo.InvariantCulture), currentDevice.LogDataRequest);
                InsertData(password, OdmFileType.UpdateBlob, path, currentDevice.DeviceAddress.ToString(CultureInfo.InvariantCulture), currentDevice.UpdateData);
                // This also refreshes the lock for a device whose blobs were all null, since
                // InsertData then writes nothing.
                _md5Utils.RecalculateDataIntegrity(path, password);
            }
        }

        /// <summary>
        /// Used to save a single file
        /// </summary>
        internal string InsertData(SecureString password, OdmFileType dataType, string path, string deviceAddress, byte[] data)
        {
            // A blob that the service did not send is not written, so it reads back as missing.
            if (data == null)
            {
                return null;
            }
            // Returns the written path, or null when data is null. FileMode.Create overwrites any
            // earlier blob of the same type and device.
            byte[] cipheredContent = _fileEncryption.Encrypt(data, password);
            string filePath = GetFilePath(dataType, path, deviceAddress);
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(cipheredContent, 0, cipheredContent.Length);
            }

            // The blob's directory is the domain folder, so the lock is rewritten over the new
            // content; without this the next integrity check on the folder would fail.
            _md5Utils.RecalculateDataIntegrity(Path.GetDirectoryName(filePath), password);
            
            return filePath;
        }

        /// <summary>
        /// Integrity is checked before writing, against the folder of the domain being written.
        /// </summary>
        internal void InsertDeviceInfo(SecureString password, string objectKey, DeviceDataInfo deviceInfo)
        {
            // The domain must already be registered under objectKey, or no folder is found for it.
            var folderName = _xmlUtil.GetFolderName(objectKey);
            if (!_md5Utils.VerifyDataIntegrity(Path.Combine(_baseDirectory, folderName), password))
            {
                throw new Exception("Data is compromised");
            }

            // folderName is a bare name here, which GetFilePath joins with _baseDirectory.
            var filePath = GetFilePath(OdmFileType.DeviceInfo, folderName, deviceInfo.DeviceAddress.ToString(CultureInfo.InvariantCulture));
            // The XML is encrypted to a string and written as text, whereas blobs are written as
            // bytes.
            var cipheredContent = _fileEncryption.Encrypt(deviceInfo.ToXml(), password);
            File.WriteAllText(filePath, cipheredContent);

            // .info files do not match the *.blob pattern that is hashed, so this rewrite keeps
            // the same hash value, only re-encrypted.
            _md5Utils.RecalculateDataIntegrity(Path.GetDirectoryName(filePath), password);
        }

        /// <summary>
        /// Returns null for a blob that was never written, which LoadDomain keeps as a missing
        /// blob; the debug line is logged either way.
        /// </summary>
        private byte[] GetData(SecureString password, OdmFileType dataType, string path, ushort deviceAddress)
        {
            string filePath = GetFilePath(dataType, path, deviceAddress.ToString(CultureInfo.InvariantCulture));

            _logger.Debug("Loaded byte blob:" + filePath);
            if (!File.Exists(filePath))
            {
                return null;
            }

            byte[] cipheredContent = File.ReadAllBytes(filePath);
            return _fileEncryption.Decrypt(cipheredContent, password);
        }

        public DeviceDataInfo GetDeviceDataInfo(SecureString password, string path, ushort deviceAddress)
        {
            // A missing .info file makes File.ReadAllText throw; LoadDomain only calls this for
            // .info files it has found.
            string cipheredContent = File.ReadAllText(GetFilePath(OdmFileType.DeviceInfo, path, deviceAddress.ToString(CultureInfo.InvariantCulture)));

            return DeviceDataInfo.Parse(_fileEncryption.Decrypt(cipheredContent, password));
        }

        /// <summary>
        /// Besides answering, this tidies up both ways: folders that no registered object key maps
        /// to are deleted, and registered domains without a folder are unregistered. Delete
        /// failures are swallowed, so such a folder just stays. Returns true only when no object
        /// keys remain afterwards.
        /// </summary>
        public bool IsAllEmpty()
        {
            IEnumerable<string> objectKeys = _xmlUtil.GetObjectKeysFromXml();
            List<string> folderNames = objectKeys.Select(id => _xmlUtil.GetFolderName(id)).ToList();

            foreach (var directory in Directory.GetDirectories(_baseDirectory).Where(directoryPath => !folderNames.Contains(Path.GetFileName(directoryPath))).ToList())
            {
                try
                {
                    Directory.Delete(directory, true);
                }
                catch
                { }
            }

            // GetDirectories is called again for each folder name, so it sees the folders left
            // after the deletions above.
            foreach (var folderName in folderNames.Where(i => !Directory.GetDirectories(_baseDirectory).Select(Path.GetFileName).Contains(i)))
            {
                StoredDomainModel domain = _xmlUtil.LoadDomainDataByFolderName(folderName);
                _xmlUtil.RemoveDomain(domain);
            }


            return !_xmlUtil.GetObjectKeysFromXml().Any();
        }

        /// <summary>
        /// Looks for subfolders in the domain's folder, named by FolderName.
        /// </summary>
        public bool IsDomainEmpty(StoredDomainModel domain)
        {
            // Files such as blobs or lock don't count, and Directory.GetDirectories throws when
            // the domain folder itself is missing.
            return !Directory.GetDirectories(Path.Combine(_baseDirectory, domain.FolderName)).Any();
        }

        public bool VerifyDataIntegrity(SecureString password)
        {
            // Only the first subfolder returned is checked; with no domain folders the result is
            // true.
            string dataPath = Directory.GetDirectories(_baseDirectory).FirstOrDefault();
            if (dataPath == null)
            {
                return true;
            }

            return _md5Utils.VerifyDataIntegrity(dataPath, password);
        }


        /// <summary>
        /// Builds names such as "DeviceInfo-5.info" or "UpdateBlob-5.blob". When odmFolder is an
        /// absolute path, Path.Combine drops _baseDirectory, so callers pass either a bare folder
        /// name or the full domain path.
        /// </summary>
        private string GetFilePath(OdmFileType dataType, string odmFolder, string deviceAddress)
        {
            string suffix = dataType == OdmFileType.DeviceInfo ? ".info" : ".blob";
            string deviceFileName = dataType.ToString() + "-" + deviceAddress + suffix;
            return Path.Combine(Path.Combine(_baseDirectory, odmFolder), deviceFileName);
        }

        public List<StoredDomainModel> LoadDomains(SecureString password)
        {
            IEnumerable<string> objectKeys = _xmlUtil.GetObjectKeysFromXml();
            List<StoredDomainModel> domains = new List<StoredDomainModel>();
            // Entries are in registry order and are null where LoadDomain finds no folder or no
            // domain data.
            foreach (var objectKey in objectKeys)
            {
                domains.Add(LoadDomain(objectKey, password));
            }

            return domains;
        }
    
        /// <summary>
        /// Returns null when the folder or the registry data is missing, and throws when the lock
        /// does not verify with password.
        /// </summary>
        public StoredDomainModel LoadDomain(string id, SecureString password)
        {
            string odmPath = Path.Combine(_baseDirectory, _xmlUtil.GetFolderName(id));
            if (!Directory.Exists(odmPath))
            {
                return null;
            }

            if (!_md5Utils.VerifyDataIntegrity(odmPath, password))
            {
                throw new Exception("Data is compromised");
            }

            StoredDomainModel domain = _xmlUtil.LoadDomainData(id);
            if (domain == null)
            {
                return null;
            }
            foreach (var infofile in Directory.GetFiles(odmPath, "*.info").OrderBy(p => p).ToList())
            {
                // The address is the text after the last '-': "DeviceInfo-12.info" gives
                // ["DeviceInfo", "12"] and then 12. Files are sorted as strings, so address 10
                // loads before 2.
                string[] fileData = Path.GetFileNameWithoutExtension(infofile).Split('-');
                ushort deviceAddress = Convert.ToUInt16(fileData.LastOrDefault());
                DeviceDataInfo device = GetDeviceDataInfo(password, odmPath, deviceAddress);
                device.DeploymentData = GetData(password, OdmFileType.DeploymentBlob, odmPath, deviceAddress);
                device.FactoryResetData = GetData(password, OdmFileType.FactoryResetBlob, odmPath, deviceAddress);
                device.UpdateData = GetData(password, OdmFileType.UpdateBlob, odmPath, deviceAddress);
                device.LogDataRequest = GetData(password, OdmFileType.LogRequestBlob, odmPath, deviceAddress);
                device.IdentificationData = GetData(password, OdmFileType.IdentifyBlob, odmPath, deviceAddress);
                // SaveDevices writes no LogBlob, so LogData stays null unless such a file exists.
                device.LogData = GetData(password, OdmFileType.LogBlob, odmPath, deviceAddress);
                
                domain.DeviceDataInfos.Add(device);
            }


            return domain;
        }

        public string GetSelectedDomain()
        {
            // The selected object key is kept by _xmlUtil; this and SetSelectedDomain only forward
            // to it.
            return _xmlUtil.GetCurrentObjectKey();
        }

        public void SetSelectedDomain(string objectKey)
        {
            _xmlUtil.SetSelectedObjectKey(objectKey);
        }

    }
}
