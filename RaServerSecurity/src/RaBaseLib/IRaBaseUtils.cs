namespace RaBaseLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Built once, in the RaBase stand-in (stubs/RaBaseLib), without the COM import attributes, so that
    /// the managed RaBaseUtils implements it. The DispId values must match the COM type.
    /// </summary>
    [Guid("2AD97FE4-DF3D-4A20-BD3F-39BAAD16CF1F")]
    public interface IRaBaseUtils
    {
        [DispId(0x18)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRaText([In] int TextId, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Param1, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Param2, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Param3, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Param4, [In, Optional, MarshalAs(UnmanagedType.BStr)] string Param5);

        [DispId(0x19)]
        int RaLang { [DispId(0x19)] get; [DispId(0x19)] [param: In] set; }

        [DispId(0x1a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSepStrByIndexEx([In, MarshalAs(UnmanagedType.BStr)] string PropString, [In] int index, [In, MarshalAs(UnmanagedType.BStr)] string Sep, [In, MarshalAs(UnmanagedType.BStr)] string Default, [In] int RemoveSepIfFirst = 0);
        /// <summary>
        /// CliSysIniFile treats a true result as meaning the VirtualStore copy is to be read first.
        /// </summary>
        [DispId(0x2d)]
        bool GetPathRaClientSysIniFile([Out, MarshalAs(UnmanagedType.BStr)] out string pPathIniFile, [Out, MarshalAs(UnmanagedType.BStr)] out string pVirtualStoreIniFile);
    }
}
