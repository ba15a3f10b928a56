/*
 * Uploads an offline unit's log bytes together with its id, address, sync stamp, hardware
 * revision, reader options and bootloader and firmware numbers.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    [DataContract]
    public class OfflineUnitBinaryLogDataRequest : RequestBase
    {
        public OfflineUnitBinaryLogDataRequest()
            : base()
        { }

        [DataMember(IsRequired = true)] public int OfflineUnitId;

        [DataMember(IsRequired = true)] public int OfflineUnitAddress;

        [DataMember(IsRequired = true)] public byte[] LogData;

        [DataMember(IsRequired = true)] public string SyncStamp;

        [DataMember(IsRequired = true)] public int HardwareRevision;

        [DataMember(IsRequired = true)]
        public string ReaderOptions { get; set; }

        [DataMember(IsRequired = true)]
        public int BootloaderVersion { get; set; }

        [DataMember(IsRequired = true)]
        public int FirmwareVersion { get; set; }

        /// <summary>
        /// Sent as a separate required value next to LogData rather than taken from the array's own
        /// length.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int LogDataLength { get; set; }
    }
}
