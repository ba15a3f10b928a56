using System;
using DaldaLia.M5.LanguageServices;
using M5ServerTypes;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// Texts of RaServer's alarm states.
    /// </summary>
    public static class RaAlarmLang
    {
        /// <summary>
        /// One text id per alarm state, in the states' order. Their numbers are the string ids of the language files,
        /// which are not in the tree, so they are numbered in order here.
        /// </summary>
        private enum AlarmStateText
        {
            AlarmOffUndefined,
            AlarmOff,
            AlarmOffMustReset,
            AlarmOn,
            AlarmOnMustReset,
            AlarmOnReseted,
            StateOn,
            AlarmOnMustResetPassword,
            AlarmOffMustResetPassword
        }

        /// <summary>
        /// Null for a value that is no alarm state.
        /// </summary>
        public static string GetAlarmStateText(Types.AlarmState alarmState, ILanguageService languageService)
        {
            if (!Enum.IsDefined(typeof(Types.AlarmState), alarmState)) return null;
            return languageService.GetText((AlarmStateText)(int)alarmState);
        }
    }
}
