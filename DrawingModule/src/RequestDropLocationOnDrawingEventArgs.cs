/*
 * Event data holding one settable point, the drop location on a drawing.
 */
using System;
using System.Windows;

namespace DaldaLia.M5.Desktop
{
    internal class RequestDropLocationOnDrawingEventArgs : EventArgs
    {
        internal Point DropLocationOnDrawing { get; set; }
    }
}
