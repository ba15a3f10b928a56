/*
 * Holds the event list and produces the filtered grid the events view shows. EventManager inserts
 * events into Events. UpdateGrid copies the entries that pass EventFilter into the collection
 * behind EventsView, up to a row limit. A change to the search text or the selected event window
 * rebuilds the grid. LoadDbData fills the event-window choices from the provider.
 */
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Data;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.ViewModel;
using static DaldaLia.M5.RControl.EventsView;

namespace DaldaLia.M5.RControl
{
    public class EventsViewModel : NotificationObject
    {
        /// <summary>
        /// Backing collection for EventsView. It is cleared and refilled on every UpdateGrid, never
        /// edited item by item.
        /// </summary>
        private readonly ObservableCollection<RaEvent> _currentItems = new ObservableCollection<RaEvent>();
        private EventWindowComboBoxItem _selectedEventWindow;
        private string _filterString;
        private readonly EventManager _em;
        public readonly RcontrolViewModel IvModel;
        public ConcurrentObservableCollection<RaEvent> Events
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            private set;
        }

        public List<EventWindowComboBoxItem> LoadedEventWindows
        {
            get;
            private set;
        }
        public ICollectionView EventsView { get; private set; }
        public string SearchWaterMark
        {
            get { return RcontrolViewModel.LanguageService.GetText(62084); }
        }

        public EventWindowComboBoxItem SelectedEventWindow
        {
            get { return _selectedEventWindow; }
            set
            {
                if (value == _selectedEventWindow) return;
                _selectedEventWindow = value;
                UpdateGrid();
            }
        }

        public string FilterString
        {
            get { return _filterString; }
            set
            {
                if (value.Equals(_filterString)) return;
                _filterString = value;
                UpdateGrid();
            }
        }

        public EventsViewModel(RcontrolViewModel ivModel)
        {
            IvModel = ivModel;
            _em = new EventManager(this);
            Events = new ConcurrentObservableCollection<RaEvent>();
            LoadedEventWindows = new List<EventWindowComboBoxItem>();
            InitLanguage();
            // Must be assigned before the FilterString line below. That assignment runs
            // UpdateGrid, which calls EventsView.Refresh.
            EventsView = CollectionViewSource.GetDefaultView(_currentItems);
            FilterString = "";
            EventsView.SortDescriptions.Add(new SortDescription("TimeStamp", ListSortDirection.Descending));
            UpdateGrid();
        }

        public EventManager GetManager()
        {
            return _em;
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent callers do not interleave Clear and
        /// Add on the same list.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void LoadDbData()
        {
            LoadedEventWindows.Clear();
            // Windows with a zero mask are skipped because EventFilter's bit test could never
            // match any event for them.
            foreach (var evw in IvModel.Provider.GetEventWindows().Where(ew => ew.BitMask != 0))
            {
                LoadedEventWindows.Add(new EventWindowComboBoxItem(evw));
            }
        }

        public void UpdateGrid()
        {
            _currentItems.Clear();
            // Events is newest-first, so Take keeps the most recent matching rows. For example,
            // with a limit of 100 and 150 matches, the 50 oldest matches are left out.
            _currentItems.AddRange(Events.Where(EventFilter).Take(RcontrolViewModel.EVENT_VIEW_MAX_ROWS));
            EventsView.Refresh();
        }

        private bool EventFilter(object o)
        {
            if (!(o is RaEvent)) return false;
            var raEvent = (RaEvent) o;
            // Each field is matched case-insensitively as a substring. An empty FilterString
            // matches every field, since IndexOf of an empty string returns 0.
            var matchesMessage = raEvent.Message.IndexOf(FilterString, StringComparison.OrdinalIgnoreCase) != -1;
            var matchesUnit = raEvent.DisplayUnitNumber.IndexOf(FilterString, StringComparison.OrdinalIgnoreCase) != -1;
            // The 24-hour clock, so the search text "14:05" finds an event at 14:05.
            var matchesTime = raEvent.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss").IndexOf(FilterString, StringComparison.OrdinalIgnoreCase) != -1;
            var matchesDomain = raEvent.DomainName.IndexOf(FilterString, StringComparison.OrdinalIgnoreCase) != -1;
            var result = (matchesMessage || matchesUnit || matchesTime || matchesDomain);
            // With no event window chosen, only the text match decides.
            if (SelectedEventWindow == null || SelectedEventWindow.Ewto == null) return (FilterString.Length == 0) || result;
            // The shift binds tighter than the bitwise AND, so bits 4 and up of EvOptions are
            // compared with the mask. For example, EvOptions 0x30 becomes 0x3, and ANDed with a
            // mask of 0x2 it gives 2, so the event passes.
            return ((raEvent.EvOptions >> 4 & SelectedEventWindow.Ewto.BitMask) != 0) && ((FilterString.Length == 0) || result);
        }

        private void InitLanguage()
        {
            Name = RcontrolViewModel.LanguageService.GetText(62099);
        }
    }
}
