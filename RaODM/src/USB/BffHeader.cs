/*
 * Parses the fixed 32-byte header at the start of a bff firmware image into read-only properties,
 * either from a file path or from bytes already in memory. Decode fills every field from fixed
 * offsets in one pass. The two unit-type checks read the decoded byte 7, and ToString renders the
 * decoded values for logging.
 */
using System;
using System.Text;
using System.IO;
using System.Resources;

namespace DaldaLia.M5.ODM.USB
{
    class BffHeader
    {
        /// <summary>
        /// Minimum input length; bytes past offset 31 are never read here.
        /// </summary>
        const int HEADER_SIZE = 32;

        public string Id { get; private set; }

        public UInt16 BffVersion { get; private set; }

        public UInt16 UnitType { get; private set; }

        public UInt16 HwVersion { get; private set; }

        public UInt16 SwVersion { get; private set; }

        public UInt32 PacketCount { get; private set; }

        public string Reserved { get; private set; }

        public UInt32 Crc32 { get; private set; }

        public string ErrorMessage { get; private set; }

        public BffHeader() { }

        public bool Decode(string filePath)
        {
            return Decode(File.ReadAllBytes(filePath));
        }

        public bool Decode(byte[] firmware)
        {
            // Only a too-short input fails; the Id, versions and CRC are not checked.
            if (firmware.Length < HEADER_SIZE)
            {
                ErrorMessage = "Header length of bff-file is invalid";
                return false;
            }

            byte[] tmp = new byte[6];
            Array.Copy(firmware, tmp, 6);
            Id = System.Text.Encoding.UTF8.GetString(tmp);
            BffVersion = firmware[6];
            UnitType = firmware[7];
            // Low byte plus high byte times 100, so bytes 3 and 2 give 203.
            HwVersion = (UInt16)(firmware[8] + (firmware[9] * 100));
            SwVersion = (UInt16)(firmware[10] + (firmware[11] * 100));
            PacketCount = BitConverter.ToUInt32(firmware, 12);

            byte[] reserved = new byte[12];
            Array.Copy(firmware, 16, reserved, 0, 12);
            // Kept as BitConverter's hyphen-separated hex text for display.
            Reserved = BitConverter.ToString(reserved);
            Crc32 = BitConverter.ToUInt32(firmware, 28);

            return true;
        }

        public bool IsNoKeyOffline() => UnitType == 0x80;
        public bool IsNoKeyLockR() => UnitType == 0x87;

        public override string ToString()
        {
            // X4 pads the CRC to at least four hex digits; larger values print all their digits.
            string str = "BffHeader " + HEADER_SIZE.ToString() + " bytes, " +
                "Id=" + Id +
                " BffVersion=" + BffVersion.ToString() +
                " UnitType=" + UnitType.ToString() +
                " HwVersion=" + HwVersion.ToString() +
                " SwVersion=" + SwVersion.ToString() +
                " PacketCount=" + PacketCount.ToString() +
                " Reserved=" + Reserved +
                " Crc32=0x" + Crc32.ToString("X4");

            return str;
        }
    }
}
