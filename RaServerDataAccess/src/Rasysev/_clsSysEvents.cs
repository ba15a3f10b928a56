/*
 * Declares one COM dispatch method that fills a set of event fields through ref parameters and
 * returns a FormatedSysEv interface pointer.
 */
namespace Rasysev {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Its only member is GetFormatedSysEvent; an implementation or COM proxy must keep its DispId
    /// and parameter order, since dispatch calls identify the method by that number.
    /// </summary>
    public interface _clsSysEvents {
        
        /// <summary>
        /// Every parameter is ref with In and Out, so the callee reads the passed values and may
        /// overwrite them, and strings travel as BSTR; IsDB is marked optional with false as its
        /// default value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610809383)]
        FormatedSysEv GetFormatedSysEvent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Index, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Unit, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Tid, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int lType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Param1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Param2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int Param3, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ParamEx, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string TextParam, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int RaSystem, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] ref bool IsDB);
    }
}
