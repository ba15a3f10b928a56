using System;
using System.IO;

namespace DaldaLia.M5.ODM.USB.USBController
{
    /// <summary>
    /// A reader found on USB: its device path and how a report stream is opened on it.
    /// </summary>
    public class UsbHidDeviceInfo
    {
        private readonly Func<Stream> _open;

        internal UsbHidDeviceInfo(string devicePath, Func<Stream> open)
        {
            DevicePath = devicePath;
            _open = open;
        }

        public string DevicePath { get; private set; }

        internal Stream Open()
        {
            return _open();
        }
    }
}
