/*
 * Keeps the application, USB connection, USB device, data storage and password states, and picks
 * the main window's content from them. Each setter stores one value, then ShowNextView maps the
 * combined state to a View value and GotoView resolves that view from the Unity container and puts
 * it into the main window's ViewPresenter. Calls from other threads are queued onto the main
 * window's dispatcher.
 */
using Unity;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.Views;
using DaldaLia.M5.Resources;
using System;
using System.Windows;

namespace DaldaLia.M5.ODM
{
    public class ViewNavigation
    {
        private readonly ILogger _logger;
        private readonly IUnityContainer _container;
        private MainWindow _mainWindow;

        private ApplicationState _applicationState;
        private UsbConnectionState _usbConnectionState;
        private UsbDeviceState _usbDeviceState;
        /// <summary>
        /// Until SetDataStorage reports a database, the Normal state can only show the start
        /// screen.
        /// </summary>
        private DataStorageState _dataStorageState = DataStorageState.LocalDataMissing;
        private PasswordState _passwordState = PasswordState.Missing;

        public ViewNavigation(ILogger logger, IUnityContainer container)
        {
            _logger = logger;
            _container = container;
        }

        public ApplicationState ApplicationState
        {
            get { return _applicationState; }
        }

        public UsbConnectionState UsbConnectionState
        {
            get { return _usbConnectionState; }
        }

        public UsbDeviceState GetUsbDeviceState
        {
            get { return _usbDeviceState; }
        }

        /// <summary>
        /// Every setter recomputes the view from all stored states, so only the latest value of
        /// each state matters, not the order of the calls.
        /// </summary>
        public void SetApplicationState(ApplicationState newState)
        {
            _applicationState = newState;
            ShowNextView();
        }

        public void SetUsbConnection(UsbConnectionState newState)
        {
            _usbConnectionState = newState;
            ShowNextView();
        }

        public void SetDataStorage(DataStorageState newState)
        {
            _dataStorageState = newState;
            ShowNextView();
        }

        public void SetUsbDeviceState(UsbDeviceState newState)
        {
            _usbDeviceState = newState;
            ShowNextView();
        }

        public void SetPasswordState(PasswordState newState)
        {
            _passwordState = newState;
            ShowNextView();
        }

        private void ShowNextView()
        {
            // Stays StartScreen for any application state not handled below.
            View newView = View.StartScreen;
            switch (_applicationState)
            {
                case ApplicationState.DownloadData:
                    // USB device notification is switched off in DownloadData and UploadData and
                    // on again in Normal. DeviceTest and RealTimeClockTest leave it unchanged.
                    _container.Resolve<CoreUsbManager>().DisableUsbDeviceNotification();
                    newView = View.DownloadDataFromM5;
                    break;

                case ApplicationState.Normal:
                    _container.Resolve<CoreUsbManager>().EnableUsbDeviceNotification();
                    // Device views need both a database and a connected device. For example, with
                    // a database but no connection the start screen is shown.
                    if (_dataStorageState == DataStorageState.DatabaseExists && _usbConnectionState == UsbConnectionState.Connected)
                    {
                        // Unknown and Failed share one view. A device state not listed here leaves
                        // StartScreen.
                        switch (_usbDeviceState)
                        {
                            case UsbDeviceState.Unknown:
                            case UsbDeviceState.Failed:
                                newView = View.UnknownDevice;
                                break;
                            case UsbDeviceState.Deployed:
                                newView = View.UpdateDevice;
                                break;
                            case UsbDeviceState.Pending:
                                newView = View.PendingDevice;
                                break;
                            case UsbDeviceState.NotDeployed:
                                newView = View.DeployDevice;
                                break;
                        }
                    }
                    else
                    {
                        newView = View.StartScreen;
                    }
                    break;

                case ApplicationState.UploadData:
                    _container.Resolve<CoreUsbManager>().DisableUsbDeviceNotification();
                    newView = View.UploadData;
                    break;

                case ApplicationState.DeviceTest:
                    newView = View.DeviceTest;
                    break;

                // Shares the DeviceTest view value with the device test state.
                case ApplicationState.RealTimeClockTest:
                    newView = View.DeviceTest;
                    break;
                    
            }
            GotoView(newView);
        }

        private void GotoView(View view)
        {
            // The main window is looked up once and cached. If it isn't a MainWindow yet, the
            // change is dropped without a retry.
            if (_mainWindow == null)
            {
                _mainWindow = Application.Current.MainWindow as MainWindow;
                if (_mainWindow == null)
                    return;
            }
            if (!_mainWindow.Dispatcher.CheckAccess())
            {
                // BeginInvoke returns at once, so the setter that triggered this finishes before
                // the view changes.
                _mainWindow.Dispatcher.BeginInvoke((Action) (() => GotoView(view)));
                return;
            }
            var newContent = CreateView(view);
            // If the new view has the same type as the current content, the current content stays.
            // The new instance has already been resolved and its bindings refreshed at this point.
            if (_mainWindow.ViewPresenter.Content != null && newContent != null &&
                _mainWindow.ViewPresenter.Content.GetType() == newContent.GetType())
                return;
            _logger.Debug("Switching to view " + view);
            _mainWindow.ViewPresenter.Content = newContent;
        }

        /// <summary>
        /// Returns null for View values without a case here, such as DeviceTest.
        /// </summary>
        private MahApps.Metro.Controls.MetroContentControl CreateView(View view)
        {
            MahApps.Metro.Controls.MetroContentControl result = null;
            switch (view)
            {
                case View.StartScreen:
                    result = _container.Resolve<StartScreenView>();
                    break;
                case View.UpdateDevice:
                    result = _container.Resolve<UpdateDeviceView>();
                    break;
                case View.PendingDevice:
                    result = _container.Resolve<PendingDeviceView>();
                    break;
                case View.DeployDevice:
                    result = _container.Resolve<DeployDeviceView>();
                    break;
                case View.DownloadDataFromM5:
                    result = _container.Resolve<DownloadDataFromM5View>();
                    break;
                case View.UnknownDevice:
                    result = _container.Resolve<UnknownDeviceView>();
                    break;
                case View.UploadData:
                    // The catch rethrows unchanged, so a resolve failure reaches the caller as it
                    // would in the other cases.
                    try
                    { result = _container.Resolve<UploadDataToM5View>(); }
                    catch (Exception)
                    { throw; }
                    break;
            }
            // Bindings are refreshed on every switch, so the view reflects the current data before
            // it is displayed. The test states have no view here (the tests run in their own
            // windows), so the main window shows none.
            result?.UpdateBindings();
            return result;
        }
    }
}
