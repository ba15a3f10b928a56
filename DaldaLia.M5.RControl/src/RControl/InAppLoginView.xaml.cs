using System;
using System.Windows;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Logs the user of this session on again after the server logged them out automatically: the same system
    /// and user, the password asked for here. A failed logon keeps the window open with the error.
    /// </summary>
    public partial class InAppLoginView
    {
        private readonly IProvider _provider;

        public InAppLoginView(IProvider provider)
        {
            _provider = provider;
            InitializeComponent();
            Title = provider.ConnectionDetails.RcardSystemName;
            UserNameText.Text = provider.ConnectionDetails.UserName;
            PasswordBox.Focus();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var system = new RcardSystemModel { SystemName = _provider.ConnectionDetails.RcardSystemName };
                _provider.Logon(system, (int)RcontrolViewModel.LanguageService.CurrentLanguage.Language, _provider.ConnectionDetails.UserName, PasswordBox.Password);
                Close();
            }
            catch (Exception ex)
            {
                ErrorText.Text = ex.Message;
                ErrorText.Visibility = Visibility.Visible;
            }
        }
    }
}
