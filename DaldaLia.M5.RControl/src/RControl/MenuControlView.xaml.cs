/*
 * Code-behind for the settings menu. The constructor sets the localized switch headers and label.
 * On load, the current settings from the view model's Rvm are copied into the three switches, and
 * the start-drawing combo box is filled with a "none" entry followed by all drawings sorted by
 * name. The entry whose id matches the saved SelectedDrawingId is then selected.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RControl;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Interaction logic for MenuControlView.xaml
    /// </summary>
    public partial class MenuControlView
    {
        public MenuControlView()
        {
            InitializeComponent();
            InitLanguage();
        }

        private void MenuControlView_OnLoaded(object sender, RoutedEventArgs e)
        {
            var ctx = (MenuControlViewModel)DataContext;
            // A null DataContext or a missing setting leaves the controls untouched; any other
            // DataContext type makes the cast throw.
            if (ctx == null) return;
            if (ctx.Rvm.MySetting == null) return;

            LightAlarmSwitch.IsChecked = ctx.Rvm.MySetting.LightAlarmWarningOn;
            SoundAlarmSwitch.IsChecked = ctx.Rvm.MySetting.SoundAlarmWarningOn;
            DarkThemeSwitch.IsChecked = ctx.Rvm.MySetting.DarkThemeOn;

            StartDrawingBox.Items.Clear();
            // Id -1 matches the default SelectedDrawingId in RControlSetting, so a fresh setting
            // selects this entry.
            var noneItem = new StartDrawingItem(new DrawingModel()
            {
                Id = -1,
                ParentModelId = -1,
                Name = RcontrolViewModel.LanguageService.GetText(51395)
            });
            StartDrawingBox.Items.Add(noneItem);
            foreach (var drawing in ctx.Rvm.Drawings.OrderBy(x => x.Name))
            {
                StartDrawingBox.Items.Add(new StartDrawingItem(drawing));
            }

            // A saved id that is neither -1 nor a key of DrawingTable returns here, leaving the
            // combo box with no selection instead of falling back to the none entry.
            if (!ctx.Rvm.DrawingTable.ContainsKey(ctx.Rvm.MySetting.SelectedDrawingId) && ctx.Rvm.MySetting.SelectedDrawingId != -1) return;
            foreach (var startDrawingItem in StartDrawingBox.Items.OfType<StartDrawingItem>()
                .Where(item => item.Drawing.Id == ctx.Rvm.MySetting.SelectedDrawingId))
            {
                StartDrawingBox.SelectedItem = startDrawingItem;
                break;
            }
            // Reached when the saved id is in DrawingTable but absent from Drawings; the none
            // entry is then shown.
            if (StartDrawingBox.SelectedItem == null) StartDrawingBox.SelectedItem = noneItem;
        }

        private void InitLanguage()
        {
            DarkThemeSwitch.Header = RcontrolViewModel.LanguageService.GetText(62008);
            LightAlarmSwitch.Header = RcontrolViewModel.LanguageService.GetText(62009);
            SoundAlarmSwitch.Header = RcontrolViewModel.LanguageService.GetText(62154);
            StartDrawing.Text = RcontrolViewModel.LanguageService.GetText(59803);
        }

    }
}
