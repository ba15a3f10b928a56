using System;

namespace DaldaLia.M5.AesEncryption
{
    /// <summary>
    /// The data could not be decrypted with the given password (wrong password or altered data).
    /// </summary>
    [Serializable]
    public class DecryptionFailedException : Exception
    {
        public DecryptionFailedException()
            : base("The data could not be decrypted with the given password")
        {
        }
    }
}
