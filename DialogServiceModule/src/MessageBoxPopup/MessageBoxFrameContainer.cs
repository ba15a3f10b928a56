/*
 * Content control that frames a message-box view with a header and up to three buttons: a close
 * button and two more. Each button is described by a caption, a command and a visibility flag. All
 * of these are dependency properties, so a control template can bind to them. DialogService sets
 * them when it wraps a message box, and the buttons run the commands it supplies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DaldaLia.M5.Desktop.MessageBoxPopup
{
    public class MessageBoxFrameContainer : ContentControl
    {
        #region Dependency Properties

        /// <summary>
        /// Header text shown above the content; it defaults to empty when not set.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(""));

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty CloseButtonTextProperty =
            DependencyProperty.Register("CloseButtonText", typeof(string), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(""));

        /// <summary>
        /// Command run by the close button; it is null by default and stays null in layouts that
        /// hide the button.
        /// </summary>
        public static readonly DependencyProperty ClosePopupCommandProperty =
            DependencyProperty.Register("ClosePopupCommand", typeof(ICommand), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(null));

        /// <summary>
        /// Every visibility flag defaults to false, so a button stays hidden unless the wrapping
        /// code turns it on.
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibleProperty =
            DependencyProperty.Register("CloseButtonVisible", typeof(bool), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(false));

        /// <summary>
        /// In DialogService's layouts, the first extra button carries Ok or Yes and the second
        /// carries No.
        /// </summary>
        public static readonly DependencyProperty Ok1ButtonTextProperty =
            DependencyProperty.Register("Ok1ButtonText", typeof(string), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(""));

        /// <summary>
        /// Executed when the first extra button is pressed; the message-box commands set the result
        /// and then close the view.
        /// </summary>
        public static readonly DependencyProperty Ok1CommandProperty =
            DependencyProperty.Register("Ok1Command", typeof(ICommand), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Ok1ButtonVisibleProperty =
            DependencyProperty.Register("Ok1ButtonVisible", typeof(bool), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(false));

        public static readonly DependencyProperty Ok2ButtonTextProperty =
            DependencyProperty.Register("Ok2ButtonText", typeof(string), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(""));

        public static readonly DependencyProperty Ok2CommandProperty =
            DependencyProperty.Register("Ok2Command", typeof(ICommand), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(null));

        public static readonly DependencyProperty Ok2ButtonVisibleProperty =
            DependencyProperty.Register("Ok2ButtonVisible", typeof(bool), typeof(MessageBoxFrameContainer), new UIPropertyMetadata(false));
        #endregion

        static MessageBoxFrameContainer()
        {
            // Makes WPF look up this control's default style by its own type instead of inheriting
            // ContentControl's, so the header and buttons come from that style's template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MessageBoxFrameContainer), new FrameworkPropertyMetadata(typeof(MessageBoxFrameContainer)));
        }

        public string CloseButtonText
        {
            get { return (string)GetValue(CloseButtonTextProperty); }
            set { SetValue(CloseButtonTextProperty, value); }
        }

        public ICommand ClosePopupCommand
        {
            get { return (ICommand)GetValue(ClosePopupCommandProperty); }
            set { SetValue(ClosePopupCommandProperty, value); }
        }

        public bool CloseButtonVisible
        {
            get { return (bool)GetValue(CloseButtonVisibleProperty); }
            set { SetValue(CloseButtonVisibleProperty, value); }
        }

        public string Ok1ButtonText
        {
            get { return (string)GetValue(Ok1ButtonTextProperty); }
            set { SetValue(Ok1ButtonTextProperty, value); }
        }

        public ICommand Ok1Command
        {
            get { return (ICommand)GetValue(Ok1CommandProperty); }
            set { SetValue(Ok1CommandProperty, value); }
        }

        public bool Ok1ButtonVisible
        {
            get { return (bool)GetValue(Ok1ButtonVisibleProperty); }
            set { SetValue(Ok1ButtonVisibleProperty, value); }
        }

        public string Ok2ButtonText
        {
            get { return (string)GetValue(Ok2ButtonTextProperty); }
            set { SetValue(Ok2ButtonTextProperty, value); }
        }

        public ICommand Ok2Command
        {
            get { return (ICommand)GetValue(Ok2CommandProperty); }
            set { SetValue(Ok2CommandProperty, value); }
        }

        public bool Ok2ButtonVisible
        {
            get { return (bool)GetValue(Ok2ButtonVisibleProperty); }
            set { SetValue(Ok2ButtonVisibleProperty, value); }
        }
    }
}
