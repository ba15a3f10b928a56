/*
 * Unpacks the data bytes of a GetStatusResponseExt1 reply into read-only properties. The internal
 * constructor means the properties can only be filled from reply data inside this assembly.
 */
using System;

namespace DaldaLia.M5.ODM.USB.MessageData
{
    /// <summary>
    /// The data of GetStatusResponseExt1 (second-generation readers): byte 0 flags (IsConfigMode, IsDeployCompleted,
    /// IsDeployPending, IsFactoryResetCompleted, IsFactoryResetPending from bit 0 up), ProtocolVersion, UnitType,
    /// UnitNumber (UInt16 LE), OperationCount (UInt32 LE).
    /// </summary>
    public class ReaderStatusExt1
    {
        internal ReaderStatusExt1(byte[] data)
        {
            // Byte 0 = 0x05 sets bits 0 and 2, so IsConfigMode and IsDeployPending are true and
            // the other three flags false; bits 5 to 7 are ignored.
            IsConfigMode = (data[0] & 0x01) != 0;
            IsDeployCompleted = (data[0] & 0x02) != 0;
            IsDeployPending = (data[0] & 0x04) != 0;
            IsFactoryResetCompleted = (data[0] & 0x08) != 0;
            IsFactoryResetPending = (data[0] & 0x10) != 0;
            ProtocolVersion = data[1];
            UnitType = data[2];
            // Bytes 3 and 4: 0x34, 0x12 give 0x1234 = 4660 on a little-endian machine.
            UnitNumber = BitConverter.ToUInt16(data, 3);
            // Reads bytes 5 to 8, so data shorter than 9 bytes throws instead of yielding a
            // partial status.
            OperationCount = BitConverter.ToUInt32(data, 5);
        }

        public bool IsConfigMode { get; private set; }
        public bool IsDeployCompleted { get; private set; }
        public bool IsDeployPending { get; private set; }
        public bool IsFactoryResetCompleted { get; private set; }
        public bool IsFactoryResetPending { get; private set; }
        public int ProtocolVersion { get; private set; }
        public int UnitType { get; private set; }
        public ushort UnitNumber { get; private set; }
        public uint OperationCount { get; private set; }
    }
}
