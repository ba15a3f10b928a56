/*
 * Builds the view-model row for one pairing of a unit and a drawing. It holds the relation flags
 * the user edits and a published-status display. The constructor looks up any existing relation
 * for the pair and calls RefreshRelationStatus. That method reloads every flag from the relation,
 * or from defaults when there is none, then derives Status, StatusText, StatusTextLong and
 * TooltipText. CreateOrUpdateRelation sends the edited flags to the drawing provider, and
 * DeleteRelation removes the relation. Both replace _currentRelation with the provider's outcome
 * and refresh, so afterwards the shown flags mirror the stored relation rather than unsaved edits.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using SystemResources;

namespace DaldaLia.M5.Desktop
{
    public class DrawingUnitRelationViewModel : NotificationObject
    {
        private readonly ILogger _log;
        private readonly IDrawingProvider _drawingProvider;
        private readonly IWaitCursor _waitCursor;
        private readonly ILanguageService _languageService;
        private bool _isEvacuationPlan;
        private bool _isDefaultDrawing;
        private bool _isLogonRequired;
        private bool _bringToFrontOnAlarm;
        private bool _isPublicDoorStatePlan;
        private bool _isPublicAlarmZonePlan;
        /// <summary>
        /// The stored relation for this unit and drawing, or null when none exists; every save,
        /// delete and refresh works from this field.
        /// </summary>
        private DrawingUnitRelationModel _currentRelation;
        private RelationStatus _status;
        private string _statusText;
        private string _statusTextLong;
        private string _tooltipText;

        /// <summary>
        /// Keys passed to ILanguageService.GetText for the status and tooltip texts; each member is
        /// used by RefreshRelationStatus or MakeTooltipText.
        /// </summary>
        private enum TextTranslations
        {
            Published = 59250,
            NotPublished = 59251,
            PublishedWithOlderVersion = 59252,
            TransmissionInProgress = 59253,
            ToolTipDrawingNotAvailable = 59254,
            TooltipDrawingVisibleWhenLoggedOn = 59255,
            TooltipDrawingIsPublic = 59256,
            TooltipDrawingIsPublicAndDefault = 59257,
            TooltipSuffixEvacuationPlan = 59258,
            TooltipSuffixBringToFrontOnAlarm = 59259,
            ToolTipSufficEvacuationPlanAndBringToFrontOnAlarm = 59260
        };

        public UnitLiteModel Unit { get; private set; }
        public DrawingModel Drawing { get; private set; }
        /// <summary>
        /// Setters are private, so Status and the three texts change only through
        /// RefreshRelationStatus; each setter skips the change notification when the value is
        /// unchanged.
        /// </summary>
        public RelationStatus Status
        {
            get { return _status; }
            private set
            {
                if (_status == value) return;
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }
        public string StatusText
        {
            get { return _statusText; }
            private set
            {
                if (_statusText == value) return;
                _statusText = value;
                RaisePropertyChanged(() => StatusText);
            }
        }
        public string StatusTextLong
        {
            get { return _statusTextLong; }
            private set
            {
                if (_statusTextLong == value) return;
                _statusTextLong = value;
                RaisePropertyChanged(() => StatusTextLong);
            }
        }
        public string TooltipText
        {
            get { return _tooltipText; }
            private set
            {
                if (_tooltipText == value) return;
                _tooltipText = value;
                RaisePropertyChanged(() => TooltipText);
            }
        }
        public DateTime DrawingSaveDate { get; private set; }
        public DateTime UnitUpdateDate { get; private set; }

        /// <summary>
        /// Bound command that saves the current flag values by running CreateOrUpdateRelation; it
        /// takes no parameter and has no can-execute check.
        /// </summary>
        public System.Windows.Input.ICommand SetRelationCommand { get; private set; }

        public DrawingUnitRelationViewModel(ILogger log, IDrawingProvider drawingProvider,
            UnitLiteModel unit, DrawingModel drawing, System.Collections.Generic.List<DrawingUnitRelationModel> allRelations,
            IWaitCursor waitCursor, ILanguageService languageService)
        {
            _log = log;
            _drawingProvider = drawingProvider;
            _waitCursor = waitCursor;
            _languageService = languageService;
            Unit = unit;
            Drawing = drawing;
            SetRelationCommand = new DelegateCommand(CreateOrUpdateRelation);
            // List.Find returns the first relation matching both ids, or null when none matches,
            // which starts the row in the no-relation state; allRelations must not be null.
            _currentRelation = allRelations.Find(r => r.DrawingId == Drawing.Id && r.UnitId == Unit.Id);
            // Runs here so the flags, status and tooltip are filled before the view binds to them.
            RefreshRelationStatus();
        }

        /// <summary>
        /// Either updates the existing relation in place with the current flag values or builds a
        /// new one for this drawing and unit, typed by Unit.Type; in both cases the object the
        /// provider returns becomes _currentRelation.
        /// </summary>
        internal void CreateOrUpdateRelation()
        {
            _waitCursor.Show();
            if (_currentRelation != null)
            {
                _currentRelation.IsDefaultDrawing = IsDefaultDrawing;
                _currentRelation.IsEvacuationPlan = IsEvacuationPlan;
                _currentRelation.BringToFrontOnAlarm = BringToFrontOnAlarm;
                _currentRelation.IsLogonRequired = IsLogonRequired;
                _currentRelation.IsPublicDoorStatePlan = IsPublicDoorStatePlan;
                _currentRelation.IsPublicAlarmZonePlan = IsPublicAlarmZonePlan;
                // The provider's returned relation replaces the local one, so values it assigns on
                // save are what the next refresh reads.
                _currentRelation = _drawingProvider.SetDrawingToUnitRelation(_currentRelation);
            }
            else
            {
                var newRelation = new DrawingUnitRelationModel
                {
                    DrawingId = Drawing.Id,
                    UnitId = Unit.Id,
                    DrawingUnitRelationType = Unit.Type,
                    IsDefaultDrawing = IsDefaultDrawing,
                    IsEvacuationPlan = IsEvacuationPlan,
                    BringToFrontOnAlarm = BringToFrontOnAlarm,
                    IsLogonRequired = IsLogonRequired,
                    IsPublicDoorStatePlan = IsPublicDoorStatePlan,
                    IsPublicAlarmZonePlan = IsPublicAlarmZonePlan
                };
                _currentRelation = _drawingProvider.SetDrawingToUnitRelation(newRelation);
            }
            // Reloads the flags from the saved relation and recomputes status and tooltip, so the
            // display reflects what the provider stored.
            RefreshRelationStatus();
        }

        /// <summary>
        /// Does nothing when there is no relation; otherwise removes it through the provider and
        /// drops the local reference.
        /// </summary>
        internal void DeleteRelation()
        {
            if (_currentRelation == null) return;
            _drawingProvider.DeleteDrawingToUnitMap(_currentRelation);
            _currentRelation = null;
            // With _currentRelation null, the refresh resets the flags to defaults, including
            // IsLogonRequired true, and asks the provider for the status of a missing relation.
            RefreshRelationStatus();
        }

        /// <summary>
        /// Order matters: Status must be set and the flags reloaded before MakeTooltipText runs,
        /// because the tooltip is derived from both.
        /// </summary>
        internal void RefreshRelationStatus()
        {
            // The provider is asked even when _currentRelation is null, so it must accept null and
            // return a status for an absent relation.
            Status = _drawingProvider.GetRelationStatus(_currentRelation);
            if (_currentRelation == null)
            {
                IsDefaultDrawing = false;
                IsEvacuationPlan = false;
                // With no relation the drawing defaults to requiring logon, which MakeTooltipText
                // turns into the logged-on-only tooltip unless the status is NotPublished.
                IsLogonRequired = true;
                BringToFrontOnAlarm = false;
                IsPublicDoorStatePlan = false;
                IsPublicAlarmZonePlan = false;
            }
            else
            {
                IsDefaultDrawing = _currentRelation.IsDefaultDrawing;
                IsEvacuationPlan = _currentRelation.IsEvacuationPlan;
                IsLogonRequired = _currentRelation.IsLogonRequired;
                BringToFrontOnAlarm = _currentRelation.BringToFrontOnAlarm;
                IsPublicDoorStatePlan = _currentRelation.IsPublicDoorStatePlan;
                IsPublicAlarmZonePlan = _currentRelation.IsPublicAlarmZonePlan;
            }

            TooltipText = MakeTooltipText();

            // Maps the status to a one-character marker and a longer localized text; a status not
            // listed here leaves both texts at their previous values. Example:
            // PublishedWithOlderVersion and TransmissionInProgress both show "!" and differ only
            // in StatusTextLong.
            switch (Status)
            {
                case RelationStatus.Published:
                    StatusText = "✓";
                    StatusTextLong = _languageService.GetText(TextTranslations.Published);
                    break;
                case RelationStatus.NotPublished:
                    StatusText = @"-";
                    StatusTextLong = _languageService.GetText(TextTranslations.NotPublished);
                    break;
                case RelationStatus.PublishedWithOlderVersion:
                    StatusText = @"!";
                    StatusTextLong = _languageService.GetText(TextTranslations.PublishedWithOlderVersion);
                    break;
                case RelationStatus.TransmissionInProgress:
                    StatusText = @"!";
                    StatusTextLong = _languageService.GetText(TextTranslations.TransmissionInProgress);
                    break;
            }
        }

        /// <summary>
        /// Picks the tooltip in priority order: not published wins over everything, then logon
        /// required, and only a public drawing gets the default wording and suffixes.
        /// </summary>
        private string MakeTooltipText()
        {
            if (Status == RelationStatus.NotPublished)
                return _languageService.GetText(TextTranslations.ToolTipDrawingNotAvailable);

            if (IsLogonRequired)
                return _languageService.GetText(TextTranslations.TooltipDrawingVisibleWhenLoggedOn);

            // Example: public, default, evacuation plan and not brought to front on alarm gives
            // the public-and-default text, a space and the evacuation-plan suffix; with both flags
            // set, the single combined suffix is appended instead of two.
            var retval = _languageService.GetText(TextTranslations.TooltipDrawingIsPublic);
            if (IsDefaultDrawing)
                retval = _languageService.GetText(TextTranslations.TooltipDrawingIsPublicAndDefault);
            if (IsEvacuationPlan && !BringToFrontOnAlarm)
                retval += " " + _languageService.GetText(TextTranslations.TooltipSuffixEvacuationPlan);
            else if (!IsEvacuationPlan && BringToFrontOnAlarm)
                retval += " " + _languageService.GetText(TextTranslations.TooltipSuffixBringToFrontOnAlarm);
            else if (IsEvacuationPlan && BringToFrontOnAlarm)
                retval += " " + _languageService.GetText(TextTranslations.ToolTipSufficEvacuationPlanAndBringToFrontOnAlarm);

            return retval;
        }

        /// <summary>
        /// The flag setters only raise change notifications; nothing is saved until
        /// CreateOrUpdateRelation runs, and the next refresh overwrites unsaved edits.
        /// </summary>
        public bool IsDefaultDrawing
        {
            get { return _isDefaultDrawing; }
            set
            {
                if (value == _isDefaultDrawing) return;
                _isDefaultDrawing = value;
                RaisePropertyChanged(() => IsDefaultDrawing);
            }
        }

        public bool IsEvacuationPlan
        {
            get { return _isEvacuationPlan; }
            set
            {
                if (value == _isEvacuationPlan) return;
                _isEvacuationPlan = value;
                RaisePropertyChanged(() => IsEvacuationPlan);
            }
        }

        public bool IsPublicDoorStatePlan
        {
            get { return _isPublicDoorStatePlan; }
            set
            {
                if (value == _isPublicDoorStatePlan) return;
                _isPublicDoorStatePlan = value;
                RaisePropertyChanged(() => IsPublicDoorStatePlan);
            }
        }

        public bool IsPublicAlarmZonePlan
        {
            get { return _isPublicAlarmZonePlan; }
            set
            {
                if (value == _isPublicAlarmZonePlan) return;
                _isPublicAlarmZonePlan = value;
                RaisePropertyChanged(() => IsPublicAlarmZonePlan);
            }
        }

        /// <summary>
        /// Derived on each read as the negation of IsLogonRequired; it has no backing field.
        /// </summary>
        public bool IsPublicDrawing
        {
            get { return !IsLogonRequired; }
        }

        public bool IsLogonRequired
        {
            get { return _isLogonRequired; }
            set
            {
                if (value == _isLogonRequired) return;
                _isLogonRequired = value;
                RaisePropertyChanged(() => IsLogonRequired);
            }
        }

        public bool BringToFrontOnAlarm
        {
            get { return _bringToFrontOnAlarm; }
            set
            {
                if (value == _bringToFrontOnAlarm) return;
                _bringToFrontOnAlarm = value;
                RaisePropertyChanged(() => BringToFrontOnAlarm);
            }
        }
    }
}
