/*
 * Lets a modeless popup view report that it closed, with its result.
 */
using System;

namespace DaldaLia.M5.Desktop.DialogPopup
{
    public interface IModelessPopup
    {
        event EventHandler<PopupClosedEventArgs> Close; 
    }
}
