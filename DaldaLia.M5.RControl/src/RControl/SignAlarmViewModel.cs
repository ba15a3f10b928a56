/*
 * Backs the alarm sign dialog with an OK-enabled flag that starts false and localized watermarks
 * for the password and alarm sign fields.
 */
using System.Linq.Expressions;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    public class SignAlarmViewModel : NotificationObject
    {
        private bool _okButtonEnabled;
        public bool OkButtonEnabled
        {
            get { return _okButtonEnabled; }
            set
            {
                // Skipping equal values stops a change notification from firing when nothing
                // changed.
                if (_okButtonEnabled == value)
                {
                    return;
                }
                _okButtonEnabled = value;
                RaisePropertyChanged(() => OkButtonEnabled);
            }
        }

        public string PasswordWaterMark
        {
            get
            {
                return RcontrolViewModel.LanguageService.GetText(62107); //Password
            }
        }

        public string AlarmSignWaterMark
        {
            get
            {
                return RcontrolViewModel.LanguageService.GetText(62181); //Alarm Sign
            }
        }

        public SignAlarmViewModel()
        {
            // The OK button starts disabled until another part of the program sets the flag to
            // true.
            OkButtonEnabled = false;
        }
    }
}
