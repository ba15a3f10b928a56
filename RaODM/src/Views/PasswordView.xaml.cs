using System;
using System.Security;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.LocalData;

namespace DaldaLia.M5.ODM.Views
{
    /// <summary>
    /// Asks for the password of the local files. Password is the typed password after Ok, null after Cancel. A
    /// password that does not open the stored files is refused with a text to try again; after three refusals in a
    /// row (the number is ours, the texts do not give it) the application shuts down.
    /// </summary>
    public partial class PasswordView : UserControl, IModalPopup
    {
        private const int MinimumPasswordLength = 4;
        private const int MaximumFailedAttempts = 3;

        private readonly DataStorageFactory _dataStorageFactory;
        private int _failedAttempts;

        public PasswordView(ILanguageService languageService, DataStorageFactory dataStorageFactory)
        {
            LanguageService = languageService;
            _dataStorageFactory = dataStorageFactory;
            InitializeComponent();
        }

        public event EventHandler<PopupClosedEventArgs> Close;

        public ILanguageService LanguageService { get; private set; }

        public SecureString Password { get; private set; }

        public PopupResult PopupResult { get; set; }

        public void Displayed()
        {
            Password = null;
            PasswordBox.Clear();
            ErrorText.Text = "";
            PasswordBox.Focus();
        }

        public void Closing()
        {
            Password = null;
            EndPopup(PopupResult.Cancel);
        }

        public void OkCommand()
        {
            if (PasswordBox.SecurePassword.Length < MinimumPasswordLength)
            {
                ErrorText.Text = LanguageService.GetText(PasswordViewTexts.PasswordToShort);
                return;
            }
            if (!_dataStorageFactory.CheckPassword(PasswordBox.SecurePassword))
            {
                PasswordBox.Clear();
                if (++_failedAttempts < MaximumFailedAttempts)
                {
                    ErrorText.Text = LanguageService.GetText(PasswordViewTexts.InvalidPassword);
                    return;
                }
                MainWindow.ShowMessageBox(LanguageService.GetText(PasswordViewTexts.InvalidPasswordShutdown));
                Environment.Exit(0);
            }
            _failedAttempts = 0;
            Password = PasswordBox.SecurePassword;
            PasswordBox.Clear();
            EndPopup(PopupResult.Ok);
        }

        private void EndPopup(PopupResult result)
        {
            PopupResult = result;
            Close?.Invoke(this, new PopupClosedEventArgs(result));
        }

        private void PasswordBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                OkCommand();
            }
        }
    }
}
