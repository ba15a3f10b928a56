/*
 * COM enumeration of event types, embedded and matched by its GUID.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace RACLILib
{
    /// <summary>
    /// <para>Type: Enum</para>
    /// <para>GUID: {B8016941-2CE9-11d5-89A6-0048545588B2}</para>
    /// </summary>
    [TypeIdentifier("b8016941-2ce9-11d5-89a6-0048545588b2", "RACLILib.RaEventType")]
    public enum RaEventType
    {
        raEvAlarm = 0x10,
        raEvInputExStatus = 0x80,
        raEvNothing = 0,
        raEvSystemEvents = 2,
        raEvTime = 1,
        raEvTimeMinute = 0x200,
        raEvUnitStatus = 0x100,
        raEvZoneState = 0x20,
        raWaitForStart = 0x40,
        /// <summary>
        /// raAll equals the bitwise OR of every other non-zero member except raEvTimeMinute:
        /// 0x100|0x80|0x40|0x20|0x10|0x2|0x1 = 0x1F3.
        /// </summary>
        raAll = 0x1f3
    }
}
