// Text ids for ILanguageService.GetText; their numbers are the string ids of the language files, which are not in
// the tree, so they are numbered in order here.
namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Texts of the scenarios.
    /// </summary>
    public enum LanguageResource
    {
        SceneNameMustBeUnique,
        SaveScenarioCap,
        NoCommandSelected,
        SaveScenarioViewTitle,
        Name,
        CommandLabel,
        Shortcut,
        SelectedObjectsLabel,
        Save,
        Cancel,
        ConfirmCheckBoxLabel,
        DeleteSceneText,
        DeleteSceneCap,
        LoadScenariosFailed,
        LoadScenariosCap,
        ScenariosTabName
    }

    /// <summary>
    /// Texts of the system list.
    /// </summary>
    public enum LanguageConstantsOC
    {
        ALLMYOBJECTS,
        SYSTEM
    }

    /// <summary>
    /// Texts of signing and printing an alarm.
    /// </summary>
    public enum LngEnum
    {
        LNGSIGNALARMINDIALOG,
        LNGALARMPRINT,
        LNGSIGNALARM
    }

    /// <summary>
    /// Texts of the start (licence) and of the video systems.
    /// </summary>
    public enum SystemTextId
    {
        NoValidLicensesRControl,
        RControl,
        NoValidLicenseForTheSpecificCamera,
        VideoSystemsNotFound,
        NoVideoSystemFactoryFoundFor
    }

    public enum TabTextId
    {
        NoCCTVModule,
        CCTV
    }
}

namespace RcontrolLanguage
{
    /// <summary>
    /// Column and check-box texts of the alarm list.
    /// </summary>
    public enum ETextId
    {
        mTime,
        mSignal,
        mAlarmConfirmation,
        mUser,
        mAutoPrintAlarm
    }
}
