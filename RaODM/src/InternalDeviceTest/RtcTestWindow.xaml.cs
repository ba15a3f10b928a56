/*
 * Hosts the RTC test view and links Windows USB device notifications to its view model. Once the
 * window handle exists, it hooks the window's message procedure, registers for device
 * notifications and runs the arrival path once by hand. On arrival or removal, the handler asks
 * the USB controller to refresh its connected device and then connects or disconnects the view
 * model depending on whether a device is found. The set-time button passes either the current time
 * or a parsed custom time to the view model.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.USB.USBController;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    /// <summary>
    /// Interaction logic for RtcTestWindow.xaml
    /// </summary>
    public partial class RtcTestWindow : Window
    {
        private readonly ILogger _logger;
        private readonly UsbHidDeviceController _usbHidDeviceController;
        private readonly RtcTestViewModel _viewModel;

        public RtcTestWindow(ILogger logger, UsbHidDeviceController usbHidDeviceController, RtcTestViewModel viewModel)
        {
            _logger = logger;
            _usbHidDeviceController = usbHidDeviceController;
            _viewModel = viewModel;

            // The data context is set before InitializeComponent, so the view model is already in
            // place when the XAML is loaded.
            DataContext = viewModel;
            InitializeComponent();
        }

        /// <summary>
        /// The window handle exists only from this point on, which is why hooking and registration
        /// happen here and not in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            // Without an HwndSource no message hook can be added, so device notifications are not
            // set up at all.
            if (source == null)
            {
                return;
            }
            var hwndParent = source.Handle;

            source.AddHook(UsbDeviceNotificationHandler);

            UsbNotification.RegisterUsbDeviceNotification(hwndParent);
            // A reader plugged in before the start sends no notification: it is taken as arrived now.
            var handled = false;
            UsbDeviceNotificationHandler(hwndParent, UsbNotification.WmDevicechange, (IntPtr)UsbNotification.DbtDevicearrival, IntPtr.Zero, ref handled);
        }

        // Handle incoming device notification messages
        private IntPtr UsbDeviceNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            if (handled)
            {
                // The message has already been handled by others.
                return IntPtr.Zero;
            }

            if (msg == UsbNotification.WmDevicechange)
            {
                switch ((int)wparam)
                {
                    case UsbNotification.DbtDeviceremovecomplete:
                        _logger.Info("HID USB device disconnected");
                        // Removal fires for any device, so the view model disconnects only if the
                        // controller then finds no HID device.
                        _usbHidDeviceController.RefreshConnectedDevice(true);
                        if (_usbHidDeviceController.ConnectedUsbHidDevice == null)
                        {
                            // The view model is cleared before Disconnect so the button is
                            // disabled at once.
                            _viewModel.IsReaderConnected = false;
                            _viewModel.Disconnect();
                        }
                        break;

                    case UsbNotification.DbtDevicearrival:
                        _logger.Info("HID USB device connected");
                        _usbHidDeviceController.RefreshConnectedDevice(true);
                        if (_usbHidDeviceController.ConnectedUsbHidDevice != null)
                        {
                            _viewModel.IsReaderConnected = true;
                            _viewModel.Connect(_usbHidDeviceController.ConnectedUsbHidDevice);
                        }
                        break;
                    default:
                        break;
                }
            }

            // Leaving handled false lets other hooks and the default window procedure still see
            // the message.
            handled = false;
            return IntPtr.Zero;
        }

        /// <summary>
        /// The current time is used unless the custom option is checked. DateTime.TryParse reads
        /// the text in the current culture, and a failed parse shows a message and sends nothing to
        /// the view model.
        /// </summary>
        private void SetTimeButtonClick(object sender, RoutedEventArgs e)
        {
            DateTime time = DateTime.Now;

            if (CustomTimeRadioButton.IsChecked.GetValueOrDefault() && !DateTime.TryParse(CustomTimeTextBox.Text, out time))
            {
                MessageBox.Show("Ogiltigt tidsformat");
                return;
            }

            // IsChecked.Value expects the checkbox to hold true or false.
            _viewModel.SetTime(time, DlsCheckBox.IsChecked.Value);
        }
    }
}
