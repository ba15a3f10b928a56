using System;

namespace DaldaLia.M5.ODM.USB.MessageData
{
    /// <summary>
    /// The data of GetStatusResponse: byte 0 flags (UseStatusExt1, IsDeployed, IsFirmwareChecksumOk, FirmwareValid,
    /// IsTimeValid, HasKeyboard, HasMicroSwitch, HasElectronicCylinder from bit 0 up), then Address, FirmwareVersion,
    /// HardwareRevision, BootLoaderRevision (UInt16 LE each), DoorOpenedCount (UInt32 LE) and the reader's clock.
    /// </summary>
    public class ReaderStatus
    {
        internal ReaderStatus(byte[] data)
        {
            UseStatusExt1 = (data[0] & 0x01) != 0;
            IsDeployed = (data[0] & 0x02) != 0;
            IsFirmwareChecksumOk = (data[0] & 0x04) != 0;
            FirmwareValid = (data[0] & 0x08) != 0;
            IsTimeValid = (data[0] & 0x10) != 0;
            HasKeyboard = (data[0] & 0x20) != 0;
            HasMicroSwitch = (data[0] & 0x40) != 0;
            HasElectronicCylinder = (data[0] & 0x80) != 0;
            Address = BitConverter.ToUInt16(data, 1);
            FirmwareVersion = BitConverter.ToUInt16(data, 3);
            HardwareRevision = BitConverter.ToUInt16(data, 5);
            BootLoaderRevision = BitConverter.ToUInt16(data, 7);
            DoorOpenedCount = BitConverter.ToUInt32(data, 9);
            DeviceDateTime = RealTimeClockData.ReadTime(data, 13);
            LocalDateTimeDiff = DateTime.Now.Subtract(DeviceDateTime);
        }

        public bool UseStatusExt1 { get; private set; }
        public bool IsDeployed { get; private set; }
        public bool IsFirmwareChecksumOk { get; private set; }
        public bool FirmwareValid { get; private set; }
        public bool IsTimeValid { get; private set; }
        public bool HasKeyboard { get; private set; }
        public bool HasMicroSwitch { get; private set; }
        public bool HasElectronicCylinder { get; private set; }
        public ushort Address { get; private set; }
        public ushort FirmwareVersion { get; private set; }
        public ushort HardwareRevision { get; private set; }
        public int BootLoaderRevision { get; private set; }
        public uint DoorOpenedCount { get; private set; }
        public DateTime DeviceDateTime { get; private set; }

        /// <summary>
        /// The computer's time less the reader's, taken when the status was read.
        /// </summary>
        public TimeSpan LocalDateTimeDiff { get; private set; }
    }
}
