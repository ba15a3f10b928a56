/*
 * A modal dialog that collects a signature text and, when any given alarm needs a password, a
 * password. After the window closes, the caller reads UserPressedOk, GetSignText and GetPassword.
 * They keep false and empty strings if the window is left with Escape or closed any other way. The
 * title is translated on load, and the theme follows the provider's theme name with a blue accent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardService.Proxy;
using MahApps.Metro;

namespace DaldaLia.M5.RControl
{
	/// <summary>
	/// Interaction logic for SignAlarmView.xaml
	/// </summary>
	public partial class SignAlarmView : MetroWindow
	{
        public string GetSignText { get; private set; }
        public string GetPassword { get; private set; }
        public IEnumerable<RaAlarm> Alarms { get; private set; }
        public bool UserPressedOk { get; private set; }

        public SignAlarmView(IEnumerable<RaAlarm> alarms, IProvider provider)
		{
			InitializeComponent();
		    Alarms = alarms;
		    UserPressedOk = false;
            // Starts as empty strings so callers never read null, even when OK was not pressed.
            GetSignText = GetPassword = "";
            SignText.Focus();
            // Any enumerates the alarms once here. With no alarm needing a password, the box is
            // collapsed and GetPassword returns its empty content.
            PasswordBox.Visibility = Alarms.Any(x => x.NeedPassword)
                ? Visibility.Visible
                : Visibility.Collapsed;
            ThemeManager.ChangeAppStyle(this, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme(provider.ThemeName));
		}

        private void SignAlarmView_OnLoaded(object sender, RoutedEventArgs e)
        {
            InitLanguage();
        }

        private void SignOkButtonClick(object sender, RoutedEventArgs e)
        {
            UserPressedOk = true;
            GetSignText = SignText.Text;
            GetPassword = PasswordBox.Password;
            Close();
        }

        private void SignAlarmView_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    // Enter confirms only when some sign text was typed, the same condition that
                    // enables the OK button below.
                    if (SignText.Text.Length != 0)
                    {
                        SignOkButtonClick(sender, e);
                    }
                    break;
                case System.Windows.Input.Key.Escape:
                    Close();
                    break;
            }
        }

        private void SignText_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var model = (SignAlarmViewModel)DataContext;
            // Before a DataContext is set, typing changes nothing.
            if (model == null)
            {
                return;
            }
            model.OkButtonEnabled = SignText.Text.Length != 0;
        }

        private void InitLanguage()
        {
            Title = RcontrolViewModel.LanguageService.GetText((int)LngEnum.LNGSIGNALARM);
        }
    }
}
