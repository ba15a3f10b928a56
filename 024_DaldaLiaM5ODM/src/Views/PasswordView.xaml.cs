using System;
using System.Security;
using System.Windows.Controls;
using System.Windows.Input;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Desktop.DialogPopup;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.ODM.Views
{
    /// <summary>
    /// Asks for the password of the local files. Password is the typed password after Ok, null after Cancel.
    /// </summary>
    public partial class PasswordView : UserControl, IModalPopup
    {
        private const int MinimumPasswordLength = 4;

        public PasswordView(ILanguageService languageService)
        {
            LanguageService = languageService;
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
