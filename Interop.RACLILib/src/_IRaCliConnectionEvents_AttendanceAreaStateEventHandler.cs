/*
 * Declares the delegate a managed handler must match to receive one COM connection event. The
 * unmanaged caller passes eight 32-bit integers and then one BSTR string, all marked in-only, and
 * the handler returns nothing.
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
    /// TypeIdentifier gives this delegate an identity made of a scope GUID and a name, so the
    /// runtime treats it as equivalent to any type in another assembly with the same pair. The
    /// bt-prefixed values are marshalled as full I4 integers rather than as booleans, so a handler
    /// should not assume they are only 0 or 1. The string parameter arrives as a BSTR that is
    /// converted to a managed String.
    /// </summary>
    [TypeIdentifier("b8016941-2ce9-11d5-89a6-0048545588b2", "RACLILib._IRaCliConnectionEvents_AttendanceAreaStateEventHandler")]
    public delegate void _IRaCliConnectionEvents_AttendanceAreaStateEventHandler (
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 MoveZoneNumber, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 btLevelNotZero, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 btLevelHigh, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 btMaxStayTimeAlarm, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 btStoppedCount, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 btStoppedAntipassback, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 dwCount, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.I4)] 
            Int32 dwTotalInCount, 
        [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] 
            String bstrZeroTime);
}
