// Stand-in for the HID report stream of an offline reader on USB (the real one is HidSharp's HidStream on the
// reader's device path). The ODM's UsbHidDeviceController opens it when no reader is on USB and this assembly lies
// beside the program; each handle talks to the reader on the cable, StandInReader.Current.
using System;
using System.Collections.Generic;
using System.IO;

namespace NoKeyReaderStandIn
{
    public class StandInReaderStream : Stream
    {
        private readonly StandInReader _reader = StandInReader.Current;
        private readonly Queue<byte[]> _answers = new Queue<byte[]>();

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// One report to the reader; its answer waits for the next Read.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            var report = new byte[count];
            Array.Copy(buffer, offset, report, 0, count);
            _answers.Enqueue(_reader.Answer(report));
        }

        /// <summary>
        /// The reader's next report; like a HID stream with no report to read, it times out when none is waiting.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_answers.Count == 0)
            {
                throw new TimeoutException("The reader sent no report");
            }
            var answer = _answers.Dequeue();
            var length = Math.Min(count, answer.Length);
            Array.Copy(answer, 0, buffer, offset, length);
            return length;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
