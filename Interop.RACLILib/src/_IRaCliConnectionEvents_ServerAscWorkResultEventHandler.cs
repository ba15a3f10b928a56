/*
 * Declares the delegate shape for a second COM connection event: three in-only 32-bit integers
 * followed by a text value marshalled from a BSTR.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591   // Disable missing documentation warnings

namespace RACLILib {

using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;
using System.Runtime.CompilerServices;

    /// <summary>
    /// This uses the same scope GUID as the attendance-area handler, so type equivalence matches it
    /// through that GUID and this exact full name. Changing the identifier string breaks that
    /// match.
    /// </summary>
    [TypeIdentifier("b8016941-2ce9-11d5-89a6-0048545588b2", "RACLILib._IRaCliConnectionEvents_ServerAscWorkResultEventHandler")]
public delegate void _IRaCliConnectionEvents_ServerAscWorkResultEventHandler (
    [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 ID, 
    [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 Param1, 
    [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 Error, 
    [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] 
            String TextInfo);
}
