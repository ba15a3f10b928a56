/*
 * Names alarm input kinds 1 to 6, with 0 as the unspecified default.
 */
namespace DaldaLia.M5.RaServerDataAccess.Enums.Alarm
{
    public enum InputType
    {
        Unspecified = 0,
        Glass = 1,
        Ir = 2,
        AlarmButton = 3,
        Bolt = 4,
        Magnet = 5,
        Smoke = 6
    }
}
