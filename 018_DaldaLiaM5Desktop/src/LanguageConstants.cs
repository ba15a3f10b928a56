namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Text ids passed to ILanguageService.GetText; changing a value changes the text shown.
    /// </summary>
    public enum LanguageConstants
    {
        // Logon
        SilentLogonInitialize = 0xE4BD,
        SilentLogonConnecting = 0xE4BE,
        SilentLogon = 0xE4BF,
        SilentLogonSuccess = 0xE4C0,
        SilentLogonFailure = 0xE4C1,
        LogonFailureTitle = 0xE4C2,
        TryAgain = 0xE4C3,
    }
}
