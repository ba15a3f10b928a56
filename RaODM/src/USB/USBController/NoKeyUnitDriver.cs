using System;
using System.Collections.Generic;
using System.IO;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.USB.MessageData;

namespace DaldaLia.M5.ODM.USB.USBController
{
    /// <summary>
    /// Talks to an offline reader over its HID report stream. Every request is one message with the next sequence
    /// number; the reader answers each with one message of the same sequence number, or with Abort, which throws
    /// CommunicationAbortedException for the request's type. A blob (identification, deployment, settings, log
    /// request, factory reset, firmware) goes as a start message (length UInt32 LE, identity index) answered by Ack,
    /// then WriteData (BffWriteData for firmware) messages of up to 32 bytes, each answered by Ack but the last,
    /// which the reader answers with WriteSuccess whose first data byte is 1 when it accepted the blob.
    /// </summary>
    public class NoKeyUnitDriver
    {
        private static readonly byte[] NoData = new byte[0];

        private readonly ILogger _logger;
        private readonly object _syncRoot = new object();
        private Stream _stream;
        private ushort _sequenceNumber;

        public NoKeyUnitDriver(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsConnected
        {
            get { return _stream != null; }
        }

        /// <summary>
        /// Opens the reader and checks that it answers Sync.
        /// </summary>
        public bool Connect(UsbHidDeviceInfo device)
        {
            Disconnect();
            if (device == null)
            {
                return false;
            }
            try
            {
                _stream = device.Open();
                if (Request(MessageType.Sync, NoData, MessageType.Sync) != null)
                {
                    _logger.Info("Connected to " + device.DevicePath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            Disconnect();
            return false;
        }

        public void Disconnect()
        {
            lock (_syncRoot)
            {
                if (_stream == null)
                {
                    return;
                }
                _stream.Dispose();
                _stream = null;
            }
        }

        public ReaderStatus GetStatus()
        {
            var reply = Request(MessageType.GetStatus, NoData, MessageType.GetStatusResponse);
            return reply == null ? null : new ReaderStatus(reply.Data);
        }

        public ReaderStatusExt1 GetStatusExt1()
        {
            var reply = Request(MessageType.GetStatusExt1, NoData, MessageType.GetStatusResponseExt1);
            return reply == null ? null : new ReaderStatusExt1(reply.Data);
        }

        public DeviceProperties GetDeviceProperties(int index)
        {
            var reply = Request(MessageType.GetDeviceProperties, new[] { (byte)index }, MessageType.GetDevicePropertiesResponse);
            return reply == null ? null : new DeviceProperties(reply.Data);
        }

        public DeviceRtcTime GetDeviceRtcTime()
        {
            var reply = Request(MessageType.GetDeviceRtcTime, NoData, MessageType.GetDeviceRtcTimeResponse);
            return reply == null ? null : new DeviceRtcTime(reply.Data);
        }

        public bool Identify(byte[] identificationData)
        {
            return IdentifyGen2(identificationData, 0);
        }

        public bool IdentifyGen2(byte[] identificationData, int identityIndex)
        {
            return IsAccepted(WriteBlob(MessageType.Identify, identificationData, identityIndex));
        }

        public bool SetSystemTime(RealTimeClockData time)
        {
            return Request(MessageType.SetRealTimeClock, time.ToBytes(), MessageType.Ack) != null;
        }

        public bool DeployDevice(byte[] deploymentData)
        {
            return DeployDeviceGen2(deploymentData, 0);
        }

        public bool DeployDeviceGen2(byte[] deploymentData, int identityIndex)
        {
            return IsAccepted(WriteBlob(MessageType.ConveyDeviceCode, deploymentData, identityIndex));
        }

        public bool UpdateDevice(byte[] updateData)
        {
            return UpdateDeviceGen2(updateData, 0);
        }

        public bool UpdateDeviceGen2(byte[] updateData, int identityIndex)
        {
            return IsAccepted(WriteBlob(MessageType.WriteStart, updateData, identityIndex));
        }

        public byte[] UploadLogData(byte[] logDataRequest, out int logDataLength)
        {
            return UploadLogDataGen2(logDataRequest, out logDataLength, 0);
        }

        /// <summary>
        /// The log request goes as a blob after ReadStart; an accepting WriteSuccess carries the log's length and
        /// then the number of bytes that carry it, encrypted (UInt32 LE each, after the result byte). The log is read
        /// with ReadData messages and confirmed with ReadSuccess.
        /// Null when the reader refuses the request or the exchange fails.
        /// </summary>
        public byte[] UploadLogDataGen2(byte[] logDataRequest, out int logDataLength, int identityIndex)
        {
            logDataLength = 0;
            var accepted = WriteBlob(MessageType.ReadStart, logDataRequest, identityIndex);
            if (!IsAccepted(accepted))
            {
                return null;
            }
            var length = BitConverter.ToInt32(accepted.Data, 5);
            var log = new List<byte>(length);
            while (log.Count < length)
            {
                var reply = Request(MessageType.ReadData, NoData, MessageType.ReadData);
                if (reply == null || reply.Data.Length == 0)
                {
                    return null;
                }
                log.AddRange(reply.Data);
            }
            if (Request(MessageType.ReadSuccess, NoData, MessageType.Ack) == null)
            {
                return null;
            }
            logDataLength = BitConverter.ToInt32(accepted.Data, 1);
            return log.ToArray();
        }

        public bool StartApplication()
        {
            return Request(MessageType.StartApplication, NoData, MessageType.Ack) != null;
        }

        public bool UpdateFirmware(byte[] bffFile)
        {
            return IsAccepted(WriteBlob(MessageType.BffWriteStart, bffFile, 0));
        }

        public bool FactoryReset(byte[] factoryResetData)
        {
            return FactoryResetGen2(factoryResetData, 0);
        }

        /// <summary>
        /// The reset blob goes after FactoryReset; once accepted, FactoryResetPerform makes the reader reset.
        /// </summary>
        public bool FactoryResetGen2(byte[] factoryResetData, int identityIndex)
        {
            return IsAccepted(WriteBlob(MessageType.FactoryReset, factoryResetData, identityIndex)) &&
                Request(MessageType.FactoryResetPerform, NoData, MessageType.Ack) != null;
        }

        private static bool IsAccepted(Message writeSuccess)
        {
            return writeSuccess != null && writeSuccess.Data.Length > 0 && writeSuccess.Data[0] == 1;
        }

        /// <summary>
        /// Sends a blob as described on the class; returns the reader's WriteSuccess, or null.
        /// </summary>
        private Message WriteBlob(MessageType startType, byte[] blob, int identityIndex)
        {
            var start = new byte[5];
            Array.Copy(BitConverter.GetBytes(blob.Length), start, 4);
            start[4] = (byte)identityIndex;
            var dataType = startType == MessageType.BffWriteStart ? MessageType.BffWriteData : MessageType.WriteData;
            var reply = Exchange(startType, start);
            for (var offset = 0; offset < blob.Length; offset += Message.DataLength)
            {
                if (reply == null || reply.Header.MessageType != MessageType.Ack)
                {
                    return null;
                }
                var chunk = new byte[Math.Min(Message.DataLength, blob.Length - offset)];
                Array.Copy(blob, offset, chunk, 0, chunk.Length);
                reply = Exchange(dataType, chunk);
            }
            return reply != null && reply.Header.MessageType == MessageType.WriteSuccess ? reply : null;
        }

        private Message Request(MessageType type, byte[] data, MessageType expectedReply)
        {
            var reply = Exchange(type, data);
            if (reply != null && reply.Header.MessageType != expectedReply)
            {
                _logger.Error(type + " answered by " + reply.Header.MessageType);
                return null;
            }
            return reply;
        }

        /// <summary>
        /// One request and its answer; null when not connected or the answer is damaged or out of sequence.
        /// </summary>
        private Message Exchange(MessageType type, byte[] data)
        {
            Message reply;
            lock (_syncRoot)
            {
                if (_stream == null)
                {
                    return null;
                }
                var request = new Message(HidReportId.Request, new MessageHeader(type, ++_sequenceNumber, (byte)data.Length), data);
                _logger.Debug("Send    " + request.Header);
                _stream.Write(request.ToBytes(), 0, Message.TotalLength);
                var bytes = new byte[Message.TotalLength];
                if (_stream.Read(bytes, 0, bytes.Length) != Message.TotalLength)
                {
                    _logger.Error("Short answer to " + type);
                    return null;
                }
                reply = Message.FromBytes(bytes);
                if (!Message.VerifyCrc(reply, bytes) || reply.Header.SequenceNumber != request.Header.SequenceNumber)
                {
                    _logger.Error("Damaged or out-of-sequence answer to " + type);
                    return null;
                }
                _logger.Debug("Receive " + reply.Header);
            }
            if (reply.Header.MessageType == MessageType.Abort)
            {
                throw new CommunicationAbortedException(type);
            }
            return reply;
        }
    }
}
