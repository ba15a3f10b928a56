/*
 * Encrypts with a password into one self-contained blob and reverses it. Encrypt draws a fresh
 * salt and IV, gets two 32-byte keys from DeriveKeys, encrypts, then appends a tag over everything
 * before it. Decrypt reads the salt back, derives the same keys, checks the tag and only then
 * decrypts. The string overloads wrap the byte ones with UTF-8 and Base64, and the string Decrypt
 * turns every failure into null. Only constants are shared, so calls keep no state between them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace DaldaLia.M5.AesEncryption
{
    /// <summary>
    /// Password-based encryption of the ODM's local files: a key pair is derived from the password with PBKDF2
    /// (random salt), the data is encrypted with AES-256-CBC (random IV) and authenticated with HMAC-SHA256.
    /// Layout: salt (16) | IV (16) | cipher text | HMAC (32) over salt, IV and cipher text. Text is UTF-8, the
    /// cipher text of a string is Base64.
    /// </summary>
    public class AesAndHmacEncryption
    {
        /// <summary>
        /// Decrypt reads salt, IV and tag at offsets fixed by these lengths, and Iterations feeds
        /// the key derivation, so changing any of the four constants makes existing data
        /// undecryptable.
        /// </summary>
        private const int SaltLength = 16;
        private const int IvLength = 16;
        private const int MacLength = 32;
        private const int Iterations = 10000;

        public byte[] Encrypt(byte[] data, SecureString password)
        {
            var salt = new byte[SaltLength];
            var iv = new byte[IvLength];
            // Salt and IV are new on every call, so encrypting the same data twice gives different
            // output.
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
                random.GetBytes(iv);
            }
            byte[] encryptionKey, macKey;
            DeriveKeys(password, salt, out encryptionKey, out macKey);
            byte[] cipherText;
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(encryptionKey, iv))
            {
                // Aes.Create defaults to CBC with PKCS7 padding, so the cipher text is the data
                // rounded up to a multiple of 16, with a whole extra block when already aligned:
                // 20 bytes give 32, and 32 give 48.
                cipherText = encryptor.TransformFinalBlock(data, 0, data.Length);
            }
            // For 20 bytes of data: 16 + 16 + 32 + 32 = 96 bytes.
            var result = new byte[SaltLength + IvLength + cipherText.Length + MacLength];
            Buffer.BlockCopy(salt, 0, result, 0, SaltLength);
            Buffer.BlockCopy(iv, 0, result, SaltLength, IvLength);
            Buffer.BlockCopy(cipherText, 0, result, SaltLength + IvLength, cipherText.Length);
            using (var hmac = new HMACSHA256(macKey))
            {
                // The count stops before the tag slot, which is still zero here; Decrypt hashes
                // the same span, so both sides agree.
                var mac = hmac.ComputeHash(result, 0, result.Length - MacLength);
                Buffer.BlockCopy(mac, 0, result, result.Length - MacLength, MacLength);
            }
            return result;
        }

        public string Encrypt(string text, SecureString password)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text), password));
        }

        /// <summary>
        /// Throws DecryptionFailedException when the data is not authentic under this password.
        /// </summary>
        public byte[] Decrypt(byte[] data, SecureString password)
        {
            // A blob needs at least 64 bytes to hold salt, IV and tag; shorter input, or null, is
            // refused before any key derivation.
            if (data == null || data.Length < SaltLength + IvLength + MacLength)
            {
                throw new DecryptionFailedException();
            }
            var salt = new byte[SaltLength];
            Buffer.BlockCopy(data, 0, salt, 0, SaltLength);
            byte[] encryptionKey, macKey;
            // The keys must come from the stored salt, or neither the tag nor the decryption would
            // match.
            DeriveKeys(password, salt, out encryptionKey, out macKey);
            using (var hmac = new HMACSHA256(macKey))
            {
                var mac = hmac.ComputeHash(data, 0, data.Length - MacLength);
                // Differences are ORed into one value instead of stopping at the first mismatch,
                // so the loop always runs all 32 steps; any differing byte leaves it non-zero.
                var difference = 0;
                for (var i = 0; i < MacLength; i++)
                {
                    difference |= mac[i] ^ data[data.Length - MacLength + i];
                }
                if (difference != 0)
                {
                    // A wrong password and altered data both end here, since both give a different
                    // tag.
                    throw new DecryptionFailedException();
                }
            }
            var iv = new byte[IvLength];
            Buffer.BlockCopy(data, SaltLength, iv, 0, IvLength);
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(encryptionKey, iv))
            {
                // Runs only once the tag has matched; the cipher text is the span between the IV
                // and the tag.
                return decryptor.TransformFinalBlock(data, SaltLength + IvLength, data.Length - SaltLength - IvLength - MacLength);
            }
        }

        /// <summary>
        /// Returns null when the text is not authentic under this password.
        /// </summary>
        public string Decrypt(string text, SecureString password)
        {
            try
            {
                // Bad Base64, null text, a failed tag check and any decryption or decoding error
                // all return null, so callers can't tell them apart.
                return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(text), password));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void DeriveKeys(SecureString password, byte[] salt, out byte[] encryptionKey, out byte[] macKey)
        {
            // The password exists as a plain byte array only inside this try, and finally zeroes
            // it even when derivation throws.
            var passwordBytes = ToUtf8(password);
            try
            {
                using (var derive = new Rfc2898DeriveBytes(passwordBytes, salt, Iterations))
                {
                    // Both keys come from one PBKDF2 stream: each GetBytes call continues where
                    // the last ended, so swapping these two lines swaps the keys.
                    encryptionKey = derive.GetBytes(32);
                    macKey = derive.GetBytes(32);
                }
            }
            finally
            {
                Array.Clear(passwordBytes, 0, passwordBytes.Length);
            }
        }

        private static byte[] ToUtf8(SecureString password)
        {
            // The UTF-16 chars are copied out of unmanaged memory, re-encoded as UTF-8 and zeroed;
            // finally zeroes and frees the unmanaged copy.
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                var chars = new char[password.Length];
                Marshal.Copy(pointer, chars, 0, chars.Length);
                var bytes = Encoding.UTF8.GetBytes(chars);
                Array.Clear(chars, 0, chars.Length);
                return bytes;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
