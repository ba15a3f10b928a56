/*
 * Declares a COM recordset interface, identified by its GUID, whose members the runtime forwards
 * to the COM object. With ComImport and TypeIdentifier it is an embedded interop type matched to
 * the real COM type by that GUID, so the GUID and member signatures must stay as they are.
 */
using ADODB;
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RACLILib
{
    /// <summary>
    /// <para>Type: Interface</para>
    /// <para>IID: {CB54C7A1-2D8C-11D5-89A6-0048545588B2}</para>
    /// </summary>
    [Guid("CB54C7A1-2D8C-11D5-89A6-0048545588B2")]
    [DefaultMember("Fields")]
    [TypeIdentifier]
    [ComImport]
    public interface IRaCliRecordset
    {
        /// <summary>
        /// If CursorType and LockType are left out, the call uses a forward-only cursor with
        /// optimistic locking.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Open([In, Optional, MarshalAs(UnmanagedType.Struct)] object Source, [In, Optional, MarshalAs(UnmanagedType.Interface)] RaCliConnection ActiveConnection, [In] CursorTypeEnum CursorType = CursorTypeEnum.adOpenForwardOnly, [In] LockTypeEnum LockType = LockTypeEnum.adLockOptimistic, [In] int Options = -1);
        [DispId(0)]
        RaCliCollections Fields
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(6)]
        bool EOF
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void MoveNext();
        /// <summary>
        /// ActiveConnection and StoredProcedure declare only setters, so their values cannot be
        /// read back through this interface.
        /// </summary>
        [DispId(11)]
        RaCliConnection ActiveConnection
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
            [param: In, MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(14)]
        string StoredProcedure
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Type defaults to adEmpty, Direction to adParamInput and Size to 0, and Value is
        /// marshalled as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void NewParameter([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string Name, [In, Optional, DefaultParameterValue(DataTypeEnum.adEmpty)] DataTypeEnum Type, [In, Optional, DefaultParameterValue(ParameterDirectionEnum.adParamInput)] ParameterDirectionEnum Direction, [In, Optional, DefaultParameterValue(0)] int Size, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Value);
        /// <summary>
        /// Takes the same cursor and lock defaults as Open.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        void ExecuteStoredProc([In, Optional, MarshalAs(UnmanagedType.Interface)] RaCliConnection ActiveConnection, [In] CursorTypeEnum CursorType = CursorTypeEnum.adOpenForwardOnly, [In] LockTypeEnum LockType = LockTypeEnum.adLockOptimistic, [In] int Options = -1);
    }
}
