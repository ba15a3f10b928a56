namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// The texts of the drawing items, from the language service R-Control hands to the module
    /// (DrawingEditorModule.LanguageService).
    /// </summary>
    internal static class LanguageService
    {
        public static string GetText<TEnum>(TEnum textId)
        {
            return DrawingEditorModule.LanguageService.GetText(textId);
        }
    }

    // Text ids of the drawing items; their numbers are the string ids of the language files, which are not in the
    // tree, so they are numbered in order here.

    /// <summary>
    /// Texts of the door commands.
    /// </summary>
    public enum LanguageStringId
    {
        BLOCK_DOOR,
        LOCK_AS_CODE,
        LOCK_DOOR,
        MAX_VALUE_ERROR,
        OPEN_CONTINUOUSLY,
        OPEN_DOOR,
        OPEN_ONCE,
        OTHER,
        OVERRIDE,
        PROPERTY_MISMATCH,
        RELEASE_CARD,
        RELEASE_CARDANDPIN,
        RELEASE_PIN,
        RESET_DOOR,
        SAVESCENARIO,
        SCENARIO,
        SHORTEN_AUTO_RELOCK,
        UNLOCK,
        UNLOCK_AS_TIMEODE
    }

    /// <summary>
    /// Texts of the attendance-area and camera commands.
    /// </summary>
    public enum CommonViewResources
    {
        AdjustCounterCommand,
        AllowResetAreaCommand,
        AllowResetCardCommand,
        AllowStopCounterCommand,
        AttendanceAdjustCounter,
        AttendanceDisableCounter,
        FunctionsHeader,
        InteractiveCameraFunctionsHeaderName,
        SaveScenario,
        ScenarioHeader,
        ShowCamera,
        StopAntiPassbackCommand
    }

    public enum DraggingModes
    {
        AllowDragInView,
        NoDraggingAllowed
    }

    /// <summary>
    /// The canvas offsets (edges) of a dragged element that are set, so that move.
    /// </summary>
    [System.Flags]
    public enum ModificationDirection
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
