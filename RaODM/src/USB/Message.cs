/*
 * Converts messages to and from the 49-byte HID report used on the USB link: byte 0 holds the
 * report id, bytes 1-16 a header, and bytes 17-48 the payload. ToBytes fills a zeroed buffer field
 * by field and must write the CRC last, because CalculateCrc covers the whole buffer with the CRC
 * slot zeroed. FromBytes reverses this and takes the payload length from the header. VerifyCrc
 * lets a receiver compare the received bytes against the CRC that the header carried.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using SystemResources;

namespace DaldaLia.M5.ODM.USB
{
    public class Message
    {
        internal const int TotalLength = 49;
        internal const int ReportIdLength = 1;
        internal const int HeaderLength = 16;
        internal const int DataLength = 32;

        /// <summary>
        /// RawData is the same array reference as Data.
        /// </summary>
        public Message(HidReportId reportId, MessageHeader header, byte[] data)
        {
            ReportId = reportId;
            Header = header;
            Data = data;
            RawData = data;
        }
        /// <summary>
        /// Used by FromBytes: Data is trimmed to the header's length, while RawData is the full
        /// 32-byte payload area including trailing padding.
        /// </summary>
        public Message(HidReportId reportId, MessageHeader header, byte[] data, byte[] rawData)
        {
            ReportId = reportId;
            Header = header;
            Data = data;
            RawData = rawData;
        }

        public HidReportId ReportId { get; private set; }

        public MessageHeader Header { get; private set; }

        public byte[] Data { get; private set; }

        public byte[] RawData { get; private set; }

        internal static Message FromBytes(byte[] bytes)
        {
            // Runs first since it rejects a buffer that is not exactly 49 bytes; GetHeader checks
            // no length.
            HidReportId reportId = GetHidReportId(bytes);
            MessageHeader header = GetHeader(bytes);
            // A header length above 32 makes Array.Copy run past byte 48 and throw.
            byte[] data = GetData(bytes, header.DataLength);
            byte[] rawData = GetRawData(bytes);
            return new Message(reportId, header, data, rawData);
        }

        internal byte[] ToBytes()
        {
            // Each step writes into a fresh zeroed buffer, so payload bytes beyond Data.Length and
            // unused header bytes stay zero.
            byte[] bytes = CreateEmptyBuffer();
            Message.SetHidReportId(bytes, ReportId);
            Message.SetHeader(bytes, Header);
            Message.SetData(bytes, Data);
            // Must stay last: the CRC covers every byte written before it.
            Message.SetChecksum(bytes);
            return bytes;
        }

        internal static byte[] CreateEmptyBuffer()
        {
            return new byte[Message.TotalLength];
        }

        static HidReportId GetHidReportId(byte[] sourceBuffer)
        {
            if (sourceBuffer.Length != TotalLength)
            {
                throw new ArgumentException("sourceBuffer");
            }
            return (HidReportId)sourceBuffer[0];
        }

        internal static void SetHidReportId(byte[] buffer, HidReportId reportId)
        {
            if (buffer.Length != TotalLength)
            {
                throw new ArgumentException("buffer");
            }
            buffer[0] = (byte)reportId;
        }

        static MessageHeader GetHeader(byte[] buffer)
        {
            byte[] headerBytes = new byte[Message.HeaderLength];
            Array.Copy(buffer, 1, headerBytes, 0, Message.HeaderLength);

            // Offsets are relative to the header, i.e. buffer position minus 1; multi-byte values
            // use BitConverter's host byte order.
            UInt16 messageTypeValue = BitConverter.ToUInt16(headerBytes, 4);
            MessageType messageType = (MessageType)messageTypeValue;
            UInt16 sequenceNumber = (UInt16)BitConverter.ToInt16(headerBytes, 6);
            // Reads bytes 8-9 as a char and keeps only its low 8 bits as the length.
            byte dataLength = (byte)BitConverter.ToChar(headerBytes, 8);
            UInt32 crc = (uint)BitConverter.ToInt32(headerBytes, 12);
            return new MessageHeader(messageType, sequenceNumber, dataLength, crc);
        }

        internal static void SetHeader(byte[] buffer, MessageHeader header)
        {
            if (buffer.Length != TotalLength)
            {
                throw new ArgumentException("buffer");
            }

            byte[] headerBytes = new byte[Message.HeaderLength];
            byte[] randomBuffer = new byte[4];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(randomBuffer);
            }
            // Bytes 0-3 are fresh random bytes on every call, so encoding the same message twice
            // gives different bytes and a different CRC.
            Array.Copy(randomBuffer, 0, headerBytes, 0, 4);
            Array.Copy(BitConverter.GetBytes((Int16)header.MessageType), 0, headerBytes, 4, 2);
            Array.Copy(BitConverter.GetBytes(header.SequenceNumber), 0, headerBytes, 6, 2);
            headerBytes[8] = header.DataLength;
            // This slot is overwritten later by SetChecksum in ToBytes.
            Array.Copy(BitConverter.GetBytes(header.Crc), 0, headerBytes, 12, 4);
            Array.Copy(headerBytes, 0, buffer, 1, Message.HeaderLength);
        }
        static byte[] GetData(byte[] sourceBuffer, byte length)
        {
            if (sourceBuffer.Length != TotalLength)
            {
                throw new ArgumentException("sourceBuffer");
            }
            byte[] dataBuffer = new byte[length];
            Array.Copy(sourceBuffer, 17, dataBuffer, 0, length);
            return dataBuffer;
        }
        static byte[] GetRawData(byte[] sourceBuffer)
        {
            if (sourceBuffer.Length != TotalLength)
            {
                throw new ArgumentException("sourceBuffer");
            }
            byte[] dataBuffer = new byte[DataLength];
            Array.Copy(sourceBuffer, 17, dataBuffer, 0, DataLength);
            return dataBuffer;
        }

        internal static void SetData(byte[] targetBuffer, byte[] dataBuffer)
        {
            if (targetBuffer.Length != Message.TotalLength)
            {
                throw new ArgumentException("targetBuffer");
            }
            if (dataBuffer.Length > DataLength)
            {
                throw new ArgumentException("dataBuffer");
            }
            // Shorter payloads only overwrite their own length; the header's DataLength is not
            // compared with dataBuffer.Length.
            Array.Copy(dataBuffer, 0, targetBuffer, 17, dataBuffer.Length);
        }

        internal static void SetChecksum(byte[] sourceBuffer)
        {
            if (sourceBuffer.Length != Message.TotalLength)
            {
                throw new ArgumentException("sourceBuffer");
            }
            byte[] messageCrcBuffer = CreateEmptyBuffer();
            Array.Copy(sourceBuffer, messageCrcBuffer, Message.TotalLength);

            Array.Copy(BitConverter.GetBytes(CalculateCrc(messageCrcBuffer)), 0, sourceBuffer, 13, 4);
        }

        internal static UInt32 CalculateCrc(byte[] sourceBytes)
        {
            byte[] messageCrcBuffer = CreateEmptyBuffer();
            Array.Copy(sourceBytes, messageCrcBuffer, Message.TotalLength);

            // Zeroes the CRC field (buffer bytes 13-16) in a copy before hashing, so the same
            // function serves both for writing a CRC and for checking one already in place.
            Array.Copy(new byte[4], 0, messageCrcBuffer, 13, 4);
            return Crc32.CalculateCrc(messageCrcBuffer);
        }

        public static bool VerifyCrc(Message message, byte[] messageBytes)
        {
            // CalculateCrc copies the first 49 bytes of messageBytes, throwing if there are fewer.
            return (Message.CalculateCrc(messageBytes) == message.Header.Crc);
        }

    }
}
