/*
 * Numbers the application's modes, from Normal (0) to UploadData (4).
 */
namespace DaldaLia.M5.ODM
{
    public enum ApplicationState
    {
        Normal = 0,
        DownloadData = 1,
        DeviceTest = 2,
        RealTimeClockTest = 3,
        UploadData = 4
    }
}
