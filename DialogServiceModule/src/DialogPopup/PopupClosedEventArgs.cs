/*
 * Carries a popup's result to Close handlers; only the constructor sets it.
 */
using System;

namespace DaldaLia.M5.Desktop.DialogPopup
{
    public class PopupClosedEventArgs : EventArgs
    {
        public PopupResult PopupResult { get; private set; }

        public PopupClosedEventArgs(PopupResult popupResult)
        {
            PopupResult = popupResult;
        }
    }
}
