/*
 * Event data carrying one system time value for its handlers.
 */
using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class SystemTimeEventArgs : EventArgs
    {
        public DateTime SystemTime { get; set; }
    }
}
