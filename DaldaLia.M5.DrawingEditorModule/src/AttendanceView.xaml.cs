using System.Windows;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// Asks for the number an attendance command needs (a counter value or a time); AttendanceMessage says which.
    /// </summary>
    public partial class AttendanceView
    {
        public AttendanceView()
        {
            InitializeComponent();
            Owner = InteractiveDrawingHelper.FindActiveWindow();
        }

        public bool UserPressedOk { get; private set; }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            UserPressedOk = true;
            Close();
        }
    }
}
