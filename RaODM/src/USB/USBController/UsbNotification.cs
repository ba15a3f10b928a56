/*
 * Asks Windows to send WM_DEVICECHANGE to a given window when a device interface of the class in
 * HidClassGuid arrives or is removed, and cancels that request again.
 * RegisterUsbDeviceNotification builds a DEV_BROADCAST_DEVICEINTERFACE filter, copies it into
 * unmanaged memory and hands it to user32. The returned handle lives in one static field, so a
 * second registration replaces it and UnregisterUsbDeviceNotification only undoes the latest one.
 */
using System;
using System.Runtime.InteropServices;

namespace DaldaLia.M5.ODM.USB.USBController
{
    /// <summary>
    /// Registers a window for WM_DEVICECHANGE notifications of HID devices (Windows only).
    /// </summary>
    public static class UsbNotification
    {
        public const int WmDevicechange = 0x0219;
        public const int DbtDevicearrival = 0x8000;
        public const int DbtDeviceremovecomplete = 0x8004;

        private const int DbtDevtypDeviceinterface = 5;
        private static readonly Guid HidClassGuid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");
        private static IntPtr _notificationHandle;

        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            var filter = new DevBroadcastDeviceInterface
            {
                DeviceType = DbtDevtypDeviceinterface,
                ClassGuid = HidClassGuid
            };
            // The API reads Size as the filter's length in bytes, so it takes the marshalled size
            // of the whole struct.
            filter.Size = Marshal.SizeOf(filter);
            var buffer = Marshal.AllocHGlobal(filter.Size);
            try
            {
                Marshal.StructureToPtr(filter, buffer, true);
                // Flags 0 names the recipient as a window handle, so notifications come as window
                // messages.
                _notificationHandle = RegisterDeviceNotification(windowHandle, buffer, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static void UnregisterUsbDeviceNotification()
        {
            UnregisterDeviceNotification(_notificationHandle);
        }

        /// <summary>
        /// Sequential layout keeps the field order the API reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DevBroadcastDeviceInterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            public short Name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);
    }
}
