/*
 * Holds one bindable progress line: a message, an integer Value that the download screen drives
 * from 0 to 100, and an indeterminate flag. Each setter raises a notification only when the value
 * actually changes, so repeated writes such as resetting Value to 0 for each unit cause no extra
 * updates.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.ODM.ViewModels
{
    public class ProgressItemViewModel : NotificationObject
    {
        public ProgressItemViewModel(string message)
        {
            Message = message;
            // The field already defaults to 0, so this assignment raises nothing.
            Value = 0;
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                    return;

                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private int _value;

        public int Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;

                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        private bool _isIndeterminate;

        public bool IsIndeterminate
        {
            get { return _isIndeterminate; }
            set
            {
                if (_isIndeterminate == value)
                    return;

                _isIndeterminate = value;
                RaisePropertyChanged(() => IsIndeterminate);
            }
        }
    }
}
