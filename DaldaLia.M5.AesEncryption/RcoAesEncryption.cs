/*
 * Thin AES wrappers where the caller supplies every setting: Create builds an Aes object from key,
 * IV, padding and mode. Encrypt and Decrypt then run the whole buffer through one
 * TransformFinalBlock and dispose both the transform and the Aes object.
 */
using System.Security.Cryptography;

namespace DaldaLia.M5.AesEncryption
{
    /// <summary>
    /// AES of the offline-unit data blocks (the service encrypts what goes to a lock and decrypts its log).
    /// </summary>
    public static class RcoAesEncryption
    {
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv, PaddingMode padding, CipherMode mode)
        {
            using (Aes aes = Create(key, iv, padding, mode))
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                // With PaddingMode.None the data length must be a multiple of 16, or the transform
                // throws.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv, PaddingMode padding, CipherMode mode)
        {
            using (Aes aes = Create(key, iv, padding, mode))
            using (ICryptoTransform transform = aes.CreateDecryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static Aes Create(byte[] key, byte[] iv, PaddingMode padding, CipherMode mode)
        {
            Aes aes = Aes.Create();
            // Setting Key throws unless it is 16, 24 or 32 bytes long, and setting IV throws
            // unless it is 16.
            aes.Key = key;
            aes.IV = iv;
            aes.Padding = padding;
            aes.Mode = mode;
            return aes;
        }
    }
}
