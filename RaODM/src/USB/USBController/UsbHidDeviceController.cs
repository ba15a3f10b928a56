using System;
using System.IO;
using System.Linq;
using DaldaLia.M5.LoggingContract;
using HidSharp;

namespace DaldaLia.M5.ODM.USB.USBController
{
    /// <summary>
    /// Knows which reader is plugged in. A reader is the HID device whose input and output reports are one message
    /// long (49 bytes). When none is found and the reader stand-in's assembly (NoKeyReaderStandIn.dll) lies beside
    /// the program, the stand-in is the plugged-in reader.
    /// </summary>
    public class UsbHidDeviceController
    {
        private const string StandInTypeName = "NoKeyReaderStandIn.StandInReaderStream, NoKeyReaderStandIn";
        private const int ReadTimeout = 5000;

        private readonly ILogger _logger;
        private UsbHidDeviceInfo _connectedUsbHidDevice;

        public UsbHidDeviceController(ILogger logger)
        {
            _logger = logger;
        }

        public event EventHandler ConnectedDeviceChanged;

        public UsbHidDeviceInfo ConnectedUsbHidDevice
        {
            get { return _connectedUsbHidDevice; }
            set
            {
                _connectedUsbHidDevice = value;
                ConnectedDeviceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsConnected
        {
            get { return _connectedUsbHidDevice != null; }
        }

        /// <summary>
        /// Looks for a reader; with notify set, ConnectedDeviceChanged is raised whatever was found.
        /// </summary>
        public void RefreshConnectedDevice(bool notify)
        {
            var device = FindReader();
            if (notify)
            {
                ConnectedUsbHidDevice = device;
            }
            else
            {
                _connectedUsbHidDevice = device;
            }
        }

        private UsbHidDeviceInfo FindReader()
        {
            try
            {
                var reader = DeviceList.Local.GetHidDevices().FirstOrDefault(device =>
                    device.GetMaxInputReportLength() == Message.TotalLength && device.GetMaxOutputReportLength() == Message.TotalLength);
                if (reader != null)
                {
                    _logger.Info("Reader found at " + reader.DevicePath);
                    return new UsbHidDeviceInfo(reader.DevicePath, () =>
                    {
                        var stream = reader.Open();
                        stream.ReadTimeout = ReadTimeout;
                        return stream;
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            var standIn = Type.GetType(StandInTypeName);
            if (standIn == null)
            {
                return null;
            }
            _logger.Info("No reader on USB, using the reader stand-in");
            return new UsbHidDeviceInfo("stand-in:" + standIn.FullName, () => (Stream)Activator.CreateInstance(standIn));
        }
    }
}
