/*
 * Carries a show flag and a value for progress-bar change events.
 */
using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class ProgressBarEventArgs : EventArgs
    {
        public bool ProgressBarShow { get; set; }
        public double ProgressBarValue { get; set; }
    }
}
