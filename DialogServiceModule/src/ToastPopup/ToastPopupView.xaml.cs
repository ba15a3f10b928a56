/*
 * Toast that shows a message and fades in over 200 ms when loaded. After the given delay it fades
 * out over 200 ms and removes itself from its parent Panel. A System.Timers timer started in the
 * constructor drives the delay; its Elapsed event arrives off the UI thread, so the fade-out is
 * marshalled to the dispatcher. A second handler stops the timer and takes the same fade-out path
 * early.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.Desktop.ToastPopup
{
    /// <summary>
    /// Popup view that can indicate a failure, warning or message as a toast popup.
    /// </summary>
    public partial class ToastPopupView : UserControl
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly Timer _timer;

        #endregion

        #region Construction & Initialization

        public ToastPopupView(ILogger logger, string message, int closeDelayInMilliSecond)
        {
            _logger = logger;

            Message = message;

            InitializeComponent();

            // The timer repeats by default, so each close path stops it before fading out to avoid
            // starting a second fade.
            _timer = new Timer(closeDelayInMilliSecond);
            _timer.Elapsed += CloseViewOnTimerTick;
            _timer.Start();
        }

        #endregion

        #region Properties

        public string Message { get; private set; }

        #endregion

        #region Event Handlers

        private void FadeInViewWhenLoaded(object sender, RoutedEventArgs e)
        {
            Opacity = 0;
            var fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            BeginAnimation(OpacityProperty, fadeIn);
        }

        private void FadeOutView()
        {
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                Dispatcher.Invoke(FadeOutView);
                return;
            }

            var fadeOut = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
            fadeOut.Completed += ViewFadedOut;
            BeginAnimation(OpacityProperty, fadeOut);
        }

        private void ViewFadedOut(object sender, EventArgs e)
        {
            // If the toast is not hosted directly in a Panel, it cannot remove itself, so it logs
            // and stays in the tree, invisible at zero opacity.
            var parent = Parent as Panel;
            if (parent == null)
            {
                _logger.Error("Failed to remove toast message from parent panel");
                return;
            }

            Action removeView = () => parent.Children.Remove(this);
            Dispatcher.Invoke(removeView);
        }

        void CloseViewOnTimerTick(object sender, EventArgs e)
        {
            _timer.Stop();
            FadeOutView();
        }

        private void CloseViewOnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            FadeOutView();
        }
        #endregion
    }
}
