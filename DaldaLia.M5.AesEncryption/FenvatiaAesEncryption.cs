namespace DaldaLia.M5.AesEncryption
{
    /// <summary>
    /// The ODM's bootstrapper registers this type as a singleton; no code in the tree calls it.
    /// </summary>
    public class FenvatiaAesEncryption
    {
    }
}
