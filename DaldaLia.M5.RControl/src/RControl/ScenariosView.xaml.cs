/*
 * Code-behind for the scenario list; the constructor sets the localized headers of the first two
 * GridView columns and the execute and remove button labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Interaction logic for ScenariosView.xaml
    /// </summary>
    public partial class ScenariosView
    {
        public ScenariosView()
        {
            InitializeComponent();
            InitLanguage();
        }

        private void InitLanguage()
        {
            ((GridView)ScenarioListView.View).Columns[0].Header = RcontrolViewModel.LanguageService.GetText(62119);
            ((GridView)ScenarioListView.View).Columns[1].Header = RcontrolViewModel.LanguageService.GetText(62118);
            ExeScenarioButton.Content = RcontrolViewModel.LanguageService.GetText(62116);
            RemoveScenarioButton.Content = RcontrolViewModel.LanguageService.GetText(62117);
        }
    }
}
