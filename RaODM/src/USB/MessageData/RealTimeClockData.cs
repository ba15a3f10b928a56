using System;

namespace DaldaLia.M5.ODM.USB.MessageData
{
    /// <summary>
    /// A time for the reader's clock. On the wire seven bytes: second, minute, hour, day, month, year - 2000 and
    /// a daylight-saving flag; the reader reports its time in the same layout.
    /// </summary>
    public class RealTimeClockData
    {
        internal const int Length = 7;

        public RealTimeClockData(DateTime time)
            : this(time, time.IsDaylightSavingTime())
        {
        }

        public RealTimeClockData(DateTime time, bool isDaylightSavingsTime)
        {
            Time = time;
            IsDaylightSavingsTime = isDaylightSavingsTime;
        }

        public DateTime Time { get; private set; }

        public bool IsDaylightSavingsTime { get; private set; }

        internal byte[] ToBytes()
        {
            return new[]
            {
                (byte)Time.Second, (byte)Time.Minute, (byte)Time.Hour, (byte)Time.Day, (byte)Time.Month,
                (byte)(Time.Year - 2000), (byte)(IsDaylightSavingsTime ? 1 : 0)
            };
        }

        /// <summary>
        /// A clock that was never set (month 0) reads as DateTime.MinValue.
        /// </summary>
        internal static DateTime ReadTime(byte[] data, int offset)
        {
            if (data[offset + 4] == 0)
            {
                return DateTime.MinValue;
            }
            return new DateTime(2000 + data[offset + 5], data[offset + 4], data[offset + 3], data[offset + 2], data[offset + 1], data[offset]);
        }
    }
}
