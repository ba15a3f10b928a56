/*
 * Checks the USB message framing. A Message with report id, header and 32 data bytes encodes to 49
 * bytes and decodes to the same fields, and VerifyCrc detects a single flipped bit. Short data
 * keeps its length with the rest of the data area zero-filled, and a 48-byte buffer is refused.
 * BffHeader decodes the fields of a firmware file header and refuses a 31-byte file.
 */
using System;
using System.Linq;
using DaldaLia.M5.ODM.USB;
using Xunit;

namespace ODM.Tests
{
    public class MessageTests
    {
        [Fact]
        public void A_message_survives_encoding_with_its_crc_and_a_changed_byte_fails_the_check()
        {
            var data = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            foreach (var type in new[] { MessageType.WriteData, MessageType.ForceSyncMessage })
            {
                // 0xFFFE checks that the sequence number survives as a 16-bit value near its top;
                // both message types go through the same encoding.
                var bytes = new Message(HidReportId.Request, new MessageHeader(type, 0xFFFE, 32), data).ToBytes();
                var decoded = Message.FromBytes(bytes);

                Assert.Equal(49, bytes.Length);
                Assert.Equal(HidReportId.Request, decoded.ReportId);
                Assert.Equal(type, decoded.Header.MessageType);
                Assert.Equal(0xFFFE, decoded.Header.SequenceNumber);
                Assert.Equal(data, decoded.Data);
                Assert.True(Message.VerifyCrc(decoded, bytes));

                // Flipping the lowest bit of byte 40 must make the decoded message and the raw
                // bytes disagree on the CRC.
                bytes[40] ^= 0x01;
                Assert.False(Message.VerifyCrc(Message.FromBytes(bytes), bytes));
            }
        }

        [Fact]
        public void Short_data_is_kept_at_its_length_and_the_rest_of_the_report_is_zero()
        {
            var bytes = new Message(HidReportId.Response, new MessageHeader(MessageType.GetStatus, 7, 3), new byte[] { 9, 8, 7 }).ToBytes();
            var decoded = Message.FromBytes(bytes);

            Assert.Equal(new byte[] { 9, 8, 7 }, decoded.Data);
            // RawData holds the full data area, and every byte after the three given ones must be
            // zero.
            Assert.True(decoded.RawData.Skip(3).All(b => b == 0));
            // One byte short of the 49-byte report is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => Message.FromBytes(new byte[48]));
        }

        [Fact]
        public void A_bff_header_gives_its_fields_and_a_short_file_is_refused()
        {
            var file = new byte[40];
            Array.Copy(System.Text.Encoding.UTF8.GetBytes("BFF001"), file, 6);
            // Byte 6 is the BFF version and byte 7 the unit type read by IsNoKeyLockR and
            // IsNoKeyOffline.
            file[6] = 2;
            file[7] = 0x87;
            // Bytes 8 and 9 give hardware 3 + 2 * 100 = 203, and bytes 10 and 11 give software 7 +
            // 1 * 100 = 107.
            file[8] = 3;
            file[9] = 2;
            file[10] = 7;
            file[11] = 1;
            // BitConverter writes in native byte order; the packet count goes at offset 12 and the
            // CRC-32 at offset 28.
            Array.Copy(BitConverter.GetBytes(12u), 0, file, 12, 4);
            Array.Copy(BitConverter.GetBytes(0xCAFEBABEu), 0, file, 28, 4);

            var header = new BffHeader();
            Assert.True(header.Decode(file));
            Assert.Equal("BFF001", header.Id);
            Assert.Equal(2, header.BffVersion);
            Assert.True(header.IsNoKeyLockR());
            Assert.False(header.IsNoKeyOffline());
            Assert.Equal(203, header.HwVersion);
            Assert.Equal(107, header.SwVersion);
            Assert.Equal(12u, header.PacketCount);
            Assert.Equal(0xCAFEBABEu, header.Crc32);

            var shortFile = new BffHeader();
            Assert.False(shortFile.Decode(new byte[31]));
            Assert.NotNull(shortFile.ErrorMessage);
        }
    }
}
