using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace DaldaLia.M5.UtilsLib
{
    /// <summary>
    /// COM-visible implementation of the client tool interface.
    /// Contains static helper methods used by COM clients (M5 Admin / M5 Server GUI) for:
    /// - Converting registration numbers to hashed IDs (24-bit and 32-bit variants)
    /// </summary>
    /// <remarks>
    /// Exposed as a COM class with a fixed GUID so it can be consumed from legacy unmanaged code.
    /// These methods are referenced by native clients and therefore must remain backward-compatible
    /// (do not change signatures or GUID).
    ///
    /// Hash computation details:
    /// - Uses SHA1 over the UTF-8 encoded string provided by the caller.
    /// - Takes the last 4 bytes of the 20-byte SHA1 digest and converts them to an unsigned integer.
    /// - Converts that UInt32 to a string and normalizes/truncates to provide a fixed-size decimal ID:
    ///     - 8-digit ID for legacy ConvertRegNumberToHashID (truncate to 8 characters from the right).
    ///     - 10-digit base representation then an additional conversion to function ConvertRegNumberToHashID_24Bit.
    /// - On any exception returns string.Empty (no logging).
    /// </remarks>
    [Guid("D5D4796D-AAF7-4555-9F9D-767B6E7E8124")]
    public class ClientTool: ClientToolInterface
    {
        /// <summary>
        /// Converts a registration number (string) into a stable 8-digit decimal hash.
        /// </summary>
        /// <param name="regNumber">Input registration number (UTF-8 encoded before hashing).</param>
        /// <returns>8-digit decimal ID (left-padded with zeros). Returns <see cref="string.Empty"/> on error or empty input.</returns>
        /// <example>
        /// var id = new ClientTool().ConvertRegNumberToHashID("ABC123");
        /// </example>
        public string ConvertRegNumberToHashID(string regNumber)
        {
            // A new SHA1 instance is created per call, so concurrent COM calls never share hash
            // state.
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                // Null and empty input both return string.Empty before any hashing is attempted.
                if (string.IsNullOrEmpty(regNumber))
                {
                    return string.Empty;
                }
                try
                {
                    byte[] hashBytes;
                    UInt32 uiid;
                    string sid;

                    hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(regNumber));
                    // The array reverses digest bytes 16..19. On a little-endian host this reads
                    // the last four digest bytes as a big-endian UInt32, with byte 19 as the least
                    // significant.
                    uiid = BitConverter.ToUInt32(new[] { hashBytes[19], hashBytes[18], hashBytes[17], hashBytes[16] }, 0);
                    sid = uiid.ToString();
                    // A UInt32 has up to 10 decimal digits, so only the lowest 8 are kept. For
                    // example, 4294967295 becomes "94967295".
                    if (sid.Length > 8)
                    {
                        sid = sid.Substring(sid.Length - 8);
                    }
                    // Values below 10000000 are left-padded to exactly 8 digits, so 1234 becomes
                    // "00001234".
                    while (sid.Length < 8)
                        sid = "0" + sid;

                    return sid;
                }

                catch
                {
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a registration number (string) into an ID that is represented in a 24-bit style:
        /// - Produces a 10-digit ID, splits it, converts the leading segment to hex and back to decimal,
        ///   then reassembles and left-pads to 8 digits.
        /// </summary>
        /// <param name="regNumber">Input registration number (UTF-8 encoded before hashing).</param>
        /// <returns>8-digit decimal ID (left-padded). Returns <see cref="string.Empty"/> on error or empty input.</returns>
        /// <remarks>
        /// Implementation note: this replicates prior behavior where the first 5-digit section is converted
        /// to hexadecimal (LSBs) then parsed back to an integer and combined with the second 5-digit section.
        /// </remarks>
        public string ConvertRegNumberToHashID_24Bit(string regNumber)
        {
            // This repeats the hash and truncation steps of ConvertRegNumberToHashID, so both IDs
            // start from the same 8 digits.
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                if (string.IsNullOrEmpty(regNumber))
                {
                    return string.Empty;
                }

                try
                {
                    byte[] hashBytes;
                    UInt32 uiid;
                    string sid;

                    hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(regNumber));
                    uiid = BitConverter.ToUInt32(new[] { hashBytes[19], hashBytes[18], hashBytes[17], hashBytes[16] }, 0);
                    sid = uiid.ToString();
                    if (sid.Length > 8)
                    {
                        sid = sid.Substring(sid.Length - 8);
                    }
                    // Padding to 10 digits means the first five characters always begin with "00".
                    // For example, "94967295" becomes "0094967295".
                    while (sid.Length < 10)
                        sid = "0" + sid;

                    // In that example, s1 is "00949" and s2 is "67295".
                    String s1 = sid.Substring(0, 5);
                    String s2 = sid.Substring(5, 5);

                    int iRes = System.Convert.ToInt32(s1, 10);
                    // 949 in hex is "3B5".
                    String sRes = iRes.ToString("X");

                    int len = 0;
                    // Only the last two hex digits are kept, so the leading part is reduced to one
                    // byte (0..255). For example, "3B5" becomes "B5".
                    if (sRes.Length > 2)
                        len = sRes.Length - 2;

                    sRes = sRes.Substring(len);
                    // "B5" parses back to 181, giving "181" + "67295" = "18167295".
                    iRes = System.Convert.ToInt32(sRes, 16);
                    // The leading part has 1 to 3 digits, so the result has 6 to 8 digits before
                    // padding.
                    sid = iRes.ToString() + s2;

                    // A small leading byte gives a shorter string, so "5" + "67295" is padded to
                    // "00567295".
                    while (sid.Length < 8)
                        sid = "0" + sid;

                    return sid;
                }

                catch
                {
                }
            }

            return string.Empty;
        }
    }
}
