/*
 * Shows popups inside a caller-supplied Panel rather than in separate windows. Each view is
 * wrapped in a frame container whose header and buttons are set here, with button captions fetched
 * from the language service. The modal popup and the message box add the wrapper, then run a
 * nested dispatcher frame, so the caller blocks while the UI keeps pumping. An event from the view
 * ends that frame, and a finally block removes the wrapper and returns focus to the element that
 * had it. Modeless popups and toasts are added, and the method returns at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.Desktop.MessageBoxPopup;
using DaldaLia.M5.Desktop.ToastPopup;
using MessageBoxResult = DaldaLia.M5.Desktop.MessageBoxPopup.MessageBoxResult;

namespace DaldaLia.M5.Desktop
{
    public partial class DialogService : IDialogService
    {
        /// <summary>
        /// Each member's value is the text key passed to GetText to fetch a localized button
        /// caption.
        /// </summary>
        private enum TextTranslations
        {
            Ok = 59201,
            Close = 59200,
            Yes = 59203,
            No = 59204,
            Cancel = 59202
        }

        private readonly ILanguageService _languageService;
        /// <summary>
        /// Used here only to hand to toast views, which log when they cannot remove themselves.
        /// </summary>
        private readonly ILogger _logger;

        public DialogService(ILanguageService languageService, ILogger logger)
        {
            _languageService = languageService;
            _logger = logger;
        }

        /// <summary>
        /// Modal popup with only a Close button, which runs the view's Closing.
        /// </summary>
        public PopupResult ShowModalPopup<TView>(Panel parentView, TView view, string dialogTitle) where TView : UIElement, IModalPopup
        {
            return ShowModalPopup(parentView, view, dialogTitle, PopupButton.Close);
        }

        /// <summary>
        /// Blocks the caller, while still pumping UI messages, until the view raises Close. The frame's close
        /// button runs the view's Closing, its Ok button the view's OkCommand.
        /// </summary>
        public PopupResult ShowModalPopup<TView>(Panel parentView, TView view, string dialogTitle, PopupButton buttons) where TView : UIElement, IModalPopup
        {
            var wrappedView = WrapViewInDialogFrameContainer(view, dialogTitle, buttons, new DelegateCommand(view.Closing), view.OkCommand);
            // Captured before the popup appears so focus can return to it afterwards; null when
            // nothing in the first application window had focus.
            var returnFocusElement = FocusManager.GetFocusedElement(Application.Current.Windows[0]);
            // Passing true lets the nested loop also end when the dispatcher is asked to shut
            // down.
            var blockingFrame = new DispatcherFrame(true);
            // Stays Close if the frame ends without the view raising Close, for example on
            // dispatcher shutdown.
            var popupResult = PopupResult.Close;

            EventHandler<PopupClosedEventArgs> onPopupClosedEventHandler = (sender, e) =>
            {
                popupResult = e.PopupResult;
                blockingFrame.Continue = false;
            };

            try
            {
                // Subscribing before Displayed means a Close raised during Displayed still records
                // the result and clears Continue.
                view.Close += onPopupClosedEventHandler;
                parentView.Children.Add(wrappedView);
                view.Displayed();
                // Runs a nested message loop; the call returns only once the Close handler clears
                // Continue, or on shutdown.
                Dispatcher.PushFrame(blockingFrame);
            }
            finally
            {
                // Also runs when the view throws during display or inside the loop, so the wrapper
                // is removed and the handler detached on those exits too.
                parentView.Children.Remove(wrappedView);
                view.Close -= onPopupClosedEventHandler;
                if (returnFocusElement != null)
                {
                    returnFocusElement.Focus();
                }
            }

            return popupResult;
        }

        /// <summary>
        /// Adds the popup and returns at once; it is removed later by the view's Close event, the
        /// frame's close button or its Ok button.
        /// </summary>
        public void ShowModelessPopup<TView>(Panel parentView, TView view, string dialogTitle, PopupButton buttons) where TView : UIElement, IModelessPopup
        {
            // Declared first so closePopupAction can capture the variable, which is assigned by
            // the wrap step below before anything can close the popup.
            ViewFrameContainer wrappedView = null;

            var returnFocusElement = FocusManager.GetFocusedElement(Application.Current.Windows[0]);

            // One action serves the view's Close event, the frame's close command and the Ok
            // action, so each way out does the same removal and focus restore.
            Action closePopupAction = () =>
            {
                parentView.Children.Remove(wrappedView);
                if (returnFocusElement != null)
                {
                    returnFocusElement.Focus();
                }
            };
            EventHandler<PopupClosedEventArgs> onPopupClosedEventHandler = (sender, e) => closePopupAction();
            view.Close += onPopupClosedEventHandler;

            // The same action is passed as the Ok action, so Ok, shown only for OkCancel, simply
            // closes without producing a result.
            wrappedView = WrapViewInDialogFrameContainer(view, dialogTitle, buttons, new DelegateCommand(closePopupAction), closePopupAction);
            parentView.Children.Add(wrappedView);
        }
        
        /// <summary>
        /// Blocks like the modal popup; the result comes from the view, where the frame's button
        /// commands store it before closing.
        /// </summary>
        public MessageBoxResult ShowMessageBox(Panel parentView, string messageBoxTitle, string message, DialogBoxButton buttons)
        {
            var messageBoxView = new MessageBoxView(new MessageBoxViewModel(message));
            var wrappedView = WrapViewInMessageBoxFrameContainer(messageBoxView, messageBoxTitle, buttons);
            var returnFocusElement = FocusManager.GetFocusedElement(Application.Current.Windows[0]);
            var blockingFrame = new DispatcherFrame(true);

            EventHandler<EventArgs> onMessageBoxClosedEventHandler = (sender, e) =>
            {
                blockingFrame.Continue = false;
            };

            try
            {
                // The nested frame ends when the view raises MessageBoxClosing.
                messageBoxView.MessageBoxClosing += onMessageBoxClosedEventHandler;
                parentView.Children.Add(wrappedView);
                Dispatcher.PushFrame(blockingFrame);
            }
            finally
            {
                parentView.Children.Remove(wrappedView);
                messageBoxView.MessageBoxClosing -= onMessageBoxClosedEventHandler;
                if (returnFocusElement != null)
                {
                    returnFocusElement.Focus();
                }
            }

            // Holds the value the pressed button wrote, or the view's existing value if the loop
            // ended some other way.
            return messageBoxView.MessageBoxResult;
        }

        /// <summary>
        /// Same as the four-argument overload with a single Ok button.
        /// </summary>
        public MessageBoxResult ShowMessageBox(Panel parentView, string messageBoxTitle, string message)
        {
            return ShowMessageBox(parentView, messageBoxTitle, message, DialogBoxButton.Ok);
        }

        #region Show Popup Methods
        /// <summary>
        /// Adds a toast that dismisses itself after 3000 ms; the method neither waits nor keeps a
        /// reference.
        /// </summary>
        public void ShowToastMessage(Panel parentView, string message, Point location)
        {
            // The location becomes the left and top margin, so the toast is offset from the
            // panel's layout origin by that point.
            var toastMessageView = new ToastPopupView(_logger, message, 3000)
            {
                Margin = new Thickness(location.X, location.Y, 0, 0)
            };

            parentView.Children.Add(toastMessageView);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Sets up the frame's buttons from the PopupButton value; a value other than the three
        /// handled here leaves the container's defaults.
        /// </summary>
        private ViewFrameContainer WrapViewInDialogFrameContainer(UIElement view, string header, PopupButton buttons, ICommand closePopupCommand, Action okAction)
        {
            var wrappedView = new ViewFrameContainer()
            {
                Content = view,
                Header = header
            };

            switch (buttons)
            {
                // okAction is ignored in this case; only the close button is shown.
                case PopupButton.Close:
                    wrappedView.CloseButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Close);
                    wrappedView.ClosePopupCommand = closePopupCommand;
                    wrappedView.CloseButtonVisible = true;
                    wrappedView.OkButtonVisible = false;
                    break;

                // The close button becomes Cancel and runs closePopupCommand, while Ok runs
                // okAction wrapped in a command.
                case PopupButton.OkCancel:
                    wrappedView.CloseButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Cancel);
                    wrappedView.ClosePopupCommand = closePopupCommand;
                    wrappedView.CloseButtonVisible = true;
                    wrappedView.OkButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Ok);
                    wrappedView.OkCommand = new DelegateCommand(okAction);
                    wrappedView.OkButtonVisible = true;
                    break;

                // With no buttons, the popup can end only when the view raises Close itself.
                case PopupButton.None:
                    wrappedView.OkButtonVisible = false;
                    wrappedView.CloseButtonVisible = false;
                    break;
            }

            return wrappedView;
        }

        /// <summary>
        /// Builds one command per possible answer; each writes its result into the view before
        /// calling Close, so the value is in place when ShowMessageBox reads it.
        /// </summary>
        private MessageBoxFrameContainer WrapViewInMessageBoxFrameContainer(MessageBoxView view, string header, DialogBoxButton buttons)
        {
            var cancelCommand = new DelegateCommand(() =>
            {
                view.MessageBoxResult = MessageBoxResult.Cancel;
                view.Close();
            });

            var okCommand = new DelegateCommand(() =>
            {
                view.MessageBoxResult = MessageBoxResult.Ok;
                view.Close();
            });

            var yesCommand = new DelegateCommand(() =>
            {
                view.MessageBoxResult = MessageBoxResult.Yes;
                view.Close();
            });

            var noCommand = new DelegateCommand(() =>
            {
                view.MessageBoxResult = MessageBoxResult.No;
                view.Close();
            });

            var wrappedView = new MessageBoxFrameContainer()
            {
                Content = view,
                Header = header
            };

            switch (buttons)
            {
                // Ok and Continue share one layout: a single close button captioned Ok that
                // answers Ok.
                case DialogBoxButton.Ok:
                case DialogBoxButton.Continue:
                    wrappedView.CloseButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Ok);
                    wrappedView.ClosePopupCommand = okCommand;
                    wrappedView.CloseButtonVisible = true;
                    wrappedView.Ok1ButtonVisible = false;
                    wrappedView.Ok2ButtonVisible = false;
                    break;

                // Cancel goes on the close button and Ok on the first extra button; the second
                // extra button is hidden.
                case DialogBoxButton.OkCancel:
                    wrappedView.CloseButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Cancel);
                    wrappedView.ClosePopupCommand = cancelCommand;
                    wrappedView.Ok1ButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Ok);
                    wrappedView.Ok1Command = okCommand;
                    wrappedView.Ok1ButtonVisible = true;
                    wrappedView.Ok2ButtonVisible = false;
                    break;

                // The close button is hidden, so the box can be answered only Yes or No.
                case DialogBoxButton.YesNo:
                    wrappedView.CloseButtonVisible = false;
                    wrappedView.Ok1ButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Yes);
                    wrappedView.Ok1Command = yesCommand;
                    wrappedView.Ok1ButtonVisible = true;
                    wrappedView.Ok2ButtonText = _languageService.GetText<TextTranslations>(TextTranslations.No);
                    wrappedView.Ok2Command = noCommand;
                    wrappedView.Ok2ButtonVisible = true;
                    break;

                // All three buttons are shown: Cancel on the close button, and Yes and No on the
                // two extra ones.
                case DialogBoxButton.YesNoCancel:
                    wrappedView.CloseButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Cancel);
                    wrappedView.ClosePopupCommand = cancelCommand;
                    wrappedView.CloseButtonVisible = true;
                    wrappedView.Ok1ButtonText = _languageService.GetText<TextTranslations>(TextTranslations.Yes);
                    wrappedView.Ok1Command = yesCommand;
                    wrappedView.Ok1ButtonVisible = true;
                    wrappedView.Ok2ButtonText = _languageService.GetText<TextTranslations>(TextTranslations.No);
                    wrappedView.Ok2Command = noCommand;
                    wrappedView.Ok2ButtonVisible = true;
                    break;
            }

            return wrappedView;
        }
        #endregion
    }
}
