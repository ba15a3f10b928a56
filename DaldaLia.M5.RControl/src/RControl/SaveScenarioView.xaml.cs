/*
 * Dialog code-behind for saving or running a scenario, bound to a SaveScenarioViewModel that does
 * the actual saving and command execution. The constructor localizes the labels and binds the view
 * model. When a scenario list is attached, it also removes from the offered shortcut keys every
 * key already used by a scenario of the current server, system and user. Save closes the dialog
 * only when the view model reports success and otherwise shows a warning. Execute requires a
 * selected command before running it and closing.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.RcardModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.RControl
{
    public partial class SaveScenarioView  
    {
        /// <summary>
        /// The same object that is set as DataContext, kept typed so the handlers need no cast.
        /// </summary>
        private readonly SaveScenarioViewModel _viewModel;

        public SaveScenarioView(SaveScenarioViewModel viewModel)
        {
            Owner = DrawingEditorModule.InteractiveDrawingHelper.FindActiveWindow();
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named elements that InitLanguage
            // writes to.
            InitLanguage();
            DataContext = viewModel;
            _viewModel = viewModel;
            // Opened to run a command there is no scenario list to save into, so Save is not shown.
            SaveButton.Visibility = viewModel.InExecutionMode ? Visibility.Collapsed : Visibility.Visible;

            // Without a scenario list there are no taken shortcuts to filter out, so every key
            // stays offered.
            if (_viewModel.ScenariosViewModel == null)
            {
                return;
            }

            var removeList = new List<SaveScenarioViewModel.KeyItem>();

            // Keys are matched by their string form, and Key.None entries are never removed. The
            // removeList check works because the query is lazy: a key already added for an earlier
            // scenario is skipped, so each key is collected once.
            foreach (var shortcutKey in _viewModel.ScenariosViewModel.Scenarios.Where(x => x.ServerLocation.Equals(ServerInfo.RaServerLocation) && x.SystemName.Equals(ServerInfo.SystemName) && x.UserName.Equals(ServerInfo.UserName)).SelectMany(scenario => _viewModel.ShortcutKeys.Where(shortcutKey => shortcutKey.ToString().Equals(scenario.ShortcutKey.ToString()) && !removeList.Contains(shortcutKey) && shortcutKey.Key != System.Windows.Input.Key.None)))
            {
                removeList.Add(shortcutKey);
            }

            // Removal happens in a second pass because the query above enumerates ShortcutKeys
            // while it runs.
            foreach (var element in removeList)
            {
                _viewModel.ShortcutKeys.Remove(element);
            }
        }

        private void SaveButtonClicked(object sender, RoutedEventArgs e)
        {
            // On failure the dialog stays open so the user can change the name and try again.
            if (_viewModel.SaveScenario())
            {
                Close();
            }
            else
            {
                MessageBox.Show(this, RcontrolViewModel.LanguageService.GetText((int)LanguageResource.SceneNameMustBeUnique), RcontrolViewModel.LanguageService.GetText((int)LanguageResource.SaveScenarioCap), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ExecuteButtonClick(object sender, RoutedEventArgs e)
        {
            // Returning keeps the dialog open so the user can pick a command and retry.
            if (((SaveScenarioViewModel)DataContext).SelectedCommand == null)
            {
                MessageBox.Show(Owner, RcontrolViewModel.LanguageService.GetText((int)LanguageResource.NoCommandSelected), RcontrolViewModel.LanguageService.GetText((int)LanguageResource.SaveScenarioCap), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            _viewModel.ExecuteCommand();
            Close();
        }

        private void InitLanguage()
        {
            Title = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.SaveScenarioViewTitle);
            NameTextBlock.Text = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.Name) + ":";
            CmdTextBlock.Text = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.CommandLabel) + ":";
            ShortcutTextBlock.Text = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.Shortcut) + ":";
            SelObjTextBlock.Text = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.SelectedObjectsLabel) + ":";
            SaveButton.Content = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.Save);
            CancelButton.Content = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.Cancel);
            ConfirmCheckBox.Content = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.ConfirmCheckBoxLabel);
        }
    }
}
