/*
 * Holds the message text a message-box view displays, set once at construction.
 */
namespace DaldaLia.M5.Desktop.MessageBoxPopup
{
    internal class MessageBoxViewModel
    {
        public MessageBoxViewModel(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
