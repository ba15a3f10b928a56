/*
 * Asks for a user name and password. Pressing the login button or Return copies both fields into
 * public members, sets UserPressedOk and closes, so the caller reads them once the window is
 * closed. Title and labels are set from the language service after the controls are created.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Interaction logic for DoubleLoginWindow.xaml
    /// </summary>
    public partial class DoubleLoginWindow : MetroWindow
    {
        private readonly ILanguageService _languageService;
        /// <summary>
        /// Stays false when the window is closed any other way.
        /// </summary>
        public bool UserPressedOk;
		public string UserName { get; set; }
		public string Password { get; set; }

        public DoubleLoginWindow(ILanguageService languageService)
        {
            _languageService = languageService;
            InitializeComponent();
            // Must follow InitializeComponent, because the named text blocks exist only after it
            // runs.
            InitLanguage();
            UsernameBox.Focus();
        }

        private void LoginButton_OnClick(object sender, RoutedEventArgs e)
        {
            UserName = UsernameBox.Text;
            Password = PasswordBox.Password;
            UserPressedOk = true;
            this.Close();
        }

        private void DoubleLoginWindow_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
           // Return reuses the login handler, so it behaves exactly like clicking the button.
           if(e.Key == System.Windows.Input.Key.Return) {
                LoginButton_OnClick(sender, e);
            }
        }

        private void InitLanguage()
        {
            Title = _languageService.GetText((int)TemplateTranslationItems.DoublePersonloginTemplateContent);
            UsernameBlock.Text = _languageService.GetText((int)UserTranslationItems.UserName) + ":";
            PasswordBlock.Text = _languageService.GetText((int)UserTranslationItems.Password) + ":";
        }
    }
}
