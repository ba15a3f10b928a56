/*
 * Event data for a message-box request: title, text and buttons are fixed at construction, while
 * Response stays settable so a handler can return the answer.
 */
using System;
using DaldaLia.M5.Desktop.MessageBoxPopup;

namespace DaldaLia.M5.Desktop
{
    public class ShowMessageBoxEventArgs : EventArgs
    {
        public ShowMessageBoxEventArgs(string messageBoxTitle, string message, DialogBoxButton buttons)
        {
            MessageBoxTitle = messageBoxTitle;
            Message = message;
            Buttons = buttons;
        }

        public string MessageBoxTitle { get; private set; }
        public string Message { get; private set; }
        public DialogBoxButton Buttons { get; private set; }

        public MessageBoxResult Response { get; set; }
    }
}
