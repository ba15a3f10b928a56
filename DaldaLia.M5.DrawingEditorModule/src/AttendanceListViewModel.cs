using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// The cards of an attendance area for AttendanceListView, and whether its reset button shows.
    /// </summary>
    public class AttendanceListViewModel : NotificationObject
    {
        private Visibility _visibleReset = Visibility.Collapsed;

        public AttendanceListViewModel(ObservableCollection<AttendanceStatus.AttendanceCard> attendanceList)
        {
            AttendanceList = attendanceList;
            // Cards come and go from R-Control's event thread, under a lock on the list (AttendanceStatus).
            BindingOperations.EnableCollectionSynchronization(attendanceList, attendanceList);
        }

        public ObservableCollection<AttendanceStatus.AttendanceCard> AttendanceList { get; private set; }

        public Visibility VisibleReset
        {
            get { return _visibleReset; }
            set
            {
                _visibleReset = value;
                RaisePropertyChanged(() => VisibleReset);
            }
        }
    }
}
