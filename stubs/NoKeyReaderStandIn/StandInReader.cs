// Stand-in for an offline door reader on USB (outside hardware, not in the tree): a first-generation reader, or a
// second-generation one (extended status, ten identity slots). It answers the ODM's 49-byte HID reports as the
// reader would: report id, 16-byte header (type, sequence number, data length, CRC-32 over the report with the CRC
// field zeroed) and up to 32 data bytes; every request gets one answer of the same sequence number, Abort for what
// it refuses. Blobs come as a start message (length, identity index) and data messages; the last is answered by
// WriteSuccess with 1 (accepted) or 0. The server-made blobs are opaque here: a deployed second-generation reader
// accepts the identification it was deployed under in that slot; a first-generation one accepts any. The log it
// hands over is its recorded events in the blocks that the service's upload decodes, encrypted with the key it was
// given at deployment (Key, Iv).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using SystemResources;

namespace NoKeyReaderStandIn
{
    public class StandInReader
    {
        private const ushort Ack = 0x00, Abort = 0x01, Sync = 0x02, GetStatus = 0x03, GetStatusResponse = 0x04,
            WriteSuccess = 0x05, SetRealTimeClock = 0x06, StartApplication = 0x09, GetStatusExt1 = 0x14,
            GetStatusResponseExt1 = 0x15, GetDeviceProperties = 0x16, GetDevicePropertiesResponse = 0x17,
            GetDeviceRtcTime = 0x18, GetDeviceRtcTimeResponse = 0x19, Identify = 0x64, WriteStart = 0xC8,
            WriteData = 0xC9, BffWriteStart = 0xCA, BffWriteData = 0xCB, ReadStart = 0xCC, ReadData = 0xCD,
            ReadSuccess = 0xCE, FactoryReset = 0x12C, ConveyDeviceCode = 0x1F8, FactoryResetPerform = 0x1FA;
        private const byte ResponseReportId = 0x02;
        private static readonly byte[] NoData = new byte[0];

        private readonly byte[][] _identities = new byte[10][];
        private bool _authorized;
        private int _identifiedIndex = -1;
        private byte[] _identifiedData;
        private ushort _transfer;
        private int _transferLength;
        private int _transferIndex;
        private List<byte> _received;
        private bool _resetAccepted;
        private byte[] _readBuffer;
        private int _readOffset;
        private int _readEvents;

        /// <summary>
        /// The reader on the cable; a test plugs in another by setting it before the ODM opens the reader.
        /// </summary>
        public static StandInReader Current { get; set; } = new StandInReader();

        public bool SecondGeneration { get; set; }
        public ushort Address { get; set; } = 1;
        public ushort FirmwareVersion { get; set; } = 130;
        public ushort HardwareRevision { get; set; } = 2;
        public ushort BootloaderVersion { get; set; } = 1;
        public bool HasKeyboard { get; set; } = true;
        public uint OperationCount { get; set; }

        public bool IsDeployed { get; private set; }
        /// <summary>
        /// Second generation: a deployment or reset waits for StartApplication.
        /// </summary>
        public bool IsPending { get; private set; }
        public bool IsConfigMode { get; private set; }
        public bool FirmwareValid { get; private set; } = true;
        public bool IsTimeValid { get; private set; }
        public TimeSpan ClockOffset { get; private set; }
        public byte[] DeploymentData { get; private set; }
        public byte[] UpdateData { get; private set; }
        /// <summary>
        /// Eight bytes an event: message type (UInt16), two zero bytes, the reader's time in seconds since 2000.
        /// </summary>
        public List<byte> Log { get; } = new List<byte>();

        /// <summary>
        /// The AES-128 key of the log: the domain's key for a first-generation reader, one of the unit's keys for a
        /// second-generation one. A reader gets it with its deployment; the RaServer stand-in's deployment blob does
        /// not carry it, so whoever deploys the stand-in hands it over here. Without it the log request is refused.
        /// </summary>
        public byte[] Key { get; set; }

        /// <summary>
        /// The CBC initial vector that readers and the service share (the service's appSetting OfflineUnitAesIv).
        /// </summary>
        public byte[] Iv { get; set; }

        private DateTime Clock => DateTime.Now.Add(ClockOffset);

        public byte[] Answer(byte[] report)
        {
            if (report.Length != 49)
            {
                return Frame(Abort, 0, NoData);
            }
            var sequenceNumber = BitConverter.ToUInt16(report, 7);
            var check = (byte[])report.Clone();
            Array.Clear(check, 13, 4);
            if (Crc32.CalculateCrc(check) != BitConverter.ToUInt32(report, 13) || report[9] > 32)
            {
                return Frame(Abort, sequenceNumber, NoData);
            }
            var data = new byte[report[9]];
            Array.Copy(report, 17, data, 0, data.Length);
            byte[] answer = NoData;
            var answerType = Handle(BitConverter.ToUInt16(report, 5), data, ref answer);
            return Frame(answerType, sequenceNumber, answer);
        }

        private ushort Handle(ushort type, byte[] data, ref byte[] answer)
        {
            switch (type)
            {
                case Sync:
                    _authorized = false;
                    _identifiedIndex = -1;
                    _transfer = 0;
                    _readBuffer = null;
                    return Sync;
                case GetStatus:
                    answer = StatusData();
                    return GetStatusResponse;
                case GetStatusExt1 when SecondGeneration:
                    var flags = (IsConfigMode ? 0x01 : 0) | (IsDeployed && !IsPending ? 0x02 : 0) | (IsDeployed && IsPending ? 0x04 : 0) |
                        (!IsDeployed && !IsPending ? 0x08 : 0) | (!IsDeployed && IsPending ? 0x10 : 0);
                    answer = new byte[] { (byte)flags, 1, 135 }.Concat(BitConverter.GetBytes(Address)).Concat(BitConverter.GetBytes(OperationCount)).ToArray();
                    return GetStatusResponseExt1;
                case GetDeviceProperties when SecondGeneration:
                    answer = new byte[] { 1 }.Concat(BitConverter.GetBytes(HardwareRevision)).Concat(BitConverter.GetBytes(FirmwareVersion))
                        .Concat(BitConverter.GetBytes(BootloaderVersion)).Concat(new[] { (byte)(FirmwareValid ? 1 : 0) }).ToArray();
                    return GetDevicePropertiesResponse;
                case GetDeviceRtcTime when SecondGeneration:
                    answer = new[] { (byte)(IsTimeValid ? 1 : 0) }.Concat(ClockBytes()).ToArray();
                    return GetDeviceRtcTimeResponse;
                case SetRealTimeClock:
                    if (data.Length < 7 || (IsDeployed && !(SecondGeneration ? _identifiedIndex >= 0 : _authorized)))
                    {
                        return Abort;
                    }
                    ClockOffset = new DateTime(2000 + data[5], data[4], data[3], data[2], data[1], data[0]).Subtract(DateTime.Now);
                    IsTimeValid = true;
                    AddLog(type);
                    return Ack;
                case StartApplication:
                    IsConfigMode = false;
                    IsPending = false;
                    AddLog(type);
                    return Ack;
                case Identify:
                case ConveyDeviceCode:
                case WriteStart:
                case ReadStart:
                case FactoryReset:
                case BffWriteStart:
                    if (data.Length < 5)
                    {
                        return Abort;
                    }
                    _transfer = type;
                    _transferLength = BitConverter.ToInt32(data, 0);
                    _transferIndex = data[4];
                    _received = new List<byte>();
                    IsConfigMode = true;
                    if (type == BffWriteStart)
                    {
                        // The running image is erased before the new one is written.
                        FirmwareValid = false;
                    }
                    return _transferLength == 0 ? Finish(ref answer) : Ack;
                case WriteData:
                case BffWriteData:
                    if (_transfer == 0 || (type == BffWriteData) != (_transfer == BffWriteStart))
                    {
                        return Abort;
                    }
                    _received.AddRange(data);
                    return _received.Count < _transferLength ? Ack : Finish(ref answer);
                case ReadData when _readBuffer != null:
                    answer = _readBuffer.Skip(_readOffset).Take(32).ToArray();
                    _readOffset += answer.Length;
                    return ReadData;
                case ReadSuccess when _readBuffer != null:
                    Log.RemoveRange(0, _readEvents);
                    _readBuffer = null;
                    return Ack;
                case FactoryResetPerform when _resetAccepted:
                    _resetAccepted = false;
                    IsDeployed = false;
                    IsPending = SecondGeneration;
                    DeploymentData = null;
                    UpdateData = null;
                    Array.Clear(_identities, 0, _identities.Length);
                    Log.Clear();
                    _authorized = false;
                    _identifiedIndex = -1;
                    return Ack;
                default:
                    return Abort;
            }
        }

        /// <summary>
        /// A blob is complete: act on it and answer WriteSuccess with the result (and, for a log request, the log's length
        /// and the number of bytes that carry it).
        /// </summary>
        private ushort Finish(ref byte[] answer)
        {
            var blob = _received.ToArray();
            var operation = _transfer;
            _transfer = 0;
            var identified = SecondGeneration ? _identifiedIndex == _transferIndex : _authorized;
            var accepted = false;
            var extra = NoData;
            switch (operation)
            {
                case Identify:
                    accepted = SecondGeneration
                        ? _transferIndex < _identities.Length && (!IsDeployed || (_identities[_transferIndex] ?? NoData).SequenceEqual(blob))
                        : true;
                    if (accepted)
                    {
                        _authorized = true;
                        _identifiedIndex = _transferIndex;
                        _identifiedData = blob;
                    }
                    break;
                case ConveyDeviceCode:
                    accepted = SecondGeneration ? identified : !IsDeployed || _authorized;
                    if (accepted)
                    {
                        if (SecondGeneration)
                        {
                            _identities[_transferIndex] = _identifiedData;
                            IsPending = true;
                        }
                        IsDeployed = true;
                        _authorized = true;
                        DeploymentData = blob;
                        AddLog(operation);
                    }
                    break;
                case WriteStart:
                    accepted = IsDeployed && identified;
                    if (accepted)
                    {
                        UpdateData = blob;
                        AddLog(operation);
                    }
                    break;
                case ReadStart:
                    accepted = IsDeployed && identified && Key != null;
                    if (accepted)
                    {
                        _readEvents = Log.Count;
                        int length;
                        _readBuffer = PackLog(Log.ToArray(), out length);
                        _readOffset = 0;
                        extra = BitConverter.GetBytes(length).Concat(BitConverter.GetBytes(_readBuffer.Length)).ToArray();
                    }
                    break;
                case FactoryReset:
                    accepted = !SecondGeneration || identified;
                    _resetAccepted = accepted;
                    break;
                case BffWriteStart:
                    // Header: unit type at byte 7 (0x80 first, 0x87 second generation), software version at 10-11,
                    // CRC-32 of the image after the 32-byte header at 28-31.
                    accepted = blob.Length >= 32 && blob[7] == (SecondGeneration ? 0x87 : 0x80) &&
                        Crc32.CalculateCrc(blob.Skip(32).ToArray()) == BitConverter.ToUInt32(blob, 28);
                    if (accepted)
                    {
                        FirmwareVersion = (ushort)(blob[10] + blob[11] * 100);
                        FirmwareValid = true;
                    }
                    break;
            }
            answer = new[] { (byte)(accepted ? 1 : 0) }.Concat(extra).ToArray();
            return WriteSuccess;
        }

        private byte[] StatusData()
        {
            var flags = (SecondGeneration ? 0x01 : 0) | (IsDeployed ? 0x02 : 0) | (FirmwareValid ? 0x0C : 0) |
                (IsTimeValid ? 0x10 : 0) | (HasKeyboard ? 0x20 : 0);
            return new[] { (byte)flags }.Concat(BitConverter.GetBytes(Address)).Concat(BitConverter.GetBytes(FirmwareVersion))
                .Concat(BitConverter.GetBytes(HardwareRevision)).Concat(BitConverter.GetBytes(BootloaderVersion))
                .Concat(BitConverter.GetBytes(OperationCount)).Concat(ClockBytes()).ToArray();
        }

        private byte[] ClockBytes()
        {
            var clock = Clock;
            return new[]
            {
                (byte)clock.Second, (byte)clock.Minute, (byte)clock.Hour, (byte)clock.Day, (byte)clock.Month,
                (byte)(clock.Year - 2000), (byte)(clock.IsDaylightSavingTime() ? 1 : 0)
            };
        }

        /// <summary>
        /// The log as the service's upload reads it: a 14-byte header (CRC-32 of the header, 4 random bytes, the
        /// address, CRC-32 of all events) encrypted on its own as 32 bytes, then the events in blocks of up to 32
        /// bytes (CRC-32 of the block, 4 random bytes, the address, up to 22 bytes of events) encrypted together;
        /// AES-CBC with zero padding. Its length counts the header and the blocks before encryption; no events
        /// give an empty log.
        /// </summary>
        private byte[] PackLog(byte[] events, out int length)
        {
            length = 0;
            if (events.Length == 0)
            {
                return NoData;
            }
            var random = new Random();
            var blocks = new List<byte>();
            for (var i = 0; i < events.Length; i += 22)
            {
                var block = new byte[10 + Math.Min(22, events.Length - i)];
                random.NextBytes(block);
                Array.Clear(block, 0, 4);
                Array.Copy(BitConverter.GetBytes(Address), 0, block, 8, 2);
                Array.Copy(events, i, block, 10, block.Length - 10);
                Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(block)), 0, block, 0, 4);
                blocks.AddRange(block);
            }
            length = 14 + blocks.Count;
            var header = new byte[14];
            random.NextBytes(header);
            Array.Clear(header, 0, 4);
            Array.Copy(BitConverter.GetBytes(Address), 0, header, 8, 2);
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(events)), 0, header, 10, 4);
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(header)), 0, header, 0, 4);
            Array.Resize(ref header, 32);
            return Encrypt(header).Concat(Encrypt(blocks.ToArray())).ToArray();
        }

        private byte[] Encrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Padding = PaddingMode.Zeros;
                aes.Mode = CipherMode.CBC;
                using (var encryptor = aes.CreateEncryptor(Key, Iv))
                {
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        private void AddLog(ushort type)
        {
            Log.AddRange(BitConverter.GetBytes((uint)type));
            Log.AddRange(BitConverter.GetBytes((uint)(Clock - new DateTime(2000, 1, 1)).TotalSeconds));
        }

        private static byte[] Frame(ushort type, ushort sequenceNumber, byte[] data)
        {
            var report = new byte[49];
            report[0] = ResponseReportId;
            Array.Copy(BitConverter.GetBytes(type), 0, report, 5, 2);
            Array.Copy(BitConverter.GetBytes(sequenceNumber), 0, report, 7, 2);
            report[9] = (byte)data.Length;
            Array.Copy(data, 0, report, 17, data.Length);
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(report)), 0, report, 13, 4);
            return report;
        }
    }
}
