using System;
using System.Windows.Controls;

namespace DaldaLia.M5.Desktop.MessageBoxPopup
{
    /// <summary>
    /// Shows the message of a message box; the frame's buttons set MessageBoxResult and call Close.
    /// </summary>
    public partial class MessageBoxView : UserControl, IMessagePopup
    {
        internal MessageBoxView(MessageBoxViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        public event EventHandler<EventArgs> MessageBoxClosing;

        public MessageBoxResult MessageBoxResult { get; set; }

        public void Close()
        {
            MessageBoxClosing?.Invoke(this, EventArgs.Empty);
        }
    }
}
