using System;

namespace DaldaLia.M5.Desktop.DialogPopup
{
    public interface IModalPopup
    {
        /// <summary>
        /// Raised by the view to end the popup; its arguments carry the final result.
        /// </summary>
        event EventHandler<PopupClosedEventArgs> Close;
        /// <summary>
        /// Called once the popup is on screen.
        /// </summary>
        void Displayed();
        void Closing();
        PopupResult PopupResult { get; set; }
        /// <summary>
        /// Runs the command for the modal popup's Ok button.
        /// </summary>
        void OkCommand();

    }
}
