/*
 * Internal enum giving each encryption method a fixed int code.
 */
namespace DaldaLia.M5.ODM.USB
{
  internal enum EncryptionMethod : int
  {
    PoeKey = 0x00,
    RaServerKey = 0x01,
    DomainKey = 0x02,
    
    /// <summary>
    /// None is 0x0F rather than the next free value, 0x03.
    /// </summary>
    None = 0x0F
  }

}
