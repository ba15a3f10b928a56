using System;

namespace DaldaLia.M5.ODM.USB.MessageData
{
    /// <summary>
    /// The data of GetDevicePropertiesResponse for one device of the reader: DeviceCount, HardwareVersion,
    /// FirmwareVersion, BootloaderVersion (UInt16 LE each), IsFirmwareOk.
    /// </summary>
    public class DeviceProperties
    {
        internal DeviceProperties(byte[] data)
        {
            DeviceCount = data[0];
            HardwareVersion = BitConverter.ToUInt16(data, 1);
            FirmwareVersion = BitConverter.ToUInt16(data, 3);
            BootloaderVersion = BitConverter.ToUInt16(data, 5);
            IsFirmwareOk = data[7] != 0;
        }

        public int DeviceCount { get; private set; }
        public ushort HardwareVersion { get; private set; }
        public ushort FirmwareVersion { get; private set; }
        public int BootloaderVersion { get; private set; }
        public bool IsFirmwareOk { get; private set; }
    }
}
