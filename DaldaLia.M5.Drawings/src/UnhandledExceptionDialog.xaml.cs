/*
 * Shows a modal window with an exception's message and full text, owned by the given parent, and
 * lets the user copy that full text to the clipboard. The constructor is private, so the static
 * ShowDialog is the only entry point; it keeps the exception for the copy button.
 */
namespace DaldaLia.M5.Drawings
{
    using System;
    using System.Windows;

    using MahApps.Metro.Controls;

    using DaldaLia.M5.LanguageServices;

    /// <summary>
    /// Interaction logic for UnhandledExceptionDialog.
    /// </summary>
    public partial class UnhandledExceptionDialog
    {
        private Exception _exception;

        private UnhandledExceptionDialog()
        {
            InitializeComponent();
        }

        internal static void ShowDialog(Window parent, Exception ex)
        {
            var dialog = new UnhandledExceptionDialog
            {
                _exception = ex,
                MessageTextBlock = { Text = ex.Message }, 
                DetailsTextBlock = { Text = ex.ToString() }, 
                Owner = parent
            };
            // Blocks until the user closes the window, so a caller that shuts down the application
            // afterwards still gets to show it.
            dialog.ShowDialog();
        }

        private void CopyToClipboardButtonClick(object sender, RoutedEventArgs e)
        {
            Clipboard.Clear();
            Clipboard.SetText(_exception.ToString());
        }
    }
}
