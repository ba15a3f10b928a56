/*
 * Writes exception messages to standard error, prefixed by a method name read from the call stack.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace DaldaLia.M5.RaServerDataAccess.Helpers
{
    public class AdminBinHelpers
    {
        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so frame 1 is its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod()
        {
            var st = new StackTrace();
            var sf = st.GetFrame(1);

            return sf.GetMethod().Name;
        }

        public static void PrintException(Exception e)
        {
            Console.Error.WriteLine(GetCurrentMethod() + "(): " + e.Message);
        }
    }
}
