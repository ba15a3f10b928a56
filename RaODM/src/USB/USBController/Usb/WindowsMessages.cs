namespace DaldaLia.M5.ODM.USB.USBController.Usb
{
    /// <summary>
    /// The window message that carries device notifications.
    /// </summary>
    public enum WindowsMessages
    {
        DEVICECHANGE = 0x0219
    }

    /// <summary>
    /// The wParam codes of WM_DEVICECHANGE for an arrived and a removed device.
    /// </summary>
    public enum DeviceChangeNotificationCodes
    {
        DEVICE_ARRIVAL = 0x8000,
        DEVICE_REMOVE_COMPLETE = 0x8004
    }
}
