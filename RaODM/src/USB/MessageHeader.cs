/*
 * Holds the decoded or to-be-sent header fields of a Message; ToString gives a fixed-width line
 * for logs.
 */
using System;

namespace DaldaLia.M5.ODM.USB
{
    public class MessageHeader
    {
        public MessageType MessageType { get; private set; }

        public UInt16 SequenceNumber { get; private set; }

        public UInt32 Crc { get; private set; }

        public byte DataLength { get; private set; }

        /// <summary>
        /// Leaves Crc at 0; ToBytes computes the real CRC itself.
        /// </summary>
        public MessageHeader(MessageType messageType, UInt16 sequenceNumber, byte dataLength)
        {
            this.MessageType = messageType;
            SequenceNumber = sequenceNumber;
            DataLength = dataLength;
        }

        public MessageHeader(MessageType messageType, UInt16 sequenceNumber, byte dataLength, UInt32 crc)
        {
            this.MessageType = messageType;
            SequenceNumber = sequenceNumber;
            DataLength = dataLength;
            Crc = crc;
        }

        public override string ToString()
        {
            // Type name upper-cased and padded to 20 characters, sequence number zero-padded to
            // five digits, e.g. 42 becomes 00042.
            return this.MessageType.ToString().ToUpper().PadRight(20) +
                " SequenceNumber=" + SequenceNumber.ToString("D5") +
                ", DataLength=" + DataLength.ToString();
        }
    }
}
