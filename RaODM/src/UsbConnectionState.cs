using DaldaLia.M5.ODM.Annotations;

namespace DaldaLia.M5.ODM
{
    /// <summary>
    /// State of the connection to the USB device
    /// </summary>
    public enum UsbConnectionState
    {
        /// <summary>
        /// Not connected to any device
        /// </summary>
        
        NotConnected = 0,
        /// <summary>
        /// Connection to device established
        /// </summary>

        Connected = 1
    }
}
