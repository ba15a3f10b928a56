/*
 * Watches Windows device-change messages and passes USB reader arrival and removal to the test
 * view model, and lets the Space key stand in for the manual test's Passed button. When the window
 * gets its native handle, it adds a hook to the message loop, registers for USB notifications, and
 * runs one arrival check at once. On each arrival or completed removal, the controller searches
 * again for a connected device, and the view model is told only if that search agrees with the
 * event.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.USB.USBController;
using DaldaLia.M5.ODM.USB.USBController.Usb;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    /// <summary>
    /// Interaction logic for DeviceTestWindow.xaml
    /// </summary>
    public partial class DeviceTestWindow : Window
    {
        private readonly ILogger _logger;
        private readonly UsbHidDeviceController _usbHidDeviceController;
        private readonly DeviceTestViewModel _viewModel;

        public DeviceTestWindow(ILogger logger, UsbHidDeviceController usbHidDeviceController, DeviceTestViewModel viewModel)
        {
            _logger = logger;
            _usbHidDeviceController = usbHidDeviceController;
            _viewModel = viewModel;

            // The view model is set as the data context before InitializeComponent, so bindings
            // made while loading the XAML find it.
            DataContext = viewModel;

            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The native handle exists only once the source is initialized, so hooking and
            // registering cannot happen in the constructor.
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            if (source == null)
            {
                return;
            }

            var hWnd = source.Handle;
            // The hook is added before registering, so notifications that follow registration
            // reach the handler.
            source.AddHook(UsbDeviceNotificationHandler); // add Windows message handler
            UsbNotification.RegisterUsbDeviceNotification(hWnd);
            // A reader plugged in before the start sends no notification: it is taken as arrived now.
            var handled = false;
            UsbDeviceNotificationHandler(hWnd, (int)WindowsMessages.DEVICECHANGE, (IntPtr)DeviceChangeNotificationCodes.DEVICE_ARRIVAL, IntPtr.Zero, ref handled);
        }

        IntPtr UsbDeviceNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // A message already marked handled by an earlier hook is passed through untouched.
            if (handled)
            {
                return IntPtr.Zero;
            }

            if (msg == (int)WindowsMessages.DEVICECHANGE)
            {
                // For DEVICECHANGE, wparam carries the event code; any code other than arrival or
                // completed removal returns without further action.
                int eventCode = (int)wparam;
                switch (eventCode)
                {
                    case (int)DeviceChangeNotificationCodes.DEVICE_ARRIVAL:
                        _logger.Info("HID USB device connected");
                        _usbHidDeviceController.RefreshConnectedDevice(true);
                        if (_usbHidDeviceController.ConnectedUsbHidDevice != null)
                        {
                            _viewModel.ReaderArrived(_usbHidDeviceController.ConnectedUsbHidDevice);
                        }
                        break;
                    case (int)DeviceChangeNotificationCodes.DEVICE_REMOVE_COMPLETE:
                        _logger.Info("HID USB device disconnected");
                        // Any completed removal searches again; the reader is reported removed only
                        // if no connected device is found.
                        _usbHidDeviceController.RefreshConnectedDevice(true);
                        // If another reader is still found after a removal, the view model keeps
                        // its reader state.
                        if (_usbHidDeviceController.ConnectedUsbHidDevice == null)
                        {
                            _viewModel.ReaderRemoved();
                        }
                        break;
                    default:
                        return IntPtr.Zero;
                }
            }

            // Handled stays false, so other hooks and default processing still see device
            // messages.
            handled = false;
            return IntPtr.Zero;
        }

        private void DeviceTestWindowOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Space does nothing while no test is running.
                if (!_viewModel.IsTestActive)
                {
                    return;
                }

                // Space acts only as the "Passed" button of the manual test, never as "Failed"
                if (TestPassedButton.Visibility == Visibility.Visible && TestPassedButton.IsEnabled)
                {
                    // execute command of the "Passed" button
                    // which contains an instruction to mark the current test as successful
                    var passedCommand = TestPassedButton.Command;
                    // The command runs only when it exists and currently allows execution.
                    if (passedCommand != null && passedCommand.CanExecute(null))
                    {
                        passedCommand.Execute(null);
                    }
                }
            }
        }
    }
}
