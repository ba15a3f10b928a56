/*
 * Wraps a link-to-drawing item and its status for display, exposing AlarmOn for the view. AlarmOn
 * is recomputed whenever the status raises PropertyChanged or the shared tick manager fires
 * TickChange, so it blinks in step with the tick while signing is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.DrawingEditorModule
{
    public class InteractiveDrawingLinkViewModel : NotificationObject, IDrawingItemViewModel<DrawingLinkToDrawingModel, DrawingLinkStatus>
    {
        public InteractiveDrawingLinkViewModel(DrawingLinkToDrawingModel drawingLink, DrawingLinkStatus status)
        {
            DrawingItem = drawingLink;
            Status = status;

            if (Status != null)
            {
                Status.PropertyChanged += UpdateAlarmStatus;
            }

            VisualTickManager.Instance.TickChange += UpdateAlarmStatus;
        }

        public DrawingLinkToDrawingModel DrawingItem { get; private set; }

        public DrawingLinkStatus Status { get; private set; }

        /// <summary>
        /// Returns a new, empty list on each call.
        /// </summary>
        public List<ICommand> ValidCommands()
        {
            return new List<ICommand>();
        }

        private void UpdateAlarmStatus(object sender, EventArgs e)
        {
            // Precedence: with no status the alarm is off, NeedSigning follows the tick's on/off
            // phase even if IsActive is set, and IsActive alone keeps it steadily on. AlarmOn
            // stays false until the first event arrives.
            if (Status == null)
            {
                AlarmOn = false;
                return;
            }

            if (Status.NeedSigning)
            {
                AlarmOn = VisualTickManager.Instance.IsOn;
            }
            else if (Status.IsActive)
            {
                AlarmOn = true;
            }
            else
            {
                AlarmOn = false;
            }
        }

        private bool _alarmOn = false;

        public bool AlarmOn
        {
            get { return _alarmOn; }
            set
            {
                // Notifies only on a real change, so ticks that leave the value unchanged raise no
                // PropertyChanged.
                if (value == _alarmOn) return;
                _alarmOn = value;
                RaisePropertyChanged(() => AlarmOn);
            }
        }

        public string JumpToDrawingText
        {
            // Read from the static service on every get, so DrawingEditorModule must have been
            // constructed first or the call throws NullReferenceException.
            get { return DrawingEditorModule.LanguageService.GetText(62072); }
        }
    }
}
