/*
 * Message box results, and a popup that holds its result and raises MessageBoxClosing.
 */
using System;

namespace DaldaLia.M5.Desktop.MessageBoxPopup
{
    public enum MessageBoxResult
    {
        Ok,
        Yes,
        No,
        Cancel
    }

    public interface IMessagePopup
    {
        event EventHandler<EventArgs> MessageBoxClosing;
        MessageBoxResult MessageBoxResult { get; set; }
    }
}
