/*
 * Guards a folder's .blob files with an encrypted "lock" file. CalculateMd5ForFolder hashes the
 * blobs' names and contents in sorted order. RecalculateDataIntegrity stores the ASCII marker
 * "RaODM" plus that hash in lock, encrypted with the password, and VerifyDataIntegrity decrypts it
 * with the caller's password and compares. Writers must recalculate after changing blobs, or the
 * next check fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using DaldaLia.M5.AesEncryption;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.ODM.LocalData
{
    public class Md5Utils
    {
        private readonly ILogger _logger;
        private readonly AesAndHmacEncryption _fileEncryption;

        public Md5Utils(ILogger logger, AesAndHmacEncryption fileEncryption)
        {
            _logger = logger;
            _fileEncryption = fileEncryption;
        }

        /// <summary>
        /// An empty array means no folder or no blobs. Each blob adds its lower-cased relative name
        /// in UTF-8 and then its bytes, so renaming or editing any blob changes the hash.
        /// </summary>
        private byte[] CalculateMd5ForFolder(string directoryToCalculate)
        {
            if (!Directory.Exists(directoryToCalculate))
            {
                return new byte[0];
            }

            List<string> blobList =
                Directory.GetFiles(directoryToCalculate, "*.blob").OrderBy(p => p).ToList();

            if (blobList.Count == 0)
            {
                return new byte[0];
            }

            MD5 md5 = MD5.Create();
            for (var i = 0; i < blobList.Count; i++)
            {
                string fileName = blobList[i];
                if (fileName.Equals(Path.Combine(directoryToCalculate, "lock")))
                {
                    continue;
                }

                // Strips the folder and one separator: folder "C:\d" and file
                // "C:\d\UpdateBlob-3.blob" give "updateblob-3.blob". The folder path must have no
                // trailing separator.
                string noPathName = fileName.Substring(directoryToCalculate.Length + 1);
                byte[] namesBytes = Encoding.UTF8.GetBytes(noPathName.ToLower());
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

        public void RecalculateDataIntegrity(string directoryToCalculate, SecureString password)
        {
            byte[] odmBytes = Encoding.ASCII.GetBytes("RaODM");
            byte[] md5Bytes = CalculateMd5ForFolder(directoryToCalculate);

            List<byte> integrityData = new List<byte>();
            integrityData.AddRange(odmBytes);
            integrityData.AddRange(md5Bytes);

            File.WriteAllBytes(Path.Combine(directoryToCalculate, "lock"), _fileEncryption.Encrypt(integrityData.ToArray(), password));
        }

        public bool VerifyDataIntegrity(string directoryToCalculate, SecureString password)
        {
            // Without a lock file, a folder passes only when it has no blobs. Any exception while
            // decrypting or reading the lock, including content shorter than five bytes, yields
            // false.
            byte[] md5Value = CalculateMd5ForFolder(directoryToCalculate);

            if (!File.Exists(Path.Combine(directoryToCalculate, "lock")))
            {
                _logger.Debug("No integrity file found");
                return md5Value.Length == 0;
            }

            try
            {
                byte[] loadedMd5 = _fileEncryption.Decrypt(File.ReadAllBytes(Path.Combine(directoryToCalculate, "lock")), password);

                string marker = Encoding.ASCII.GetString(loadedMd5, 0, 5);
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

    }
}
