/*
 * Code-behind for a WPF events view. On load it fills the event-window combo box from the
 * EventsViewModel, reselects the model's current window, sets localized column headers and
 * restores the filter text. Typing in the search box is debounced by a one-shot timer that later
 * pushes the text into the model's FilterString on the UI dispatcher.
 */
using DaldaLia.M5.RcardService.DataTransferObjects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.RControl {
    public partial class EventsView : UserControl {

        /// <summary>
        /// Created on the first keystroke and reused, so pauses in typing, not each key, trigger
        /// filtering.
        /// </summary>
        private System.Timers.Timer _searchTimer;

        public EventsView() {
            InitializeComponent();
        }

        private void PopulateEventWindows() {
            var ctx = (EventsViewModel)DataContext;
            // Index 0 is a placeholder with a null Ewto, shown through ToString as localized text.
            EventWindowBox.Items.Add(new EventWindowComboBoxItem(null));
            foreach (var ewto in ctx.LoadedEventWindows) {
                EventWindowBox.Items.Add(ewto);
            }
            //Select current EventWindow
            if (ctx.SelectedEventWindow == null) {
                EventWindowBox.SelectedIndex = 0;
            } else {
                foreach (var x in EventWindowBox.Items.OfType<EventWindowComboBoxItem>()) {
                    // A selected window with a null Ewto matches the placeholder; others match by
                    // PkEventWindow rather than by reference.
                    if (x.Ewto == null && ctx.SelectedEventWindow.Ewto == null) {
                        EventWindowBox.SelectedItem = x;
                        break;
                    } else if (x.Ewto != null && x.Ewto.PkEventWindow == ctx.SelectedEventWindow.Ewto.PkEventWindow) {
                        EventWindowBox.SelectedItem = x;
                        break;
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            PopulateEventWindows();
            InitLanguage();
            var ctx = (EventsViewModel)DataContext;
            // If this changes the text, TextChanged fires and schedules a filter with the same
            // value.
            SearchEventFilterBox.Text = ctx.FilterString;
        }

        private void SearchEventFilterBox_TextChanged(object sender, TextChangedEventArgs e) {
            var ctx = (EventsViewModel)this.DataContext;
            if (ctx == null) {
                return;
            }
            if (_searchTimer == null) {
                // AutoReset false makes each Start fire once; Elapsed runs off the UI thread,
                // hence the dispatcher call.
                _searchTimer = new System.Timers.Timer(RcontrolViewModel.SEARCH_TIME_M_SECONDS) {
                    AutoReset = false
                };
                _searchTimer.Elapsed += (o,args) => {
                    Task.Factory.StartNew(() => Application.Current.Dispatcher.Invoke(() => {
                        // Text is read when the timer fires, so the latest typed value wins.
                        ctx.FilterString = SearchEventFilterBox.Text;
                    }));
                };
                _searchTimer.Start();
            } else {
                // Stopping and restarting resets the countdown, so each keystroke delays filtering
                // by the full interval.
                _searchTimer.Stop();
                _searchTimer.Start();
            }
        }

        private void InitLanguage() {
            // Headers are assigned by index, so the grid needs at least four columns.
            EventsGrid.Columns[0].Header = RcontrolViewModel.LanguageService.GetText(62086);
            EventsGrid.Columns[1].Header = RcontrolViewModel.LanguageService.GetText(62134);
            EventsGrid.Columns[2].Header = RcontrolViewModel.LanguageService.GetText(62090);
            EventsGrid.Columns[3].Header = RcontrolViewModel.LanguageService.GetText(61322);
            EventWindowLabel.Text = RcontrolViewModel.LanguageService.GetText(62089) + ": ";
        }

        public class EventWindowComboBoxItem {

            public readonly EventWindowTransferObject Ewto;

            public EventWindowComboBoxItem(EventWindowTransferObject ewto) {
                this.Ewto = ewto;
            }

            public override string ToString() {
                if (this.Ewto != null) {
                    return this.Ewto.EventWindowName;
                } else {
                    return RcontrolViewModel.LanguageService.GetText(62091);
                }
            }
        }
    }
}
