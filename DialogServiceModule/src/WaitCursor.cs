using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DaldaLia.M5.Desktop
{
    public class WaitCursor : IWaitCursor
    {
        #region Private fields

        private bool _uiIsBusy;
        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the wait cursor until the dispatcher next becomes idle. It is cleared
        /// automatically once the current work finishes.
        /// </summary>
        public void Show()
        {
            Show(true);
        }

        /// <summary>
        /// No reset is scheduled here, so the cursor stays until a later Show cycle clears it.
        /// </summary>
        public void ShowConstant()
        {
            _uiIsBusy = false;
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Display (or not) the Wait cursor
        /// </summary>
        /// <param name="busy">if set to true [busy].</param>
        private void Show(bool busy)
        {


            // A repeated Show while already busy does nothing, so only one reset timer is pending
            // at a time.
            if (busy == _uiIsBusy)
                return;

            _uiIsBusy = busy;


            try
            {
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;
            }
            catch (Exception)
            {
            }


            // This DispatcherTimer constructor starts the timer. With zero delay at
            // ApplicationIdle, it ticks only after the queued work drains.
            if (_uiIsBusy)
            {
                // Hack: Reset Wait Cursor after current Message treatment
                new DispatcherTimer(TimeSpan.FromSeconds(0),
                    DispatcherPriority.ApplicationIdle,
                    DispatcherTimerTick,
                    Application.Current.Dispatcher);
            }
        }

        /// <summary>
        /// Handles the Tick event of the dispatcherTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void DispatcherTimerTick(object sender, EventArgs e)
        {
            var dispatcherTimer = sender as DispatcherTimer;

            if (dispatcherTimer == null)
                return;

            Show(false);
            // Stopped on the first tick, so the reset runs once.
            dispatcherTimer.Stop();
        }
        #endregion
    }
}
