/*
 * Hooks the main WPF window's message loop to watch Windows device-change messages, and asks the
 * HID device controller to re-scan whenever a device arrives or is removed. ConnectUsb must run
 * first: it captures the window handle that EnableUsbDeviceNotification later passes to the
 * registration call. The public entry points that touch WPF objects or registration move
 * themselves onto the UI dispatcher. Boolean flags make repeated connect, enable and disable calls
 * do nothing.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.USB.USBController;

namespace DaldaLia.M5.ODM.LocalData
{
	public class CoreUsbManager
	{
		private readonly ILogger _logger;

		private readonly UsbHidDeviceController _usbHidDeviceController;
		/// <summary>
		/// Holds IntPtr.Zero until ConnectUsb stores the main window's handle.
		/// </summary>
		private IntPtr _windowHandle;
		private bool _isUsbDeviceNotificationEnabled;
		/// <summary>
		/// Set only after the hook has been added, so a call that finds no HwndSource leaves it
		/// false and a later call can try again.
		/// </summary>
		private bool _isAttachedToUsb;

		public CoreUsbManager(ILogger logger,UsbHidDeviceController usbHidDeviceController)
		{
			_logger = logger;
			_usbHidDeviceController = usbHidDeviceController;
		}

		public void ConnectUsb()
		{
			if (_isAttachedToUsb)
			{
				return;
			}

			// The main window and HwndSource must be used on the UI thread. A call from another
			// thread re-enters this method synchronously through Dispatcher.Invoke and then
			// returns.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(ConnectUsb);
				return;
			}

			var helper = new WindowInteropHelper(Application.Current.MainWindow);
            var src = HwndSource.FromHwnd(helper.Handle);

            // FromHwnd gives null when the handle has no HwndSource, for example before the main
            // window's handle exists. The method then gives up without setting the attached flag.
            if (src == null)
            {
                return; 
            }

            _windowHandle = src.Handle;
            src .AddHook(UsbDeviceNotificationHandler);

            // Turns registration off once the hook is in place, so notifications start only after
            // an explicit EnableUsbDeviceNotification, which now has the real window handle.
            DisableUsbDeviceNotification();
			_isAttachedToUsb = true;
		}

		/// <summary>
		/// Looks once for a reader that was plugged in before the device notifications were registered.
		/// </summary>
		public void RefreshConnectedDevice()
		{
			_usbHidDeviceController.RefreshConnectedDevice(true);
		}

		/// <summary>
		/// The setter changes only the flag; it does not register or unregister anything with the
		/// system.
		/// </summary>
		public bool IsUsbDeviceNotificationEnabled
		{
			get
            {
                return _isUsbDeviceNotificationEnabled;
            }
			set
            {
                _isUsbDeviceNotificationEnabled = value;
            }
		}

		public void EnableUsbDeviceNotification()
		{
            if (Application.Current == null)
            {
                return;
            }

            // Checked before dispatching, so a repeated call from any thread returns at once.
            if (_isUsbDeviceNotificationEnabled)
			{
				return;
			}

			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(EnableUsbDeviceNotification);
				return;
			}

			UsbNotification.RegisterUsbDeviceNotification(_windowHandle);
			_isUsbDeviceNotificationEnabled = true;
		}

        public void DisableUsbDeviceNotification()
        {
            if (Application.Current == null)
            {
                return;
            }
            if (!_isUsbDeviceNotificationEnabled)
            {
                return;
            }

            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DisableUsbDeviceNotification);
                return;
            }

            UsbNotification.UnregisterUsbDeviceNotification();
            _isUsbDeviceNotificationEnabled = false;
        }

        private IntPtr UsbDeviceNotificationHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // Another hook has already consumed this message, so it is left alone.
            if (handled)
            {
                return IntPtr.Zero;
            }
            // Only WM_DEVICECHANGE matters here; its wParam carries the kind of event.
            if (msg == Win32MessageCodes.WmDeviceChange)
            {
                var usbEvent = (int)wparam;
                switch (usbEvent)
                {
                    case Win32MessageCodes.DeviceArrived:
	                    _logger.Info("HID USB device connected");
                        _usbHidDeviceController.RefreshConnectedDevice(true);  
                        break;
                    case Win32MessageCodes.DeviceRemoveComplete:
						_logger.Info("HID USB device disconnected");
                        // Removal fires for any device, so the reader counts as removed only if it
                        // is no longer found.
                        _usbHidDeviceController.RefreshConnectedDevice(false);
                        if (_usbHidDeviceController.ConnectedUsbHidDevice == null)
                        {
                            _usbHidDeviceController.ConnectedUsbHidDevice = null;
                        }
                        break;
                }
            }
            // Reporting the message as unhandled lets WPF pass it on to other hooks and to the
            // window procedure.
            handled = false;
            return IntPtr.Zero;
        }       
	}
}
