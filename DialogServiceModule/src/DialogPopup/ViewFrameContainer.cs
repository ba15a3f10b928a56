/*
 * A WPF content control that wraps popup content in a frame with a header and an optional Close
 * and Ok button, each button described by its text, a command and a visibility flag. All seven
 * values are dependency properties, so a control template and callers can bind to them. The static
 * constructor makes WPF look up a default style keyed to this type rather than ContentControl's.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DaldaLia.M5.Desktop.DialogPopup
{
    public class ViewFrameContainer : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(ViewFrameContainer), new UIPropertyMetadata("", null));
        public static readonly DependencyProperty CloseButtonTextProperty = DependencyProperty.Register("CloseButtonText", typeof(string), typeof(ViewFrameContainer), new UIPropertyMetadata("", null));
        /// <summary>
        /// No property-changed callbacks are registered, so setting any of these properties only
        /// stores the value; both commands start as null.
        /// </summary>
        public static readonly DependencyProperty ClosePopupCommandProperty = DependencyProperty.Register("ClosePopupCommand", typeof(ICommand), typeof(ViewFrameContainer), new UIPropertyMetadata(null, null));
        /// <summary>
        /// Both visibility flags start as false, so a template bound to them sees the buttons as
        /// off until a caller sets them to true.
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibleProperty = DependencyProperty.Register("CloseButtonVisible", typeof(Boolean), typeof(ViewFrameContainer), new UIPropertyMetadata(false, null));
        public static readonly DependencyProperty OkButtonTextProperty = DependencyProperty.Register("OkButtonText", typeof(string), typeof(ViewFrameContainer), new UIPropertyMetadata("", null));
        public static readonly DependencyProperty OkCommandProperty = DependencyProperty.Register("OkCommand", typeof(ICommand), typeof(ViewFrameContainer), new UIPropertyMetadata(null, null));
        public static readonly DependencyProperty OkButtonVisibleProperty = DependencyProperty.Register("OkButtonVisible", typeof(Boolean), typeof(ViewFrameContainer), new UIPropertyMetadata(false, null));

        /// <summary>
        /// These wrappers only forward to GetValue and SetValue; bindings and styles set the
        /// dependency property directly and bypass them, so logic added here would not run for
        /// those paths.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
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

        public string OkButtonText
        {
            get { return (string)GetValue(OkButtonTextProperty); }
            set { SetValue(OkButtonTextProperty, value); }
        }

        public ICommand OkCommand
        {
            get { return (ICommand)GetValue(OkCommandProperty); }
            set { SetValue(OkCommandProperty, value); }
        }

        public bool OkButtonVisible
        {
            get { return (bool)GetValue(OkButtonVisibleProperty); }
            set { SetValue(OkButtonVisibleProperty, value); }
        }

        #region Constructors
        static ViewFrameContainer()
        {
            // Without this override the control would keep ContentControl's default style key, and
            // its template would not come from a style keyed to ViewFrameContainer.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ViewFrameContainer), new FrameworkPropertyMetadata(typeof(ViewFrameContainer)));
        }
        #endregion
    }
}
