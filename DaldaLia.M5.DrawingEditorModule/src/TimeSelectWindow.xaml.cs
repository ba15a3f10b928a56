/*
 * Asks for a time of day and turns it into seconds from the server's clock. OkButtonClick parses
 * and stores the time and sets UserPressedOk; until then _timeOfDay is zero, which GetTime treats
 * as midnight.
 */
using System;
using System.Globalization;
using System.Windows;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Asks until what time of day a timed door command holds; GetTime gives the seconds from the server's time
    /// until then (tomorrow when the time has passed today).
    /// </summary>
    public partial class TimeSelectWindow
    {
        private readonly IProvider _provider;
        private TimeSpan _timeOfDay;

        public TimeSelectWindow(IProvider provider)
        {
            _provider = provider;
            InitializeComponent();
            Owner = InteractiveDrawingHelper.FindActiveWindow();
            TimeTextBox.Text = DateTime.Now.ToString("HH:mm");
        }

        public bool UserPressedOk { get; private set; }

        public int GetTime()
        {
            return SecondsUntil(_provider.GetSystemTime(), _timeOfDay);
        }

        internal static int SecondsUntil(DateTime now, TimeSpan timeOfDay)
        {
            var end = now.Date + timeOfDay;
            // Example: at 22:30, a time of 06:00 gives 06:00 today, which has passed, so it moves
            // to tomorrow: 27000 seconds. A time equal to now counts a full day.
            if (end <= now)
            {
                end = end.AddDays(1);
            }
            return (int)(end - now).TotalSeconds;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DateTime time;
            // Text that does not parse keeps the window open with focus on the box; seconds typed
            // as HH:mm:ss are kept.
            if (!DateTime.TryParseExact(TimeTextBox.Text.Trim(), new[] { "HH:mm", "H:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                TimeTextBox.Focus();
                return;
            }
            _timeOfDay = time.TimeOfDay;
            UserPressedOk = true;
            Close();
        }
    }
}
