using DaldaLia.M5.Desktop;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.Views;
using DaldaLia.M5.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace DaldaLia.M5.ODM
{
    using ViewModels;

    // This class shows modeless dialogs and exposes a function to close it.
    // Only one instance of a modeless dialog is expected as we use modeless dialogs to show progress (of instances).
    // If more instances are required we need to instantiate the ProgressManager class multiple times.
    public class ProgressManager
    {
        private readonly IDialogService _dialogService;
        private readonly IWaitCursor _waitCursor;
        private readonly ILogger _logger;
        private List<ProgressItemViewModel> _progressItems;

        private ProgressViewModel _currentViewModel;
        private string _title;

        public ProgressManager(IDialogService dialogService, IWaitCursor waitCursor, ILogger logger)
        {
            _dialogService = dialogService;
            _waitCursor = waitCursor;
            _logger = logger;
        }

        /// <summary>
        /// Only one dialog at a time. While one is open, later calls are ignored, and its title and
        /// items are not replaced.
        /// </summary>
        public void ShowProgressView(string title, List<ProgressItemViewModel> progressItems)
        {
            if (_currentViewModel != null)
                return;
            _logger.Debug($"Show progress window '{title}'");
            _progressItems = progressItems;
            _currentViewModel = ShowModelessProgressView(title);
            _title = title;
        }

        public void ShowProgressView(string title, List<ProgressItemViewModel> progressItems, string domainName, string unitName)
        {
            if (_currentViewModel != null)
                return;
            _logger.Debug($"Show progress window '{title}'");
            _progressItems = progressItems;
            _currentViewModel = ShowModelessProgressView(title, domainName, unitName);
            _title = title;
        }

        public void HideProgressView()
        {
            // Dispatcher to switch from precededure call thread to UI thread
            var dispatcher = Application.Current.Dispatcher;
            // Invoke is synchronous, so the dialog is gone and the fields are cleared before this
            // call returns on any thread.
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(HideProgressView);
                return;
            }

            // This is logged even when no dialog is open. The null check below makes that case a
            // no-op.
            _logger.Debug($"Hide progress window '{_title}'");

            if (_currentViewModel == null)
                return;
            _currentViewModel.HideView();
            _currentViewModel = null;
            _progressItems = null;
        }

        /// <summary>
        /// Invoke blocks the calling thread until the popup exists, so the caller always receives
        /// the view model that the dialog is bound to.
        /// </summary>
        private ProgressViewModel ShowModelessProgressView(string title)
        {
            // Make sure to run a UI operation for the main application thread i.e. popup a modeless dialog
            ProgressViewModel result = null;
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(() => result = ShowModelessProgressView(title));
                return result;
            }
            _waitCursor.Show();
            result = new ProgressViewModel(_progressItems);
            var content = new ProgressView(result);
            // The modeless popup does not wait for the user. The main window must be a MainWindow,
            // otherwise the cast throws.
            _dialogService.ShowModelessPopup(((MainWindow)Application.Current.MainWindow).DialogRoot, content, title, PopupButton.Abort);
            return result;
        }

        /// <summary>
        /// Same as the overload above, but the view model also receives the domain and unit names.
        /// </summary>
        private ProgressViewModel ShowModelessProgressView(string title, string domainName, string unitName)
        {
            // Make sure to run a UI operation for the main application thread i.e. popup a modeless dialog
            ProgressViewModel result = null;
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(() => result = ShowModelessProgressView(title, domainName, unitName));
                return result;
            }
            _waitCursor.Show();
            result = new ProgressViewModel(_progressItems, domainName, unitName);
            var content = new ProgressView(result);
            _dialogService.ShowModelessPopup(((MainWindow)Application.Current.MainWindow).DialogRoot, content, title, PopupButton.Abort);
            return result;
        }
    }
}
