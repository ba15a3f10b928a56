/*
 * Outcome of a popup; Close is zero, so it is the default.
 */
namespace DaldaLia.M5.Desktop.DialogPopup
{
    public enum PopupResult
    {
        Close = 0,
        Cancel = 1,
        Ok = 2
    }
}
