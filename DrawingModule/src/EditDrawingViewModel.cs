/*
 * Backs the drawing editor. On navigation it takes a drawing from the region context, tracks
 * unsaved changes, and offers commands to pick or export a background image, delete selected
 * items, set or clear a parent drawing, save and close. OnNavigatedTo sets Drawing, reloads the
 * icon library and hooks DataChanged onto the drawing and its items, and OnNavigatedFrom unhooks
 * them again. Any change in between sets IsDirty. That flag drives the save prompt raised through
 * QuerySaveAs, both when leaving the view and on application shutdown. Objects dropped on the
 * drawing arrive through AddObjectToDrawing, which maps their icons to the shared library
 * instances and makes the new item the only selection.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;
using SystemResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace DaldaLia.M5.Desktop
{
    public class EditDrawingViewModel : NotificationObject, IConfirmNavigationRequest, INavigationAware, IRegionMemberLifetime, IDisposable
    {
        /// <summary>
        /// Lookup by drawing Id, used to show the parent drawing's name.
        /// </summary>
        private Dictionary<int, DrawingModel> _allDrawingsTable;
        private ICommonDialogService _commonDialogService;
        private DrawingModel _drawing;
        private IDrawingProvider _drawingProvider;
        private ObservableCollection<DrawingItemIconModel> _iconLibrary;
        private ObservableCollection<DrawingModel> _allDrawings;
        private IProvider _provider;
        private DrawingItemModel _selectedDrawingItem;
        private ILogger _logger;
        private string _selectedParent;
        private IWaitCursor _waitCursor;
        private ILanguageService _languageService;
        private List<string> _drawingReferences;
        private IRegionManager _regionManager;

        public EditDrawingViewModel(IDrawingProvider drawingProvider, IProvider provider, IRegionManager regionManager, ICommonDialogService commonDialogService,
            ILogger logger, IWaitCursor waitCursor, ILanguageService languageService)
        {
            _drawingProvider = drawingProvider;
            _provider = provider;
            _regionManager = regionManager;
            _commonDialogService = commonDialogService;
            _logger = logger;
            _waitCursor = waitCursor;
            _languageService = languageService;

            _allDrawings = _drawingProvider.GetDrawings();
            // ToDictionary throws on duplicate Ids, so the provider's drawings must have unique
            // Ids.
            _allDrawingsTable = _allDrawings.ToDictionary(d => d.Id, d => d);

            ShutdownCommand = new DelegateCommand<CancelEventArgs>(OnShutdown);
            // Joining the shared shutdown command makes OnShutdown run on application exit;
            // Dispose leaves it again.
            FenvatiaCommands.ShutdownCommand.RegisterCommand(ShutdownCommand);

            Permission = _provider.GetSecurityPermission(ApplicationFeature.DrawingsOverview);

            SelectBackgroundCommand = new DelegateCommand(SelectBackground, () => Drawing != null);
            SaveBackgroundAsCommand = new DelegateCommand(ExportBackgroundImage, () => Drawing != null);
            // Saving needs both a drawing and update permission; the Drawing setter re-evaluates
            // these predicates.
            SaveCommand = new DelegateCommand(Save, () => Drawing != null && Permission.CanUpdate);

            SelectedDrawingItems = new ObservableCollection<DrawingItemModel>();
            // The selection collection is mirrored into SelectedDrawingItem, which is what the
            // properties panel and delete command react to.
            SelectedDrawingItems.CollectionChanged += SelectedDrawingItems_CollectionChanged;
            DeleteSelectedItemsCommand = new DelegateCommand(DeleteDrawingItem,
                () => SelectedDrawingItems.Count > 0);
            CloseViewCommand = new DelegateCommand(CloseView);

            ChooseParentCommand = new DelegateCommand(ChooseParent);
            ClearParentCommand = new DelegateCommand(ClearParent);

            IconLibrary = new ObservableCollection<DrawingItemIconModel>();
        }

        protected DelegateCommand<CancelEventArgs> ShutdownCommand { get; set; }

        public string SelectedParent
        {
            get
            {
                return _selectedParent;
            }
            set
            {
                if (_selectedParent == value) return;
                _selectedParent = value;
                RaisePropertyChanged(() => SelectedParent);
            }
        }

        private void ChooseParent()
        {
            // The dialog gets the full drawing list to choose from. If it closes without a
            // ParentModel, the current selection is left unchanged.
            var window = new ParentDrawingView(Drawing, _allDrawings) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            if (window.ParentModel == null) return;
            SelectedParent = window.ParentModel.Name;
        }

        private void ClearParent()
        {
            // -1 means no parent; OnNavigatedTo also treats 0 that way.
            Drawing.ParentModelId = -1;
            SelectedParent = "";
        }

        private void OnShutdown(CancelEventArgs e)
        {
            // Without changes, or without update permission, shutdown goes ahead with no prompt.
            if (!IsDirty || !Permission.CanUpdate)
            {
                e.Cancel = false;
                return;
            }

            // Save and DontSave let shutdown continue; only Cancel sets e.Cancel to stop it.
            var response = OnQuerySaveAs();
            switch (response)
            {
                case SaveAsResponse.Save:
                    Save();
                    e.Cancel = false;
                    break;
                case SaveAsResponse.DontSave:
                    e.Cancel = false;
                    break;
                case SaveAsResponse.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        public SecurityPermission Permission { get; private set; }

        /// <summary>
        /// Picks the single value the UI edits: null for no selection, the item itself for one, or
        /// a MultiSelectDrawingItem wrapping the whole collection for two or more.
        /// </summary>
        private void SelectedDrawingItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (SelectedDrawingItems.Count)
            {
                case 0:
                    SelectedDrawingItem = null;
                    break;
                case 1:
                    SelectedDrawingItem = SelectedDrawingItems[0];
                    break;
                default:
                    SelectedDrawingItem = new MultiSelectDrawingItem(SelectedDrawingItems);
                    break;
            }
        }

        /// <summary>
        /// Builds display strings for everything that refers to the current drawing. Referring
        /// drawings get a link line. Unit relations get a line naming the unit, and their flags are
        /// appended with ", " separators. For example, a relation that is both default drawing and
        /// evacuation plan yields "unit text, default text, evacuation text". A relation with only
        /// the evacuation flag yields "unit text, evacuation text". A relation whose unit cannot be
        /// found is skipped, and references of other types are ignored.
        /// </summary>
        private List<string> GetAllReferencesToDrawing()
        {
            var result = new List<string>();
            var referencingObjects = _provider.GetReferencingObjects(Drawing, ReferencingObjectTypes.NoSecurity);
            foreach (var reference in referencingObjects)
            {
                var referenceObject = reference as DrawingModel;
                if (referenceObject != null)
                {
                    result.Add(_languageService.GetText(TextTranslations.LinksToThisDrawing, referenceObject.Name));
                }
                var relation = reference as DrawingUnitRelationModel;
                if (relation != null)
                {
                    var unit = _provider.GetUnit(relation.UnitId);
                    if (unit == null) continue;

                    var referenceString = _languageService.GetText(TextTranslations.AvalibleOnUnit, unit.Position, unit.Name);

                    if (relation.IsDefaultDrawing || relation.IsEvacuationPlan)
                    {
                        referenceString += ", ";
                    }

                    if (relation.IsDefaultDrawing)
                    {
                        referenceString += _languageService.GetText(TextTranslations.DefaultDarwing);
                    }

                    if (relation.IsDefaultDrawing && relation.IsEvacuationPlan)
                    {
                        referenceString += ", ";
                    }

                    if (relation.IsEvacuationPlan)
                    {
                        referenceString += _languageService.GetText(TextTranslations.EvacuationPlan);
                    }

                    result.Add(referenceString);
                }
            }
            return result;
        }

        public DelegateCommand SelectBackgroundCommand { get; private set; }
        public DelegateCommand SaveBackgroundAsCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteSelectedItemsCommand { get; private set; }
        public DelegateCommand CloseViewCommand { get; private set; }
        public DelegateCommand ChooseParentCommand { get; private set; }
        public DelegateCommand ClearParentCommand { get; private set; }
        /// <summary>
        /// Set by DataChanged and cleared after a successful save, after navigation completes and
        /// after OnNavigatedTo finishes hooking handlers.
        /// </summary>
        private bool IsDirty { get; set; }

        public DrawingItemModel SelectedDrawingItem
        {
            get
            {
                return _selectedDrawingItem;
            }

            set
            {
                if (_selectedDrawingItem == value) return;
                _selectedDrawingItem = value;
                RaisePropertyChanged(() => SelectedDrawingItem);
                // The delete command's predicate reads SelectedDrawingItems.Count, which changes
                // together with this property.
                DeleteSelectedItemsCommand.RaiseCanExecuteChanged();
            }
        }

        public List<string> DrawingReferences
        {
            get
            {
                return _drawingReferences;
            }
            set
            {
                if (_drawingReferences == value) return;
                _drawingReferences = value;
                RaisePropertyChanged(() => DrawingReferences);
            }
        }

        /// <summary>
        /// This is computed, so callers must raise its change notification themselves after the
        /// background image changes, as SelectBackground does.
        /// </summary>
        public string BackgroundImageInfo
        {
            get
            {
                if (Drawing == null || Drawing.BackgroundImage == null)
                {
                    return _languageService.GetText(TextTranslations.NoImageSelected);
                }
                int width = Drawing.BackgroundImage.Width;
                int height = Drawing.BackgroundImage.Height;
                return _languageService.GetText(TextTranslations.CurrentImageSize, width, height);
            }
        }

        public DrawingModel Drawing
        {
            get { return _drawing; }
            set
            {
                if (_drawing == value) return;
                _drawing = value;
                RaisePropertyChanged(() => Drawing);
                SelectBackgroundCommand.RaiseCanExecuteChanged();
                SaveBackgroundAsCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();
                // Each drawing change queries the provider again for references, so the list
                // always belongs to the current drawing.
                DrawingReferences = GetAllReferencesToDrawing();
            }
        }

        public ObservableCollection<DrawingItemModel> SelectedDrawingItems { get; set; }

        public ObservableCollection<DrawingItemIconModel> IconLibrary
        {
            get
            {
                return _iconLibrary;
            }
            set
            {
                if (_iconLibrary == value) return;
                _iconLibrary = value;
                RaisePropertyChanged(() => IconLibrary);
            }
        }

        /// <summary>
        /// Cleared in Dispose; it is not raised within this class.
        /// </summary>
        internal EventHandler<RequestDropLocationOnDrawingEventArgs> RequestCurrentDropLocation;

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning false makes Prism create a fresh view model for every navigation instead
            // of reusing this one.
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Undoes the hooks from OnNavigatedTo, including those AddObjectToDrawing put on items
            // added later, so the drawing no longer keeps this instance alive.
            _drawing.PropertyChanged -= DataChanged;
            _drawing.Items.CollectionChanged -= DataChanged;

            // Removing a handler from an item that never got one does nothing.
            foreach (var item in _drawing.Items)
            {
                item.PropertyChanged -= DataChanged;
            }
        }

        /// <summary>
        /// Prism calls this before leaving the view, for example after CloseView. Save and DontSave
        /// both continue, the latter by falling through. Cancel passes false and keeps IsDirty set,
        /// so the prompt appears again next time.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            if (IsDirty)
            {
                var response = OnQuerySaveAs();
                switch (response)
                {
                    case SaveAsResponse.Save: Save();
                        break;
                    case SaveAsResponse.Cancel:
                        continuationCallback(false);
                        return;
                }
            }

            continuationCallback(true);
            IsDirty = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The drawing arrives through the region context. Any other context leaves the view
            // without a drawing and hooks nothing.
            var drawing = navigationContext.NavigationService.Region.Context as DrawingModel;
            if (drawing == null) return;
            Drawing = drawing;
            if (Drawing != null)
            {
                // The parent Id must be a key of the table built at construction, because the
                // dictionary indexer throws otherwise.
                if (Drawing.ParentModelId != -1 && Drawing.ParentModelId != 0)
                {
                    SelectedParent = _allDrawingsTable[Drawing.ParentModelId].Name;
                }
            }

            // This must follow setting Drawing, because the reload remaps the icons of
            // Drawing.Items.
            ReloadIconLibrary();

            _drawing.PropertyChanged += DataChanged;
            _drawing.Items.CollectionChanged += DataChanged;
            foreach (var item in _drawing.Items)
            {
                item.PropertyChanged += DataChanged;
            }
            // Reset last, so that loading and hooking the drawing do not count as edits.
            IsDirty = false;
        }

        /// <summary>
        /// False lets the region drop this view when it is navigated away from.
        /// </summary>
        public bool KeepAlive => false;

        /// <summary>
        /// One handler serves both PropertyChanged and CollectionChanged, because both delegate
        /// types accept a method taking EventArgs.
        /// </summary>
        private void DataChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }

        internal event EventHandler<QuerySaveAsEventArgs> QuerySaveAs;

        /// <summary>
        /// QuerySaveAsEventArgs starts as Save, so with no subscriber the answer is Save. With
        /// several subscribers, the last one to set Response decides.
        /// </summary>
        private SaveAsResponse OnQuerySaveAs()
        {
            var args = new QuerySaveAsEventArgs();
            if (QuerySaveAs != null) QuerySaveAs(this, args);

            return args.Response;
        }

        private void SelectBackground()
        {
            var fileName = "";
            var format = _languageService.GetText(TextTranslations.ImageFormats);
            if (!_commonDialogService.GetSingleOpenFileName(_languageService.GetText(TextTranslations.SelectBackgroundImage), format, out fileName))
            {
                return;
            }

            try
            {
                // Reading the bytes first means the image is decoded from memory and does not hold
                // the file open.
                var imageBytes = File.ReadAllBytes(fileName);
                var image = System.Drawing.Image.FromStream(new MemoryStream(imageBytes));

                var shortSide = Math.Min(image.Height, image.Width);
                var longSide = Math.Max(image.Height, image.Width);

                // Oversized images only trigger a warning and are still applied. For example, 3000
                // by 800 gives a long side of 3000, which is over 2048, so the warning is shown.
                // 1000 by 2000 passes both limits.
                if (shortSide > 1024 || longSide > 2048)
                {
                    OnWarningShowMessage(_languageService.GetText(TextTranslations.BackgroundImageToLarge, "2048", "1024"));
                }

                // Setting the image sets the bytes too, which the drawing editor and R-Control show.
                Drawing.BackgroundImage = image;
            }
            catch (Exception)
            {
                // A file that cannot be read or decoded leaves the drawing's image as it was and
                // skips the notifications below.
                OnShowMessage(_languageService.GetText(TextTranslations.FailedToOpenImage));
                return;
            }
            RaisePropertyChanged(() => Drawing);
            RaisePropertyChanged(() => BackgroundImageInfo);
        }

        public EventHandler<ErrorMessageEventArgs> ErrorMessage;
        public EventHandler<WarningMessageEventArgs> WarningMessage;

        /// <summary>
        /// When no handler is attached, the message falls back to a modal MessageBox.
        /// OnWarningShowMessage follows the same pattern.
        /// </summary>
        private void OnShowMessage(string message)
        {
            if (ErrorMessage != null)
            {
                ErrorMessage(this, new ErrorMessageEventArgs(message));
            }
            else
            {
                MessageBox.Show(message, _languageService.GetText(EditDrawingView.TextTranslations.ErrorMessage), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void OnWarningShowMessage(string message)
        {
            if (WarningMessage != null)
            {
                WarningMessage(this, new WarningMessageEventArgs(message));
            }
            else
            {
                MessageBox.Show(message, _languageService.GetText(EditDrawingView.TextTranslations.WarningMessage), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ExportBackgroundImage()
        {
            string fileName;
            var format = _languageService.GetText(TextTranslations.ExportImageFormats);
            if (!_commonDialogService.GetSingleSaveAsFileName(_languageService.GetText(TextTranslations.SaveBackgroudImageAs), format, out fileName))
            {
                return;
            }

            try
            {
                // The file is always written as PNG, whatever extension the user typed.
                Drawing.BackgroundImage.Save(fileName, ImageFormat.Png);
            }
            catch
            {
                // Nothing
            }
        }

        private void Save()
        {
            _waitCursor.Show();
            try
            {
                // Id 0 marks a drawing that is not stored yet, so it is created; otherwise it is
                // updated.
                if (Drawing.Id == 0) _drawingProvider.Create(Drawing);
                else _drawingProvider.Update(Drawing);
                // Only reached on success, so a failed save keeps the drawing marked dirty. Only
                // ApplicationException is caught here; other exceptions propagate.
                IsDirty = false;
            }
            catch (ApplicationException exception)
            {
                MessageBox.Show(_languageService.GetText(TextTranslations.UnabeToSaveTheDrawing) + " " + exception.Message);
            }
        }

        private void DeleteDrawingItem()
        {
            // The loop iterates a copy, so changes to SelectedDrawingItems while items are removed
            // cannot break the enumeration.
            var items = SelectedDrawingItems.ToList();
            foreach (var item in items)
            {
                Drawing.Items.Remove(item);                
            }
        }

        private void CloseView()
        {
            // Navigating away triggers ConfirmNavigationRequest, which prompts for unsaved
            // changes.
            _regionManager.RequestNavigate("DrawingsRegion", new Uri("DrawingsView", UriKind.Relative));
        }

        /// <summary>
        /// Adds a model object to the drawing, i.e. a camera, relay, etc.
        /// </summary>
        /// <param name="modelObject">The model object to add.</param>
        /// <param name="location">Where the object should be inserted. The center of the added icon will have this location.</param>
        /// <param name="errorMessage">The reason when the object could not be added; otherwise empty.</param>
        public bool AddObjectToDrawing(BaseModel modelObject, Point location, out string errorMessage)
        {
            if (modelObject == null)
            {
                errorMessage = _languageService.GetText(59115);
                return false;
            }

            try
            {
                // The count is checked before the provider creates anything, so with 300 or more
                // items nothing is added and false is returned.
                if (Drawing.Items.Count >= 300)
                {
                    errorMessage = _languageService.GetText(59114);
                    return false;
                }
                               
                var newDrawingItem = _drawingProvider.CreateDrawingItem(Drawing, modelObject);
                // The casts truncate the coordinates, so 12.7 becomes 12.
                newDrawingItem.X = (int)location.X;
                newDrawingItem.Y = (int)location.Y;

                MapIconToIconLibrary(newDrawingItem, IconLibrary);

                Drawing.Items.Add(newDrawingItem);
                // Adding the item raises CollectionChanged and marks the drawing dirty. This
                // handler makes later edits to the item do the same.
                newDrawingItem.PropertyChanged += DataChanged;

                // Clear and then Add pass the selection handler through null and then the new
                // item, so the new item ends up as the only selected item.
                SelectedDrawingItems.Clear();
                SelectedDrawingItems.Add(newDrawingItem);
            }
            catch (Exception exception)
            {
                // Any failure from creating or adding the item is turned into false with the
                // exception's message.
                errorMessage = exception.Message;
                return false;
            }
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// New icons are added before the old ones are removed, so the bound collection is never
        /// emptied during the reload. Each drawing item is pointed at the new instances in between.
        /// </summary>
        public void ReloadIconLibrary()
        {
            _logger.Debug("Reloading the icon library and updating the mapping with drawing item icons");
            var existingIcons = IconLibrary.ToList();
            var newIconList = _drawingProvider.GetAllDrawingItemIcons();
            foreach (var icon in newIconList)
            {
                IconLibrary.Add(icon);
            }

            foreach (var drawingItem in Drawing.Items)
            {
                MapIconToIconLibrary(drawingItem, newIconList);
            }

            foreach (var icon in existingIcons)
            {
                IconLibrary.Remove(icon);
            }
        }

        /// <summary>
        /// Replaces each icon reference with the library instance of the same Id, so items share
        /// the library objects. If no library icon matches, FirstOrDefault yields null and the icon
        /// is cleared. Alarm sections return early; doors have their opened and closed icons mapped
        /// separately.
        /// </summary>
        private static void MapIconToIconLibrary(DrawingItemModel newDrawingItem, IEnumerable<DrawingItemIconModel> iconLibrary)
        {
            var newAlarmSection = newDrawingItem as DrawingAlarmSectionModel;
            if (newAlarmSection != null)
            {
                if (newAlarmSection.AlarmSectionIcon.Icon != null)
                {
                    newAlarmSection.AlarmSectionIcon.Icon = FindIconInLibrary(newAlarmSection.AlarmSectionIcon.Icon.Id, iconLibrary);
                }
                return;
            }

            var newCamera = newDrawingItem as DrawingCameraModel;
            if (newCamera != null && newCamera.CameraIcon.Icon != null)
            {
                newCamera.CameraIcon.Icon = FindIconInLibrary(newCamera.CameraIcon.Icon.Id, iconLibrary);
            }

            var newDoor = newDrawingItem as DrawingDoorModel;
            if (newDoor != null)
            {
                if (newDoor.OpenedIcon.Icon != null)
                {
                    newDoor.OpenedIcon.Icon = FindIconInLibrary(newDoor.OpenedIcon.Icon.Id, iconLibrary);
                }
                if (newDoor.ClosedIcon.Icon != null)
                {
                    newDoor.ClosedIcon.Icon = FindIconInLibrary(newDoor.ClosedIcon.Icon.Id, iconLibrary);
                }
            }
        }

        private static DrawingItemIconModel FindIconInLibrary(int iconId, IEnumerable<DrawingItemIconModel> iconLibrary)
        {
            return iconLibrary.FirstOrDefault(icon => icon.Id == iconId);
        }

        public void Dispose()
        {
            RequestCurrentDropLocation = null;
            // Unregistering stops the shared shutdown command from calling OnShutdown on a
            // disposed instance.
            FenvatiaCommands.ShutdownCommand.UnregisterCommand(ShutdownCommand);
            _drawing = null;
            _iconLibrary = null;
            _selectedDrawingItem = null;
            _allDrawings = null;
            _allDrawingsTable = null;
            Permission = null;
            SelectBackgroundCommand = null;
            SaveBackgroundAsCommand = null;
            SaveCommand = null;
            // The handler is removed before the collection is dropped, so the collection no longer
            // refers back to this instance.
            SelectedDrawingItems.CollectionChanged -= SelectedDrawingItems_CollectionChanged;
            SelectedDrawingItems = null;
            DeleteSelectedItemsCommand = null;
            CloseViewCommand = null;
            ChooseParentCommand = null;
            ClearParentCommand = null;
            ErrorMessage = null;
            WarningMessage = null;
            _commonDialogService = null;
            _drawingProvider = null;
            _provider = null;
            _logger = null;
            _waitCursor = null;
            _languageService = null;
            _regionManager = null;
        }

        /// <summary>
        /// The values are text ids passed to the language service. AddObjectToDrawing passes two
        /// further ids as literals.
        /// </summary>
        private enum TextTranslations
        {
            LinksToThisDrawing = 59100,
            AvalibleOnUnit = 59101,
            DefaultDarwing = 59102,
            EvacuationPlan = 59103,
            NoImageSelected = 59104,
            CurrentImageSize = 59105,
            ImageFormats = 59106,
            SelectBackgroundImage = 59107,
            ExportImageFormats = 59108,
            SaveBackgroudImageAs = 59109,
            UnabeToSaveTheDrawing = 59110,
            UnableToAddObjectOnDrawing = 59111,
            BackgroundImageToLarge = 59112,
            FailedToOpenImage = 59113
        }
    }
}
