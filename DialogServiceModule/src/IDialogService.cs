/*
 * Button sets for popups and message boxes, and the service that shows modal popups, modeless
 * popups, message boxes and toast messages in a given parent panel. Modal popups return a
 * PopupResult, message boxes a MessageBoxResult, and modeless popups nothing.
 */
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.Desktop.MessageBoxPopup;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop
{
    public enum PopupButton
    {
        Close,
        OkCancel,
        None,
        Abort
    }
    public enum DialogBoxButton
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        /// <summary>
        /// One button that goes on, as Ok does.
        /// </summary>
        Continue,
        /// <summary>
        /// OK has the same value as Ok, so the two names compare equal and either can be passed.
        /// </summary>
        OK = Ok
    }
    
    public interface IDialogService
    {
        /// <summary>
        /// The view must be a UIElement and an IModalPopup, so one object is both the content shown
        /// and the source of the result.
        /// </summary>
        PopupResult ShowModalPopup<TView>(Panel parentView, TView view, string dialogTitle) where TView : UIElement, IModalPopup;
        PopupResult ShowModalPopup<TView>(Panel parentView, TView view, string dialogTitle, PopupButton buttons) where TView : UIElement, IModalPopup;
        MessageBoxPopup.MessageBoxResult ShowMessageBox(Panel parentView, string messageBoxTitle, string message, DialogBoxButton buttons);
        MessageBoxPopup.MessageBoxResult ShowMessageBox(Panel parentView, string messageBoxTitle, string message);
        void ShowToastMessage(Panel parentView, string message, Point location);
        void ShowModelessPopup<TView>(Panel parentView, TView view, string dialogTitle, PopupButton buttons) where TView : UIElement, IModelessPopup;
    }
}
