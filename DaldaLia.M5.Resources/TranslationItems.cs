namespace DaldaLia.M5.Resources
{
    // Text ids for ILanguageService.GetText; their numbers are the string ids of the language files, which are not
    // in the tree, so they are numbered in order here.

    /// <summary>
    /// Texts of the logon window.
    /// </summary>
    public enum LogonViewTranslationItems
    {
        Exit,
        LogOn,
        SystemName,
        UserName,
        Password,
        Version,
        ProductName
    }

    /// <summary>
    /// Texts of the windows that configure the systems shown at logon.
    /// </summary>
    public enum MainWindowControlTranslationItems
    {
        WhatSystemsWillBeShownWhenLoggingIn,
        Close,
        SearchSystemOnNetwork,
        SearchSystemOnLocal,
        EnterServerAdressManually,
        ConnectToServer,
        ServerNameColumnTitle,
        AdvancedSettings,
        PortNumber,
        IpAddress,
        Connect,
        Cancel
    }

    public enum TemplateTranslationItems
    {
        DoublePersonloginTemplateContent
    }

    public enum UserTranslationItems
    {
        UserName,
        Password
    }

    /// <summary>
    /// Error texts; both take the service version and the client version as format arguments.
    /// </summary>
    public enum ErrorMessages
    {
        ServiceVersionNotMatch,
        ServiceVersionNotMatchClientIsOlder
    }
}
