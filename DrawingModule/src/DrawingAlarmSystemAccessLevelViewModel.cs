using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The alarm-system access levels of a door setting while its popup edits them; ApplyAccessLevel writes
    /// them to the setting, which is saved with the drawing.
    /// </summary>
    public class DrawingAlarmSystemAccessLevelViewModel
    {
        private readonly BoolWithAccessLevelPropertyModel _model;
        private readonly ILanguageService _languageService;

        public DrawingAlarmSystemAccessLevelViewModel(BoolWithAccessLevelPropertyModel model, ILanguageService languageService)
        {
            _model = model;
            _languageService = languageService;
            AccessLevel = model.AccessLevel;
        }

        public int AccessLevel { get; set; }

        public void ApplyAccessLevel()
        {
            _model.AccessLevel = AccessLevel;
        }
    }
}
