using System;

namespace DaldaLia.M5.ODM.USB.MessageData
{
    /// <summary>
    /// The data of GetDeviceRtcTimeResponse: IsTimeValid, then the reader's clock. Made empty (invalid, no
    /// difference) for a reader whose clock is not read.
    /// </summary>
    public class DeviceRtcTime
    {
        public DeviceRtcTime()
        {
        }

        internal DeviceRtcTime(byte[] data)
        {
            IsTimeValid = data[0] != 0;
            CurrentDeviceTime = RealTimeClockData.ReadTime(data, 1);
            LocalDateTimeDiff = DateTime.Now.Subtract(CurrentDeviceTime);
        }

        public bool IsTimeValid { get; private set; }

        public DateTime CurrentDeviceTime { get; private set; }

        /// <summary>
        /// The computer's time less the reader's, taken when the time was read.
        /// </summary>
        public TimeSpan LocalDateTimeDiff { get; private set; }
    }
}
