/*
 * Numbers the kinds of locally stored data, 0 to 6; DeviceTestViewModel reads values 2, 3 and 6.
 */
namespace DaldaLia.M5.ODM.LocalData
{
    internal enum OdmFileType
    {
        DeviceInfo = 0,
        IdentifyBlob = 1,
        DeploymentBlob = 2,
        UpdateBlob = 3,
        LogBlob = 4,
        LogRequestBlob = 5,
        FactoryResetBlob = 6
    }
}
