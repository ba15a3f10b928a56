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

        // Drawings main window (numbered on in order: the language files are not in the tree)
        DrawingFileMenuItem = 0xE4C4,
        DrawingPrintMenuItem = 0xE4C5,
        DrawingExitMenuItem = 0xE4C6,
        DrawingHelpMenuItem = 0xE4C7,
        DrawingHelpMenuItemLink = 0xE4C8,
        DrawingAboutMenuItem = 0xE4C9,
        DrawingProductName = 0xE4CA,
        ShutdownApplication = 0xE4CB,
        ExitQuestion = 0xE4CC,
    }
}
