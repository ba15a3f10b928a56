namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// The read-only icons that come with the system; an icon's Description holds the number of its member.
    /// </summary>
    public enum DrawingStandardIcon
    {
        CameraIcon,
        DefaultAlarmSectionIcon,
        Door30Cm,
        OpenDoor30Cm,
        LookArea,
        MiddleArea,
        OutdoorArea,
        RadioArea,
        RearArea,
        WalkArea
    }
}
