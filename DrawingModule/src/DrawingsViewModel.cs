/*
 * Drives the drawing list screen: it loads drawings and their unit relations into bindable item
 * view models, exposes create, copy, edit, delete, refresh, publish and import commands, and hands
 * the chosen drawing to the edit view through Prism region navigation. Each edit action sets
 * _drawingToEdit before navigating, and OnNavigatedFrom passes that value on as the region
 * context. Publishing is asynchronous: SendAllChangesToUnits starts server work tagged with a
 * fresh work id, progress and result events from the provider are filtered by that id, and a timer
 * ends the publish either shortly after the result arrives or after a 30 minute timeout.
 */
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.RcardService;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Presentation Model behind the drawing list
    /// </summary>
    public class DrawingsViewModel : NotificationObject, INavigationAware
    {
        private readonly IDrawingProvider _drawingProvider;
        private readonly IProvider _provider;
        private readonly LoggingContract.ILogger _log;
        private readonly IRegionManager _regionManager;
        private readonly IWaitCursor _waitCursor;
        private readonly LanguageServices.ILanguageService _languageService;
        /// <summary>
        /// Drawing handed to the edit view; set by each edit action just before navigation and read
        /// in OnNavigatedFrom, so it must be assigned before RequestNavigate is called.
        /// </summary>
        private DrawingModel _drawingToEdit;
        private DrawingViewModel _selectedDrawing;
        private DrawingUnitRelationViewModel _selectedRelation;
        /// <summary>
        /// Import dialog kept in a field so LoadWindows can fill its list after the dialog has
        /// opened.
        /// </summary>
        private OldIndigrafView _oldIndigrafView;
        /// <summary>
        /// Id of the current publish job; server progress and result events carrying any other id
        /// are ignored. It starts at 1 and is incremented before each publish, so the first publish
        /// uses 2.
        /// </summary>
        private int _publishDrawingWorkId;

        /// <summary>
        /// Created anew for each publish; its Elapsed handler finishes the publish on either
        /// timeout or result.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// True from the start of a publish until a matching result arrives;
        /// SendAllChangesToUnitsDone reads it to tell a timeout from a normal finish.
        /// </summary>
        private bool _publishTimedOut;

        internal event EventHandler<OkToDeleteEventArgs> QueryOkToDeleteDrawing;
        internal event EventHandler<ErrorMessageEventArgs> ErrorOccured; 

        public DrawingsViewModel(LoggingContract.ILogger log, IDrawingProvider drawingProvider, IProvider provider,
                                 IRegionManager regionManager, IWaitCursor waitCursor, LanguageServices.ILanguageService languageService)
        {
            _log = log;
            _drawingProvider = drawingProvider;
            _provider = provider;
            _regionManager = regionManager;
            _waitCursor = waitCursor;
            _languageService = languageService;
            _log.Debug("New instance of the Drawings view and viewmodel created");

            // Target units and both permissions are read once here; the command predicates keep
            // using these values for the life of the view model.
            TargetUnits = _provider.GetUnitsThatSupportDrawings();
            this.Drawings = new ObservableCollection<DrawingViewModel>();

            SelectedDrawing = Drawings.Count > 0 ? Drawings[1] : null;

            DrawingPermission = _provider.GetSecurityPermission(global::SystemResources.ApplicationFeature.Drawing);
            UnitPermission = _provider.GetSecurityPermission(global::SystemResources.ApplicationFeature.Unit);

            // Each predicate is re-evaluated by the UI on CanExecuteChanged; the
            // selection-dependent ones are refreshed from the SelectedDrawing setter.
            CreateDrawingCommand = new DelegateCommand(EditEmptyDrawing, () => DrawingPermission.CanCreate);
            CopyDrawingCommand = new DelegateCommand(EditCopyOfDrawing, () => (SelectedDrawing != null) && (DrawingPermission.CanCreate) && (DrawingPermission.CanUpdate));
            EditDrawingCommand = new DelegateCommand(EditDrawing, () => SelectedDrawing != null);
            DeleteDrawingCommand = new DelegateCommand(DeleteSelectedDrawing, () => SelectedDrawing != null && DrawingPermission.CanDelete);
            RefreshDrawingsCommand = new DelegateCommand(RefreshDrawings, () => true);
            SendToUnitsCommand = new DelegateCommand(SendAllChangesToUnits, () => UnitPermission.CanUpdate);
            ImportOldIndigrafDrawingCommand = new DelegateCommand(EditIndigrafDrawing, () => DrawingPermission.CanCreate);

            // Both handlers filter by _publishDrawingWorkId, so events from other server work are
            // ignored.
            _provider.ServerWorkInfoEvents += OnServerWorkInfoEvents;
            _provider.ServerAscWorkResultEvents += OnServerAscWorkResultEvent;
            _publishDrawingWorkId = 1;

            // Loads the list immediately; OnNavigatedTo reloads it again whenever the view is
            // navigated to.
            RefreshDrawings();
        }

        private void OnServerWorkInfoEvents(object sender, WorkInfoEventArgs e)
        {
            // Only progress for the current publish job and of the publish work type is forwarded.
            if (e.Id != _publishDrawingWorkId)
            {
                return;
            }
            if (e.WorkType != (int)ServerWork.ServerWorkEnum.PublishDrawings)
            {
                return;
            }
            // Param1 is progress and Param2 the total; the check avoids division by zero. For
            // example Param1 = 30 and Param2 = 120 gives 25.0 percent.
            if (e.Param2 > 0)
            {
                var pos = (100.0 * e.Param1) / e.Param2;
                _drawingProvider.OnProgressChangeEvent(true, pos);
            }
        }

        private void OnServerAscWorkResultEvent(object sender, AsyncServerEventArgs e)
        {
            if (e.Id != _publishDrawingWorkId)
            {
                return;
            }
            // A matching result marks the publish as not timed out and shortens the running timer
            // to 10 ms, so SendAllChangesToUnitsDone runs almost at once instead of after the full
            // timeout.
            if (_timer != null)
            {
                _publishTimedOut = false;
                _timer.Stop();
                _timer.Interval = 10.0;
                _timer.Start();
            }
        }

        private void OnSystemTimeChangedEvent(object sender, SystemTimeEventArgs e)
        {
        }

        #region Model

        public ObservableCollection<DrawingViewModel> Drawings { get; private set; }

        public ObservableCollection<UnitLiteModel> TargetUnits { get; private set; }

        public global::SystemResources.SecurityPermission DrawingPermission { get; private set; }

        public global::SystemResources.SecurityPermission UnitPermission { get; private set; }

        public DrawingViewModel SelectedDrawing
        {
            get
            {
                return _selectedDrawing;
            }
            set
            {
                // Skipping an unchanged value avoids redundant notifications; on a change, the
                // three commands that need a selection recheck whether they can run.
                if (_selectedDrawing == value) 
                    return;

                _selectedDrawing = value;
                this.RaisePropertyChanged(() => SelectedDrawing);
                CopyDrawingCommand.RaiseCanExecuteChanged();
                DeleteDrawingCommand.RaiseCanExecuteChanged();
                EditDrawingCommand.RaiseCanExecuteChanged();
            }
        }

        public DrawingUnitRelationViewModel SelectedRelation
        {
            get
            {
                return _selectedRelation;
            }
            set
            {
                if (_selectedRelation == value)
                    return;

                _selectedRelation = value;
                this.RaisePropertyChanged(() => SelectedRelation);
            }
        }

        #endregion

        #region Commands
        public DelegateCommand CreateDrawingCommand { get; private set; }
        public DelegateCommand CopyDrawingCommand { get; private set; }
        public DelegateCommand DeleteDrawingCommand { get; private set; }
        public DelegateCommand EditDrawingCommand { get; private set; }
        public DelegateCommand RefreshDrawingsCommand { get; private set; }
        public DelegateCommand SendToUnitsCommand { get; private set; }
        public DelegateCommand ImportOldIndigrafDrawingCommand { get; private set; }

        /// <summary>
        /// Creates a new drawing and sets the current _drawingToEdit and starts the edit view
        /// </summary>
        private void EditEmptyDrawing()
        {
            // Every path that adds a drawing checks the limit first; when reached, an error is
            // raised and the action stops.
            if (MaxDrawingsReached())
                return;

            _log.Debug("New empty drawing created");
            _drawingToEdit = NewDrawing();
            ShowEditDrawingView();
        }

        private bool MaxDrawingsReached()
        {
            // The error text is the translated message followed by the limit, for example the
            // message plus " 500".
            const int MaxDrawings = 500;
            if (Drawings.Count >= MaxDrawings)
            {
                ShowErrorMessage(_languageService.GetText((int) RcardM5.Resources.ApplicationText.su_MaxDrawings) + " " + MaxDrawings);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new custom indigraf drawing and starts the edit view
        /// </summary>
        private void EditIndigrafDrawing()
        {
            if (MaxDrawingsReached())
                return;

            _log.Debug("Edit imported IndiGraf drawing");

            // No DrawingModel. Need StateWindow.
            _oldIndigrafView = new OldIndigrafView(this, _drawingProvider)
            {
                Title = _languageService.GetText((int) RcardM5.Resources.ApplicationText.su_ReadingStateWindows),
                Owner = Application.Current.MainWindow,
            };

            // The worker thread only queues LoadWindows work on the UI dispatcher at Background
            // priority; ShowDialog then blocks here, and the queued work runs inside the dialog's
            // message loop after the dialog is shown, filling its state window list and replacing
            // the loading title.
            var loadWindow  = new Thread(LoadWindows) { Priority = ThreadPriority.Lowest};
            loadWindow.Start();
            _oldIndigrafView.ShowDialog();
        }

        /// <summary>
        /// Public entry used to supply a drawing from outside and open the edit view, following the
        /// same set-then-navigate order as the other edit actions.
        /// </summary>
        public void SetDrawingToEdit(DrawingModel d)
        {
            _drawingToEdit = d;
            ShowEditDrawingView();
        }

        private void LoadWindows()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Items are cleared first so the list holds only the state windows returned by
                // this call.
                _oldIndigrafView.StateWindowBox.Items.Clear();
                foreach (var sw in _drawingProvider.GetAllStateWindows(true))
                {
                    _oldIndigrafView.StateWindowBox.Items.Add(new StateWindowItem(sw));
                }
                _oldIndigrafView.Title = _languageService.GetText((int) RcardM5.Resources.ApplicationText.dc_IndigrafDrawing);
                _oldIndigrafView.UpdateLayout();
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Creates a new fresh drawing
        /// </summary>
        public DrawingModel NewDrawing()
        {
            // A new drawing starts at 100 percent zoom with a generated instruction image as
            // background and a translated default name.
            var backgroundImage = CreateDefaultBackgroundImage();

            return new DrawingModel()
                       {
                           ZoomLevel = 100,
                           BackgroundImage = backgroundImage,
                           Name = _languageService.GetText(58667),
                       };
        }

        private Image CreateDefaultBackgroundImage()
        {
            // The canvas is 650 by 400 pixels at 64 dpi, filled white, with a header and four
            // numbered steps drawn in black.
            const int x = 650; // Minimum size to which a drawing is resized.
            const int y = 400;
            var image = new Bitmap(x, y, PixelFormat.Format32bppArgb);
            image.SetResolution(64, 64);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.FillRectangle(Brushes.White, 0, 0, x, y);
                var stringFormat = new StringFormat {Alignment = StringAlignment.Near};
                var headerFont = new Font("Arial", 36, System.Drawing.FontStyle.Underline);
                var textFont = new Font("Arial", 24);
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                float headerY = 75;
                // Each text block starts 75 pixels from the left; its top moves down 75 pixels
                // after the header and 50 after each step, so tops are at 75, 150, 200, 250 and
                // 300.
                var rectangle = new RectangleF(75, headerY, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
                graphics.DrawString(_languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawingHeader), headerFont, Brushes.Black, rectangle, stringFormat);
                headerY += 75;
                rectangle = new RectangleF(75, headerY, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
                graphics.DrawString("1) " + _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawingStep1), textFont, Brushes.Black, rectangle, stringFormat);
                headerY += 50;
                rectangle = new RectangleF(75, headerY, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
                graphics.DrawString("2) " + _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawingStep2), textFont, Brushes.Black, rectangle, stringFormat);
                headerY += 50;
                rectangle = new RectangleF(75, headerY, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
                graphics.DrawString("3) " + _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawingStep3), textFont, Brushes.Black, rectangle, stringFormat);
                headerY += 50;
                rectangle = new RectangleF(75, headerY, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
                graphics.DrawString("4) " + _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawingStep4), textFont, Brushes.Black, rectangle, stringFormat);
                graphics.Save();

                // The picture is copied into a new bitmap, and the 64 dpi resolution is set again
                // on the copy so it matches the source.
                var clone = new Bitmap(image);
                clone.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                return clone;
            }
        }

        /// <summary>
        /// Creates a new drawing object filled with the state of the current selected drawing and starts the edit view
        /// </summary>
        private void EditCopyOfDrawing()
        {
            if (MaxDrawingsReached())
                return;

            _log.Debug("Copy of IndiGraf drawing created");

            // The provider builds the copy from the selected item's drawing; the command is only
            // enabled when a drawing is selected and the user may both create and update.
            _drawingToEdit = _drawingProvider.NewDrawingByCopyingDrawing(SelectedDrawing.Drawing);

            ShowEditDrawingView();
        }

        /// <summary>
        /// Loads a full detail drawing object based on the selected drawings id and starts the edit view
        /// </summary>
        private void EditDrawing()
        {
            _log.Debug("Loading a new fresh instance of the currently selected drawing");

            // The list item is not edited directly; a fresh full drawing is fetched by id from the
            // provider.
            _drawingToEdit = _drawingProvider.GetDrawing(SelectedDrawing.Drawing.Id);

            ShowEditDrawingView();
        }

        /// <summary>
        /// Deletes the selected drawing
        /// </summary>
        private void DeleteSelectedDrawing()
        {
            // With no subscriber the delete goes ahead without confirmation; with one, it proceeds
            // only if the handler sets Ok to true.
            if (QueryOkToDeleteDrawing != null)
            {
                var args = new OkToDeleteEventArgs();
                QueryOkToDeleteDrawing(this, args);
                if (!args.Ok)
                    return;
            }

            // A failure in either the delete or the reload is reported through ErrorOccured with
            // the exception message instead of being thrown.
            try
            {
                _drawingProvider.Delete(SelectedDrawing.Drawing);
                RefreshDrawings();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e.Message);
            }
        }

        private void ShowEditDrawingView()
        {
            _log.Debug("Start the navigation process to the edit view");
            // Prism calls OnNavigatedFrom on this view model during this navigation, which is how
            // _drawingToEdit reaches the edit view.
            _regionManager.RequestNavigate("DrawingsRegion", new Uri("EditDrawingView", UriKind.Relative));
        }

        private void SendAllChangesToUnits()
        {
            // Timeout in milliseconds: 30 * 60 * 1000 = 1,800,000.
            const int progressTimeout = 30 * 60 * 1000; // 30 minutes

            // Only one publish can run at a time; the flag is cleared again at the end of
            // SendAllChangesToUnitsDone.
            if (_drawingProvider.PublishWorkRunning)
            {
                return;
            }

            _waitCursor.ShowConstant();

            _drawingProvider.PublishWorkRunning = true;
            // A new id makes any late events from an earlier publish fail the id check in both
            // handlers.
            _publishDrawingWorkId++;

            _provider.SubscribeToAsynWorkEvents();
            _drawingProvider.OnProgressChangeEvent(true, 0);

            // The publish is assumed to time out until OnServerAscWorkResultEvent clears this
            // flag.
            _publishTimedOut = true;
            // The timer is started before the publish call, so a result that arrives during that
            // call already finds a timer to shorten.
            _timer = new System.Timers.Timer(progressTimeout);
            _timer.Elapsed += SendAllChangesToUnitsDone;
            _timer.Start();

            _log.Debug("PublishDrawings");
            _drawingProvider.PublishDrawings(_publishDrawingWorkId);
            _log.Debug("PublishDrawingsEnd");
        }

        /// <summary>
        /// Finishes publishing when the work result arrived or the timeout elapsed
        /// </summary>
        private void SendAllChangesToUnitsDone(object sender, EventArgs e)
        {
            // The timer would otherwise keep firing at its interval, since a System.Timers.Timer
            // repeats by default.
            _timer.Stop();
            _provider.UnsubscribeToAsynWorkEvents();

            // The message box is shown only when no matching result arrived before the timer
            // elapsed.
            if (_publishTimedOut)
            {
                _log.Debug("Timeout waiting for PublishDrawings()");
                 // On the UI thread, like the rest of the method's screen work.
                 System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => MessageBox.Show("Timeout waiting for drawings to publish",
                    _languageService.GetText(EditDrawingView.TextTranslations.ErrorMessage),
                    MessageBoxButton.OK, MessageBoxImage.Hand)));
            }

            // Progress display is turned off whether the publish finished or timed out.
            _drawingProvider.OnProgressChangeEvent(false, 0);

            // Elapsed runs on a thread-pool thread, so the reload of the bound collection and the
            // cursor change are marshalled to the UI dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RefreshDrawings();
                _waitCursor.Show();
            }));

            // Cleared last, after the list has reloaded, so a new publish cannot start while this
            // one is still finishing.
            _drawingProvider.PublishWorkRunning = false;
        }

        private void RefreshDrawings()
        {
            _waitCursor.Show();

            // The list is rebuilt from scratch on each call; the relations are fetched once and
            // the same list is shared by every item view model.
            Drawings.Clear();
            var drawings = _drawingProvider.GetDrawings();
            var allRelations = new List<DrawingUnitRelationModel>(_drawingProvider.GetAllDrawingUnitRelations());

            foreach (var drawing in drawings)
            {
                Drawings.Add(new DrawingViewModel(_log, _drawingProvider, _waitCursor, drawing, allRelations, TargetUnits, _languageService));
            }
            _log.Debug(string.Format("Refreshing all drawings. {0} drawings loaded", drawings.Count));
        }

        private void ShowErrorMessage(string message)
        {
             // With no subscriber to ErrorOccured, the message is not shown anywhere.
             ErrorOccured?.Invoke(this, new ErrorMessageEventArgs(message)); 
        }

        #endregion

        #region Input (language, etc.)

        /// <summary>
        /// Each label getter asks the language service for its text on every read rather than
        /// caching it.
        /// </summary>
        public string DrawingsText
        {
            get
            {
                return _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.DrawingsHeader);
            }
        }

        public string NewText
        {
            get
            {
                return _languageService.GetText<DrawingsViewTextTranslations>(DrawingsViewTextTranslations.NewDrawing);
            }
        }

        public string NewDrawingText
        {
            get
            {
                return _languageService.GetText(58663);
            }
        }

        public string CopyDrawingText
        {
            get
            {
                return _languageService.GetText(58660);
            }
        }

        public string ImportOlderIndigrafDrawingsText
        {
            get
            {
                return _languageService.GetText(58661);
            }
        }

        public string ImportMap59DrawingsText
        {
            get
            {
                return _languageService.GetText(58662);
            }
        }

        public string EditDrawingText
        {
            get
            {
                return _languageService.GetText(58652);
            }
        }

        public string DeleteDrawingText
        {
            get
            {
                return _languageService.GetText(58653);
            }
        }

        public string IconLibraryText
        {
            get
            {
                return _languageService.GetText(58654);
            }
        }

        public string UpdateManyUnitsText
        {
            get
            {
                return _languageService.GetText(58655);
            }
        }

        public string HideNotUsedUnitsText
        {
            get
            {
                return _languageService.GetText(58656);
            }
        }

        public string NotPublishedText
        {
            get
            {
                return _languageService.GetText(58659);
            }
        }

        public string PublishedWithDeviationsText
        {
            get
            {
                return _languageService.GetText(58658);
            }
        }

        public string PublishedText
        {
            get
            {
                return _languageService.GetText(58657);
            }
        }

        #endregion

        #region INavigationAware

        /// <summary>
        /// Navigated to the new empty drawing selection state
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Because the instance is reused, the list is reloaded each time this view is
            // navigated to, so changes from the edit view show up.
            _log.Debug("Navigated To Drawings view");
            RefreshDrawings();
        }

        /// <summary>
        /// Navigates to existing drawing instead of creating new one (this is how refreshes work)
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this instance for every navigation request to the
            // view.
            _log.Debug("Navigation is reusing existing instance of Drawings view");
            return true;
        }

        /// <summary>
        /// Save drawing being edited at navigation source
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Passes the drawing chosen by the last edit action to the target view through the
            // region context; this holds whatever _drawingToEdit was last set to.
            navigationContext.NavigationService.Region.Context = _drawingToEdit;
        }

        #endregion
    }

    /// <summary>
    /// Ok defaults to false, so a subscriber must set it to true for the delete to proceed.
    /// </summary>
    internal class OkToDeleteEventArgs : EventArgs
    {
        public bool Ok;
    }

    /// <summary>
    /// Wraps a state window for the import dialog's list box.
    /// </summary>
    internal class StateWindowItem
    {
        public StateWindowTransferObject StateWindow { get; private set; }

        public StateWindowItem(StateWindowTransferObject sw)
        {
            StateWindow = sw;
        }

        /// <summary>
        /// The list box shows each item through ToString, so the state window name is what the user
        /// sees.
        /// </summary>
        public override string ToString()
        {
            return StateWindow.Name;
        }
    }
}
