/*
 * Numbers a USB device's deployment state, from Unknown (0) to Failed (4).
 */
using DaldaLia.M5.ODM.Annotations;

namespace DaldaLia.M5.ODM
{
    public enum UsbDeviceState
    {
        Unknown = 0,
        NotDeployed = 1,
        Deployed = 2,
        Pending = 3,
        Failed = 4
    }
}
