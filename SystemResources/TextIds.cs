namespace SystemResources
{
    // Text ids for ILanguageService.GetText; their numbers are the string ids of the language files, which are
    // not in the tree.

    /// <summary>
    /// Texts of menus, buttons and settings.
    /// </summary>
    public enum MenuItemText
    {
        DLG_CANCEL_BUTTON,
        DLG_SAVE_CHANGES_BUTTON,
        DLG_SETTINGS_TEXT,
        DLG_SHOW_ON_rtouch50_UNIT_TEXT,
        DLG_SHOW_PUBLIC_ALARM_ZONE_PLANS,
        DLG_SHOW_PUBLIC_STATE_PLANS,
        DRAWING_PROPERTY_IS_ALSO_STANDARD_TEXT,
        FORCE_VISIBLE_TO_ALL_UNITS_TEXT,
        IGNORE_ACCESS_LEVEL_SECURITY_TEXT,
        SHOW_AUTOMATIC_ON_ALARM_TEXT,
        SHOW_AUTOMATIC_ON_EVACUATION_TEXT
    }

    /// <summary>
    /// Texts of dialogs.
    /// </summary>
    public enum DialogText
    {
        AccessLevel,
        DLG_ACCESS_LABEL
    }
}
