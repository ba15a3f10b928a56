/*
 * COM interface matched by its GUID through type equivalence. GetRaText carries dispatch ID 24,
 * returns a BSTR and takes a text ID plus up to five optional string parameters. LanguageUtils
 * passes at most one of them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaBaseLib
{
    [ComImport]
    [TypeIdentifier]
    [Guid("2AD97FE4-DF3D-4A20-BD3F-39BAAD16CF1F")]
    public interface IRaBaseUtils
    {

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(24)]
        string GetRaText([In] int TextId, [In][Optional][MarshalAs(UnmanagedType.BStr)] string Param1,
            [In][Optional][MarshalAs(UnmanagedType.BStr)] string Param2, [In][Optional][MarshalAs(UnmanagedType.BStr)] string Param3,
            [In][Optional][MarshalAs(UnmanagedType.BStr)] string Param4, [In][Optional][MarshalAs(UnmanagedType.BStr)] string Param5);
    }
}
