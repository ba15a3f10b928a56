/*
 * Builds the system list of status items from the unit status table and shows it one page at a
 * time through a view sorted by name. LoadDbData fills the full list, keeping one item per alarm
 * section key and per alarm area id, then creates the page collection and its view and loads page
 * 0. UpdatePage refills that page for a filter key, and GetNrOfPages counts the same filter's
 * matches to set the next and previous flags. Paging reads the shared FilterString,
 * LastSearchText, PageSize and CurrentPage, so LoadDbData has to run before any paging call.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RControl.Converters;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    public class SystemViewModel : NotificationObject
    {
        #region Fields

        public readonly RcontrolViewModel IvModel; 
        /// <summary>
        /// The page size LoadDbData applies; LastNrObjText also starts as this number in text form.
        /// </summary>
        public const int PAGE_SIZE = 50;
        private ObservableCollection<StatusItem> _items;
        /// <summary>
        /// Holds only the current page; the view wraps this collection, never the full list.
        /// </summary>
        private ObservableCollection<StatusItem> _currentItems;
        private bool _isActionsEnabled;
        /// <summary>
        /// Matches no case in UpdatePage or GetNrOfPages, so the default branch, all items, is
        /// used.
        /// </summary>
        private string _filterString = "AllFilter";
        /// <summary>
        /// Sorts by Name within the current page only; which items land on a page is set by the
        /// order of _items, before sorting.
        /// </summary>
        private ICollectionView _systemCollecionView;
        private string _lastSearchString = "";
        private string _lastNrOfObjString = PAGE_SIZE.ToString();
        private bool _hasMoreElements;
        private bool _hasLessElements;
        /// <summary>
        /// Stays 0 until LoadDbData sets it, and GetNrOfPages divides by it.
        /// </summary>
        private int _pageSize;

        #endregion

        public ScenariosViewModel ScenariosViewModel { get; private set; }

        public string Name { get; private set; }
        /// <summary>
        /// UpdatePage reads this for the next and previous flags but skips by its own page
        /// argument, so callers keep the two equal.
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// Read from the language service on each get.
        /// </summary>
        public string SearchWaterMark => RcontrolViewModel.LanguageService.GetText((int)LanguageConstantsOC.ALLMYOBJECTS);

        public ICollectionView SystemItems => _systemCollecionView;

        public int PageSize
        {
            get { return _pageSize;}
            set
            {
                // Values below 1 and unchanged values are ignored; any other value restarts at
                // page 0 with the current FilterString.
                if (_pageSize == value || value < 1)
                {
                    return;
                }
                _pageSize = value;
                CurrentPage = 0;
                UpdatePage(FilterString, 0);
                RaisePropertyChanged(() => PageSize);
            }
        }

        public bool HasMoreElements
        {
            get { return _hasMoreElements; }
            set
            {
                if (_hasMoreElements == value)
                {
                    return;
                }
                _hasMoreElements = value;
                RaisePropertyChanged(()=>HasMoreElements);
            }
        }

        public bool HasLessElements
        {
            get { return _hasLessElements; }
            set
            {
                if (_hasLessElements == value)
                {
                    return;
                }
                _hasLessElements = value;
                RaisePropertyChanged(() => HasLessElements);
            }
        }

        public ObservableCollection<StatusItem> Items => _items;

        public string FilterString
        {
            get { return _filterString; }
            set
            {
                // Raises a change even for the same value and does not reload the page; callers
                // call UpdatePage themselves.
                _filterString = value;
                RaisePropertyChanged(() => FilterString);
            }
        }

        public bool IsActionsEnabled
        {
            set
            {
                if (_isActionsEnabled == value)
                {
                    return;
                }
                _isActionsEnabled = value;
                RaisePropertyChanged(() => IsActionsEnabled);
            }
            get { return _isActionsEnabled; }
        }

        public string LastSearchText
        {
            get { return _lastSearchString; }
            set
            {
                // SearchWithTextBox reads this value on every match test.
                if (_lastSearchString.Equals(value))
                {
                    return;

                }
                _lastSearchString = value;
                RaisePropertyChanged(() => LastSearchText);
            }

        }

        public string LastNrObjText
        {
            get { return _lastNrOfObjString; }
            set
            {
                // Only stored and notified here; nothing in this class turns it into PageSize.
                if (_lastNrOfObjString.Equals(value))
                {
                    return;
                }
                _lastNrOfObjString = value;
                RaisePropertyChanged(() => LastNrObjText);
            }
        }

        public SystemViewModel(RcontrolViewModel ivModel, ScenariosViewModel scenariosViewModel)
        {
            ScenariosViewModel = scenariosViewModel;
            IvModel = ivModel;
            // Only the name is set here; the lists and view are created later, by LoadDbData.
            InitLanguage();
        }

        /// <summary>
        /// Builds the system list from the unit status table.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void LoadDbData()
        {
            // The Synchronized attribute makes calls on one instance run one at a time. Without
            // CanSeeSystem the list is empty, but the view and paging are still set up.
            if (ServerInfo.CanSeeSystem)
            {
                // The order of addition, sections, alarm areas, attendance areas, cameras, doors,
                // is the order pages are cut in. Only sections and areas are deduplicated.
                _items = new ObservableCollection<StatusItem>(CreateUniqueSections());
                _items.AddRange(CreateUniqueAlarmAreas());
                // Each model is looked up in the status table by the model itself; null models are
                // skipped.
                _items.AddRange(
                    from i in IvModel.DuM.GetAllAttendanceAreas()
                    where i != null 
                    select new StatusItem(RcontrolViewModel.GetUnitStatuses()[i], i, IvModel));
                _items.AddRange(
                    from i in IvModel.DuM.GetAllCameras()
                    where i != null
                    select new StatusItem(RcontrolViewModel.GetUnitStatuses()[i], i, IvModel));
                _items.AddRange(
                    from i in IvModel.DuM.GetAllDoors()
                    where i != null
                    select new StatusItem(RcontrolViewModel.GetUnitStatuses()[i], i, IvModel));
            }
            else
            {
                _items = new ObservableCollection<StatusItem>();
            }
            // A new collection and view on every load, so SystemItems is raised at the end for
            // bindings to pick up the replaced view.
            _currentItems = new ObservableCollection<StatusItem>();
            _systemCollecionView = CollectionViewSource.GetDefaultView(_currentItems);
            _systemCollecionView.SortDescriptions.Clear();
            _systemCollecionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Setting PageSize resets CurrentPage and loads page 0; when PageSize already equals
            // PAGE_SIZE the setter returns early, so page 0 is loaded here directly.
            if (PageSize == PAGE_SIZE)
            {
                CurrentPage = 0;
                UpdatePage(FilterString, 0);
            }
            else
            {
                PageSize = PAGE_SIZE;
            }
            RaisePropertyChanged(() => SystemItems);
        }

        /// <summary>
        /// Several statuses can share one section key; the one whose drawing item offers more valid
        /// commands wins, and on a tie the first seen stays. Example: statuses offering 2 and then
        /// 3 commands leave the second.
        /// </summary>
        private System.Collections.Generic.IEnumerable<StatusItem> CreateUniqueSections()
        {
            var sectionMap = new System.Collections.Generic.Dictionary<string, StatusItem>();
            foreach (var status in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmSectionStatus>())
            {
                var key = IvModel.DataManager.GetAlarmSectionKey(status.GetInnerModel());
                if (!sectionMap.ContainsKey(key))
                {
                    sectionMap.Add(key, new StatusItem(status, status.GetInnerModel(), IvModel));
                }
                else
                {
                    var existingItem = sectionMap[key].Status.DrawingItem;
                    if (status.DrawingItem.GetValidCommands().Count() > existingItem.GetValidCommands().Count())
                    {
                        sectionMap.Remove(key);
                        sectionMap.Add(key, new StatusItem(status, status.GetInnerModel(), IvModel));
                    }
                }
            }

            return sectionMap.Values;
        }

        /// <summary>
        /// Same rule as CreateUniqueSections, but keyed by the area model's Id.
        /// </summary>
        private System.Collections.Generic.IEnumerable<StatusItem> CreateUniqueAlarmAreas()
        {
            var areaMap = new System.Collections.Generic.Dictionary<int, StatusItem>();
            foreach (var status in RcontrolViewModel.GetUnitStatuses().Values.OfType<AlarmAreaStatus>())
            {
                var key = status.GetInnerModel().Id;
                if (!areaMap.ContainsKey(key))
                {
                    areaMap.Add(key, new StatusItem(status, status.GetInnerModel(), IvModel));
                }
                else
                {
                    var existingItem = areaMap[key].Status.DrawingItem;
                    if (status.DrawingItem.GetValidCommands().Count() > existingItem.GetValidCommands().Count())
                    {
                        areaMap.Remove(key);
                        areaMap.Add(key, new StatusItem(status, status.GetInnerModel(), IvModel));
                    }
                }
            }

            return areaMap.Values;
        }

        /// <summary>
        /// The type key picks a predicate, then PageSize * page matches are skipped: with PageSize
        /// 50, page 2 holds matches 100 to 149. An unknown key pages through all items.
        /// </summary>
        public void UpdatePage(string type, int page = 0)
        {
            _currentItems.Clear();

            switch (type)
            {
                case "SearchFilterBox":
                    // Matches against LastSearchText, so it must be set before this call.
                    _currentItems.AddRange(_items.Where(SearchWithTextBox).Skip(PageSize * page).Take(PageSize));
                    break;
                case "SectionFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Entity is AlarmSectionModel)
                        .Skip(PageSize*page)
                        .Take(PageSize));
                    break;
                case "AlarmAreaFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Entity is AlarmAreaModel)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "AttendanceAreaFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Entity is AttendanceAreaModel)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "CameraFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Entity is CameraModel)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "DoorFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Entity is UnitLiteModel)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "AbnormalAlarmSectionFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Status is AlarmSectionStatus && x.Status.NeedSigning)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "DisconnectedAlarmSectionFilterButton":
                    _currentItems.AddRange(_items.Where(x => x.Status is AlarmSectionStatus && !((AlarmSectionStatus)x.Status).IsConnected)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                case "DisconnectedAlarmAreaFilterButton":
                    // Selects areas whose IsArmed is false.
                    _currentItems.AddRange(_items.Where(x => x.Status is AlarmAreaStatus && !((AlarmAreaStatus)x.Status).IsArmed)
                        .Skip(PageSize * page)
                        .Take(PageSize));
                    break;
                default:
                    _currentItems.AddRange(_items.Skip(PageSize * page).Take(PageSize));
                    break;

            }
            // Refresh re-applies the Name sort to the new page content.
            _systemCollecionView.Refresh();
            // GetNrOfPages counts by FilterString, not by type, so both have to name the same
            // filter for the flags to fit the page.
            var nrOfPages = GetNrOfPages();
            // Trace with 120 matches and PageSize 50, nrOfPages 2: pages 0 and 1 are full and
            // below 2, so more is true; page 2 holds 20, under 50, so more is false.
            if (_currentItems.Count < PageSize)
            {
                HasMoreElements = false;
            }
            else if (CurrentPage < nrOfPages)
            {
                HasMoreElements = true;
            }
            else
            {
                HasMoreElements = false;
            }


            // Both the first page and a filter with fewer matches than one page, nrOfPages 0, turn
            // previous off.
            if (nrOfPages == 0 || CurrentPage == 0)
            {
                HasLessElements = false;
            }
            else
            {
                HasLessElements = true;
            }
        }

        /// <summary>
        /// Counts the matches of FilterString with the same predicates as UpdatePage and
        /// integer-divides by PageSize, giving the index of the last page: 120 matches at 50 give
        /// 2, pages 0 to 2.
        /// </summary>
        public int GetNrOfPages()
        {
            int nrOfPages;
            int size = 0;

            if (FilterString.Equals("SearchFilterBox"))
            {
                size = Items.Count(SearchWithTextBox);
                nrOfPages = size / PageSize;
            }
            else
            {

                switch (FilterString)
                {
                    case "SectionFilterButton":
                        size = Items.Count(x => x.Entity is AlarmSectionModel);
                        nrOfPages = size / PageSize;
                        break;
                    case "AlarmAreaFilterButton":
                        size = Items.Count(x => x.Entity is AlarmAreaModel);
                        nrOfPages = size / PageSize;
                        break;
                    case "AttendanceAreaFilterButton":
                        size = Items.Count(x => x.Entity is AttendanceAreaModel);
                        nrOfPages = size / PageSize;
                        break;
                    case "CameraFilterButton":
                        size = Items.Count(x => x.Entity is CameraModel);
                        nrOfPages = size / PageSize;
                        break;
                    case "DoorFilterButton":
                        size = Items.Count(x => x.Entity is UnitLiteModel);
                        nrOfPages = size / PageSize;
                        break;
                    case "AbnormalAlarmSectionFilterButton":
                        size = Items.Count(x => x.Status is AlarmSectionStatus && x.Status.NeedSigning);
                        nrOfPages = size / PageSize;
                        break;
                    case "DisconnectedAlarmSectionFilterButton":
                        size = Items.Count(x => x.Status is AlarmSectionStatus && !((AlarmSectionStatus)x.Status).IsConnected);
                        nrOfPages = size / PageSize;
                        break;
                    case "DisconnectedAlarmAreaFilterButton":
                        size = Items.Count(x => x.Status is AlarmAreaStatus && !((AlarmAreaStatus)x.Status).IsArmed);
                        nrOfPages = size / PageSize;
                        break;
                    default:
                        size = Items.Count;
                        nrOfPages = size / PageSize;
                        break;
                }
            }
          
            // Exactly one full page would give 1; returning 0 keeps the next flag off on that
            // single page, since CurrentPage 0 is not below 0.
            if (size == PageSize)
            {
                return 0;
            }
            return nrOfPages;
        }

        /// <summary>
        /// Empty search text matches everything; otherwise the first case-insensitive substring hit
        /// in name, section alarm address, domain, drawing name or alarm status message returns
        /// true.
        /// </summary>
        private bool SearchWithTextBox(StatusItem item)
        {
            // Same name rule as StatusItem.Name.
            string nameString = !string.IsNullOrEmpty(StatusItemToNameConverter.GetName(item.Entity)) ?
                StatusItemToNameConverter.GetName(item.Entity) : StatusItemToNameConverter.GetFallbackName(item.Entity);
           
            if (LastSearchText.Length == 0)
            {
                return true;
            }

            var section = item.Status.DrawingItem as DrawingAlarmSectionModel;

            if (nameString.IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase) == -1)
            {
                // Concatenating with "" turns a null address into "", so IndexOf is never called
                // on null.
                if (section == null || (section.AlarmSection.AlarmAddress + "").IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase) == -1)
                {
                    // For items that are not sections, a search text of exactly "-" skips the
                    // later checks and matches; "-" is also the domain text for unknown domains.
                    if (section != null || !LastSearchText.Equals("-"))
                    {
                        if (item.Domain.IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase) == -1)
                        {
                            // The null check keeps items with no drawing from failing on Name;
                            // they go on to the state test.
                            if (item.Status.Drawing == null || item.Status.Drawing.Name.IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase) == -1)
                            {
                                if (item.Status.AlarmStatusMessage.IndexOf(LastSearchText, StringComparison.OrdinalIgnoreCase) == -1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        private void InitLanguage()
        {
            // Sets the display name shown for this list from the language service.
            Name = RcontrolViewModel.LanguageService.GetText((int)LanguageConstantsOC.SYSTEM);
        }
    }
}
