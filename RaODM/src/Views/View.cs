namespace DaldaLia.M5.ODM.Views
{

  /// <summary>
  /// Each memeber here corresponds to a particular view in the application.
  /// </summary>
  public enum View : int
  {
    /// <summary>
    /// Value 0 is ApplicationLocked, so an unset View means the locked screen.
    /// </summary>
    ApplicationLocked = 0,
    StartScreen = 1,
    DeployDevice = 2,
    UpdateDevice = 3,
    PendingDevice = 4,
    UnknownDevice = 5,
    DownloadDataFromM5 = 6,
    DeviceTest = 7,
    RealTimeClockTest = 8,
    UploadData = 9
  }
}
