/*
 * Copies a SecureString's characters out as a plain byte array and wipes such arrays after use.
 * The unmanaged copy made during conversion is zeroed and freed in the finally block, even when
 * the copy fails.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace DaldaLia.M5.ODM
{
    public static class SecureStringExtension
    {
        unsafe public static byte[] ToUnsecureByteArray(this SecureString secureString)
        {
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(secureString); 
            try
            {
                char current; 
                var bytePtr = (byte*)ptr.ToPointer(); 
                var temp = bytePtr;
                while ((current = (char)(((*temp++) << 8) + *(temp++))) != 0) ;
                var length = (int)(temp - bytePtr - 2);
                var output = new byte[length];
                for (int i = 0; i < length; i++)
                    output[i] = bytePtr[i];
                return output;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr); 
            }
        }

        public static void DestroyUnsecureByteArray(ref byte[] unsecureByteArray)
        {
            // always destroy unsecure information from memory
            for (int i = 0; i < unsecureByteArray.Length; i++)
                unsecureByteArray[i] = 0;
        }
    }
}
