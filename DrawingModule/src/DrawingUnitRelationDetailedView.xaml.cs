/*
 * Edits the settings that link a drawing to a unit. The Relation dependency property holds the
 * view model, and each time it is set to a non-null value its change callback copies the
 * relation's status and flags into local properties bound to checkboxes. Saving either writes
 * those flags back and creates or updates the relation, or deletes it when the drawing is no
 * longer visible on the unit. It then raises the bubbling RelationUpdated event and Closed.
 * Cancelling reloads from Relation and raises only Closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    public partial class DrawingUnitRelationDetailedView : MahApps.Metro.Controls.MetroContentControl, INotifyPropertyChanged
    {
        readonly ILanguageService _languageService;
        /// <summary>
        /// Invoked by both commands as their last step, after any changes are written.
        /// </summary>
        public EventHandler Closed;

        /// <summary>
        /// Registered with RelationChanged as its change callback, so assigning Relation, from code
        /// or through a binding, refreshes the editable copies.
        /// </summary>
        public static readonly DependencyProperty RelationProperty = DependencyProperty.Register("Relation", typeof(DrawingUnitRelationViewModel), typeof(DrawingUnitRelationDetailedView),
            (new UIPropertyMetadata(RelationChanged)));

        /// <summary>
        /// Bubbling routed event raised only by CommitChanges, so ancestor elements can react to a
        /// save or delete without a direct reference to this view.
        /// </summary>
        public static readonly RoutedEvent RelationUpdatedEvent = EventManager.RegisterRoutedEvent("RelationUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DrawingUnitRelationDetailedView));

        public event RoutedEventHandler RelationUpdated
        {
            add { AddHandler(RelationUpdatedEvent, value); }
            remove { RemoveHandler(RelationUpdatedEvent, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DrawingUnitRelationDetailedView(ILanguageService languageService)
        {
            _languageService = languageService;

            InitializeComponent();

            //setup commands
            CommitChangesCommand = new DelegateCommand(CommitChanges);
            CancelCommand = new DelegateCommand(RevertChangesAndCloseView);
        }


        public DrawingUnitRelationViewModel Relation
        {
            get { return (DrawingUnitRelationViewModel)GetValue(RelationProperty); }
            set { SetValue(RelationProperty, value); }
        }

        public System.Windows.Input.ICommand CommitChangesCommand { get; set; }

        public System.Windows.Input.ICommand CancelCommand { get; set; }

        /// <summary>
        /// Local editable copies of the relation, written back only in CommitChanges; none of them
        /// raises PropertyChanged on its own.
        /// </summary>
        public bool IsVisibleOnUnit { get; set; }

        public bool IsDefaultDrawing { get; set; }

        public bool IsEvacuationPlan { get; set; }

        public bool IsLogonRequired { get; set; }

        /// <summary>
        /// Shown to all units without logon: the opposite of IsLogonRequired.
        /// </summary>
        public bool IsPublicDrawing { get { return !IsLogonRequired; } set { IsLogonRequired = !value; } }

        public bool BringToFrontOnAlarm { get; set; }

        public bool IsPublicDoorStatePlan { get; set; }

        public bool IsPublicAlarmZonePlan { get; set; }

        /// <summary>
        /// Localized captions, looked up on each read.
        /// </summary>
        public string ShowOnRtouch50UnitText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SHOW_ON_rtouch50_UNIT_TEXT);
        public string SettingsText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SETTINGS_TEXT);
        public string PublicDrawingText => _languageService.GetText((int)global::SystemResources.MenuItemText.FORCE_VISIBLE_TO_ALL_UNITS_TEXT);
        public string ShowAsStandardDrawingText => _languageService.GetText((int)global::SystemResources.MenuItemText.DRAWING_PROPERTY_IS_ALSO_STANDARD_TEXT);
        public string ShowAutomaticOnAlarmText => _languageService.GetText((int)global::SystemResources.MenuItemText.SHOW_AUTOMATIC_ON_ALARM_TEXT);
        public string ShowAutomaticOnEvacuationAlarmText => _languageService.GetText((int)global::SystemResources.MenuItemText.SHOW_AUTOMATIC_ON_EVACUATION_TEXT);
        public string ShowPublicDoorStateText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SHOW_PUBLIC_STATE_PLANS);
        public string ShowPublicAlarmZoneText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SHOW_PUBLIC_ALARM_ZONE_PLANS);
        public string SaveAndUpdateUnitText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_SAVE_CHANGES_BUTTON);
        public string CancelText => _languageService.GetText((int)global::SystemResources.MenuItemText.DLG_CANCEL_BUTTON);

        void RevertChangesAndCloseView()
        {
            // Copies the relation's values back over the local edits, discarding them; Relation
            // must be set, since CopyDataFromViewModel dereferences it.
            CopyDataFromViewModel(this);
            Closed(this, new EventArgs());
        }

        void CommitChanges()
        {
            // Unchecking visibility deletes the relation and ignores every other flag. Only when
            // it stays checked are the six flags copied, and they are copied before
            // CreateOrUpdateRelation so that the saved relation carries them.
            if (IsVisibleOnUnit)
            {
                Relation.IsEvacuationPlan = IsEvacuationPlan;
                Relation.IsDefaultDrawing = IsDefaultDrawing;
                Relation.IsLogonRequired = IsLogonRequired;
                Relation.BringToFrontOnAlarm = BringToFrontOnAlarm;
                Relation.IsPublicDoorStatePlan = IsPublicDoorStatePlan;
                Relation.IsPublicAlarmZonePlan = IsPublicAlarmZonePlan;
                Relation.CreateOrUpdateRelation();
            }
            else
            {
                Relation.DeleteRelation();
            }
            // Raised before Closed, so RelationUpdated handlers run ahead of the host's close
            // handler.
            RaiseEvent(new RoutedEventArgs(RelationUpdatedEvent, this));
            Closed(this, new EventArgs());
        }

        static void RelationChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var view = dependencyObject as DrawingUnitRelationDetailedView;
            // Objects of other types and a Relation set to null are ignored, leaving the previous
            // values in the checkboxes.
            if (view == null) return;
            if (view.Relation == null) { }
            else
            {
                CopyDataFromViewModel(view);
            }
        }

        static void CopyDataFromViewModel(DrawingUnitRelationDetailedView view)
        {
            // A relation counts as visible on the unit unless its status is Deleted; CommitChanges
            // uses this flag to choose between update and delete.
            view.IsVisibleOnUnit = view.Relation.Status != global::SystemResources.RelationStatus.Deleted;
            view.IsDefaultDrawing = view.Relation.IsDefaultDrawing;
            view.IsEvacuationPlan = view.Relation.IsEvacuationPlan;
            view.IsLogonRequired = view.Relation.IsLogonRequired;
            view.BringToFrontOnAlarm = view.Relation.BringToFrontOnAlarm;
            view.IsPublicDoorStatePlan = view.Relation.IsPublicDoorStatePlan;
            view.IsPublicAlarmZonePlan = view.Relation.IsPublicAlarmZonePlan;
            // An empty property name makes WPF bindings re-read every property of the view, since
            // the assignments above raise nothing.
            view.PropertyChanged?.Invoke(view, new PropertyChangedEventArgs(""));
        }
    }
}
