/*
 * Event data whose CanDrop flag a handler sets to allow a drop.
 */
using System;

namespace DaldaLia.M5.Desktop
{
    class RequestCanDropEventArgs : EventArgs
    {
        internal bool CanDrop { get; set; }
    }
}
