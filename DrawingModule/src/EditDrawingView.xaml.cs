/*
 * Drives a drawing editor screen by linking its view model to dialogs, selection and
 * drag-and-drop. The constructor subscribes to view model events, and those handlers turn save
 * prompts and error and warning messages into message boxes, and drop-location requests into the
 * canvas mouse position. Selection moves both ways: a grid change updates the canvas and the view
 * model's collection, and a canvas change rebuilds the grid selection. Dropped objects go either
 * to a fixed default point or to the current mouse point on the canvas. When the view unloads, it
 * disposes the view model and releases the services it holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Unity;
using DaldaLia.HelpServices;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for EditDrawingView.xaml
    /// </summary>
    public partial class EditDrawingView : UserControl
    {
        private readonly IDrawingProvider _drawingProvider;
        private IUnityContainer _container;
        private IDialogService _dialogService;
        private ILanguageService _languageService;
        private IHelpService _helpService;
        private EditDrawingViewModel _viewModel;
        /// <summary>
        /// Together with cacheConNumber, this is a one-entry cache, so the provider is not queried
        /// again when the same conNumber is looked up twice in a row.
        /// </summary>
        private string cacheAccessLevelNames;
        /// <summary>
        /// It starts at -1 because the computed conNumber always falls between 0 and 0xFFFF, so the
        /// first lookup always reaches the provider.
        /// </summary>
        private int cacheConNumber = -1;

        public EditDrawingView(
            EditDrawingViewModel viewModel,
            IDrawingProvider drawingProvider,
            IDialogService dialogService,
            IUnityContainer container,
            ILanguageService languageService,
            IHelpService helpService)
        {
            _drawingProvider = drawingProvider;
            _languageService = languageService;
            _helpService = helpService;
            // Both handlers share GetDropEffect, so they differ only in where the dropped object
            // is placed.
            DefaultLocationDropHandler = new DropTarget<BaseModel>(GetDropEffect, DropOnDefaultLocation);
            LocationAwareDropHandler = new DropTarget<BaseModel>(GetDropEffect, DropOnMouseLocation);
            InitializeComponent();

            DataContext = viewModel;
            _viewModel = viewModel;
            // The view model raises this event when it needs the canvas mouse position, and the
            // handler fills in the event args.
            viewModel.RequestCurrentDropLocation += RequestCurrentDropLocation;
            viewModel.QuerySaveAs += ViewModelQuerySaveAs;
            viewModel.ErrorMessage += ErrorMessage;
            viewModel.WarningMessage += WarningMessage;

            _dialogService = dialogService;
            _container = container;

            SelectedDrawingItems = new ObservableCollection<DrawingItemModel>();
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, ShowHelp));
            DrawingEditView.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, ShowHelp));

            // The focus handler is attached only at runtime, so the designer does not run it.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Loaded += (sender, e) =>
                {
                    DrawingNameTextBox.Focus();
                };
            }
        }

        public ILanguageService LanguageService { get { return _languageService; } }

        public ObservableCollection<DrawingItemModel> SelectedDrawingItems { get; set; }

        private void ShowHelp(object sender, ExecutedRoutedEventArgs e)
        {
            _helpService.ShowHelpTopic(11600);
        }

        #region translations

        /// <summary>
        /// Each translation getter asks the language service again on every read, so nothing is
        /// cached here.
        /// </summary>
        public string PropertiesForItemSelectedText { get { return _languageService.GetText(58700); } }
        public string EditDrawingText { get { return _languageService.GetText(58701); } }
        public string SaveText { get { return _languageService.GetText(58702); } }
        public string CloseText { get { return _languageService.GetText(58703); } }
        public string DrawingPropertiesText { get { return _languageService.GetText(58704); } }
        public string ChooseParentDrawing { get { return _languageService.GetText(62028); } }
        /// <summary>
        /// The language service returns the base text, and the ellipsis is added to it here.
        /// </summary>
        public string ChooseParentButton { get { return _languageService.GetText(1301) + "..."; } }
        public string ChooseParentClearButton { get { return _languageService.GetText(62029); } }
        public string NameOnDrawingText { get { return _languageService.GetText(58705); } }
        public string BackgroundImageText { get { return _languageService.GetText(58706); } }
        public string DrawingUsedByText { get { return _languageService.GetText(58707); } }
        public string ResetAfterText { get { return _languageService.GetText(58708) + " "; } }
        public string PropertiesForNoItemSelectedText { get { return _languageService.GetText(58709); } }
        public string AlarmAreaAndSectionsTabText { get { return _languageService.GetText(58710); } }
        public string SystemUnitsTabText { get { return _languageService.GetText(58711); } }
        public string DrawingsTabText { get { return _languageService.GetText(58712); } }
        public string DeleteSelectedObjectText { get { return _languageService.GetText(58713); } }
        public string DrawingAreaTabText { get { return _languageService.GetText(58714); } }
        public string DrawingListTabText { get { return _languageService.GetText(58715); } }

        public String ShowAsListViewHeaderText { get { return _languageService.GetText(58716); } }
        public String TypeListViewHeaderText { get { return _languageService.GetText(58717); } }
        public String NameListViewHeaderText { get { return _languageService.GetText(58718); } }
        public String ManageIconText { get { return _languageService.GetText(58719); } }
        public String BackgroundImageChangeText { get { return _languageService.GetText(58721); } }
        public String BackgroundImageSaveAsText { get { return _languageService.GetText(58720); } }
        public String PositionListViewHeaderText { get { return _languageService.GetText(58725); } }
        public String AlarmaddressListViewHeaderText { get { return _languageService.GetText(58726); } }
        public String AttendanceAreaText { get { return _languageService.GetText(7397); } }
        public String CameraText { get { return _languageService.GetText(4835); } }
        public String UserCanSelectShorterTime { get { return _languageService.GetText(58728); } }
        
        public String ManageAccessLevelSecurity { get { return string.Concat(_languageService.GetText(8012), @"..."); } }

        #endregion
        /// <summary>
        /// These values are text ids passed straight to GetText, as the message handlers below
        /// show.
        /// </summary>
        internal enum TextTranslations
        {
            ManageIconLibrary = 58722,
            SaveChanges = 58723, 
            DoYouWantToSaveChanges = 58724,
            ErrorMessage = 58727,
            WarningMessage = 58729,
        }

        private void ViewModelQuerySaveAs(object sender, QuerySaveAsEventArgs e)
        {
            string querySaveChangedCaption = _languageService.GetText(TextTranslations.SaveChanges);
            string querySaveChangedContent = _languageService.GetText(TextTranslations.DoYouWantToSaveChanges);
            // Yes, No and Cancel map onto the three save responses. Any other result leaves
            // e.Response unchanged.
            switch (_dialogService.ShowMessageBox(DialogRoot, querySaveChangedCaption, querySaveChangedContent, DialogBoxButton.YesNoCancel))
            {
                case MessageBoxPopup.MessageBoxResult.Yes:
                    e.Response = SaveAsResponse.Save;
                    break;
                case MessageBoxPopup.MessageBoxResult.No:
                    e.Response = SaveAsResponse.DontSave;
                    break;
                case MessageBoxPopup.MessageBoxResult.Cancel:
                    e.Response = SaveAsResponse.Cancel;
                    break;
            }
        }

        private void ErrorMessage(object sender, ErrorMessageEventArgs e)
        {
            string caption = _languageService.GetText(TextTranslations.ErrorMessage);
            _dialogService.ShowMessageBox(DialogRoot, caption, e.Message);
        }
        private void WarningMessage(object sender, WarningMessageEventArgs e)
        {
            string caption = _languageService.GetText(TextTranslations.WarningMessage);
            _dialogService.ShowMessageBox(DialogRoot, caption, e.Message);
        }

        private void RequestCurrentDropLocation(object sender, RequestDropLocationOnDrawingEventArgs requestDropLocationOnDrawingEventArgs)
        {
            // This fills the caller's args object in place. DropOnMouseLocation calls this handler
            // directly to reuse it.
            requestDropLocationOnDrawingEventArgs.DropLocationOnDrawing = DrawingEditView.CurrentMouseLocation;
        }

        private void ManageIconLibraryButtonClick(object sender, RoutedEventArgs e)
        {
            // A fresh popup instance is resolved from the container on every click.
            var resolvedPopup = _container.Resolve<DrawingIconsLibraryPopupUserControl>();
           
               _dialogService.ShowModalPopup(DialogRoot, resolvedPopup, _languageService.GetText(TextTranslations.ManageIconLibrary));
            // The icon library is reloaded after the popup call, so the view model picks up any
            // library changes.
            _viewModel.ReloadIconLibrary();
        }

        private void ManageAccessLevelSecurityButtonClick(object sender, RoutedEventArgs e)
        {
            // With StaysOpen false, the popup closes when the user clicks outside it. MousePoint
            // places it at the cursor.
            var popup = new Popup
            {
                StaysOpen = false,
                Placement = PlacementMode.MousePoint
            };

            string availableGroups = "";
            // Only the first selected grid row is used, and only when it is a door. In every other
            // case availableGroups stays empty.
            if (DrawingItemsGridView.SelectedItems != null && DrawingItemsGridView.SelectedItems.Count > 0)
            {
                DrawingDoorModel drawingDoor = DrawingItemsGridView.SelectedItems[0] as DrawingDoorModel;
                if (drawingDoor != null)
                {
                    // This takes bits 12 to 27 of the unit id. For example, Id 0x01234567 masked
                    // gives 0x01234000, and shifting right by 12 gives 0x1234.
                    int conNumber = ((drawingDoor.Unit.Id & 0xffff000) >> 12);
                    // A cache miss fetches the names and stores both the result and its key. A hit
                    // reuses the previous string.
                    if (conNumber != cacheConNumber)
                    {
                        availableGroups = _drawingProvider.GetAlarmSystemAccessLevelNames(conNumber);
                        cacheAccessLevelNames = availableGroups;
                        cacheConNumber = conNumber;
                    }
                    else
                    {
                        availableGroups = cacheAccessLevelNames;
                    }
                }
            }

            // The model comes from the clicked button's data context. The as-cast gives null when
            // it is another type.
            var model = (((Button)e.OriginalSource).DataContext as BoolWithAccessLevelPropertyModel);

            var content = new DrawingAlarmSystemAccessLevelView(new DrawingAlarmSystemAccessLevelViewModel(model, _languageService),
                availableGroups,
                _languageService);
            content.DataContext = model;
            // Closing the content also closes the popup, alongside the close-on-outside-click
            // behaviour.
            content.Closed += (s, args) =>
            {
                popup.IsOpen = false;
            };

            var popupContent = new Border()
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1),
                Child = content
            };
            popup.Child = popupContent;
            popup.IsOpen = true;
        }

        private void TabControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Delete runs only when the command allows it, so an empty or locked selection
                // does nothing.
                if (_viewModel.DeleteSelectedItemsCommand.CanExecute())
                {
                    _viewModel.DeleteSelectedItemsCommand.Execute();
                }
            }
        }

        private void DataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = sender as DataGrid;
            // The canvas gets its own list copy of the grid selection.
            DrawingEditView.SetSelection(grid.SelectedItems.Cast<DrawingItemModel>().ToList());
            // The view model edits and deletes what is selected here (and, through SetDataGridSelection, on the canvas).
            _viewModel.SelectedDrawingItems.Clear();
            foreach (var item in grid.SelectedItems.Cast<DrawingItemModel>().ToList())
            {
                _viewModel.SelectedDrawingItems.Add(item);
            }
        }

        private void DrawingEditViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            var editView = sender as DrawingEditView;
            SetDataGridSelection(editView.SelectedItems);
        }

        /// <summary>
        /// The grid selection is rebuilt from scratch: everything is unselected first, then each
        /// canvas item is added. An empty input leaves nothing selected.
        /// </summary>
        private void SetDataGridSelection(IEnumerable<DrawingItemModel> selectedItems)
        {
            // The unselect-and-add pass runs between BeginInit and EndInit on the grid.
            DrawingItemsGridView.BeginInit();
            DrawingItemsGridView.UnselectAll();

            foreach (DrawingItemModel item in selectedItems)
            {
                DrawingItemsGridView.SelectedItems.Add(item);
            }

            DrawingItemsGridView.EndInit();
        }

        private void DropOnDefaultLocation(BaseModel modelObject, Point dropLocation)
        {
            // A new Point is (0,0). The dropLocation argument is ignored, and the warning toast
            // also appears at (0,0) relative to ListPanel.
            var defaultDropLocation = new Point();

            //I prefer to always drop on default location even if the drop is over the drawingcanvas
            string warningMessage;
            // AddObjectToDrawing returns false with a warning text when it declines the object.
            // The toast is shown only in that case.
            if (!_viewModel.AddObjectToDrawing(modelObject, defaultDropLocation, out warningMessage))
            {
                _dialogService.ShowToastMessage(ListPanel, warningMessage, defaultDropLocation);
            }

        }
        private void DropOnMouseLocation(BaseModel modelObject, Point dropLocation)
        {
            // The same handler that answers the view model's request is called directly here to
            // read the canvas mouse position.
            var currentMouseLocation = new RequestDropLocationOnDrawingEventArgs();
            RequestCurrentDropLocation(this, currentMouseLocation);

            string warningMessage;
            if (!_viewModel.AddObjectToDrawing(modelObject, currentMouseLocation.DropLocationOnDrawing, out warningMessage))
            {
                // The screen-space drop point is converted to DrawingPanel coordinates. Negative
                // values are clamped to 0 so the toast stays inside the panel, for example (-15,
                // 40) becomes (0, 40).
                Point point = DrawingPanel.PointFromScreen(dropLocation);
                point.X = Math.Max(point.X, 0);
                point.Y = Math.Max(point.Y, 0);
                _dialogService.ShowToastMessage(DrawingPanel, warningMessage, point);
            }

        }
        private DragDropEffects GetDropEffect(BaseModel modelObject)
        {
            // A null model rejects the drop. Any other model is offered as Copy and never as Move,
            // so the drag source keeps its item.
            if (modelObject == null)
            {
                return DragDropEffects.None;
            }
            return DragDropEffects.Copy;
        }

        public IDropTarget DefaultLocationDropHandler { get; set; }
        public IDropTarget LocationAwareDropHandler { get; set; }

        private void EditDrawingView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The view model is disposed first, while the reference is still set, and then
            // released.
            _viewModel.Dispose();
            _viewModel = null;
            DefaultLocationDropHandler = null;
            LocationAwareDropHandler = null;
            SelectedDrawingItems = null;
            _container = null;
            _dialogService = null;
            _languageService = null;
            _helpService = null;
            // The canvas gets its own Unload call after this view drops its references, and
            // GC.Collect follows to request a collection.
            DrawingEditView.Unload();
            GC.Collect();
        }
    }
}
