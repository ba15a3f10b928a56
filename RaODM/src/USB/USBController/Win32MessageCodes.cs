namespace DaldaLia.M5.ODM.USB.USBController
{
    /// <summary>
    /// WM_DEVICECHANGE and its wParam codes for a device that arrived or was removed.
    /// </summary>
    public static class Win32MessageCodes
    {
        public const int WmDeviceChange = 0x0219;
        public const int DeviceArrived = 0x8000;
        public const int DeviceRemoveComplete = 0x8004;
    }
}
