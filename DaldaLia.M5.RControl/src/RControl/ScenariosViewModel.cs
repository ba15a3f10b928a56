/*
 * Keeps the list of saved scenarios, persisting it as XML in RControlScenarios.xml under the user
 * settings directory and exposing delete and execute commands for the selected one. The
 * constructor loads the file first. It then filters the default collection view so that only
 * scenarios of the current system, server location and user are shown, while the collection and
 * the file keep every user's entries. Every change goes through SaveScenarios, which rewrites the
 * whole file. Running a scenario resolves its stored ids to drawing items and either shows the
 * SaveScenarioView dialog for confirmation or runs the command at once.
 */
using ApplicationConfiguration;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;

namespace DaldaLia.M5.RControl
{
    public class ScenariosViewModel : NotificationObject
    {
        private readonly IApplicationConfiguration _applicationConfiguration;

        private readonly RcontrolViewModel _rvm;

        private Scenario _selectedItem;

        public ScenariosViewModel(IApplicationConfiguration applicationConfiguration, RcontrolViewModel rvm)
        {
            _applicationConfiguration = applicationConfiguration;
            _rvm = rvm;

            // Both commands are enabled only while an item is selected; the SelectedItem setter
            // refreshes that state.
            DeleteCommand = new DelegateCommand(Delete, () => SelectedItem != null);
            ExecuteCommand = new DelegateCommand(() => ExecuteScenario(SelectedItem), () => SelectedItem != null);

            // Must run before the view is fetched below, since Scenarios stays null until
            // LoadScenarios assigns it.
            LoadScenarios();

            InitLanguage();

            // The filter attaches to the view of this collection instance; a different list later
            // assigned to Scenarios would not carry it.
            var view = CollectionViewSource.GetDefaultView(Scenarios);
            view.Filter += o =>
            {
                if (o is Scenario scenario)
                {
                    if (scenario.SystemName.Equals(ServerInfo.SystemName) && scenario.ServerLocation.Equals(ServerInfo.RaServerLocation) && scenario.UserName.Equals(ServerInfo.UserName))
                    {
                        return true;
                    }
                }
                return false;
            };
        }

        public string Name { get; private set; }

        public ObservableCollection<Scenario> Scenarios { get; set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand ExecuteCommand { get; private set; }

        public Scenario SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Skipping an unchanged value avoids redundant change and CanExecute
                // notifications.
                if (value == _selectedItem)
                {
                    return;
                }
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)ExecuteCommand).RaiseCanExecuteChanged();
            }
        }

        public void AddScenario(Scenario newScenario)
        {
            if (newScenario == null)
            {
                return;
            }
            Scenarios.Add(newScenario);
            // The whole list is written, including scenarios of other users that the filter hides.
            SaveScenarios();
        }

        private void Delete()
        {
            if (_selectedItem == null)
            {
                return;
            }

            // Deletion is abandoned when IsLoginNeeded returns true.
            if (_rvm.IsLoginNeeded())
            {
                return;
            }

            if (MessageBox.Show(Application.Current.MainWindow, RcontrolViewModel.LanguageService.GetText((int)LanguageResource.DeleteSceneText), RcontrolViewModel.LanguageService.GetText((int)LanguageResource.DeleteSceneCap), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            Scenarios.Remove(_selectedItem);

            SaveScenarios();
        }

        private void SaveScenarios()
        {
            // Copied into a ScenarioList because that is the type the serializer reads back in
            // LoadScenarios.
            var scenarios = new ScenarioList {Items = new List<Scenario>(Scenarios)};
            var serializer = new XmlSerializer(typeof (ScenarioList));
            using (var writer = new StreamWriter(Path.Combine(_applicationConfiguration.UserSettingsDirectory, "RControlScenarios.xml")))
            {
                serializer.Serialize(writer, scenarios);
            }
            Scenarios.Sort();
        }

        private void LoadScenarios()
        {
            var scenariosFilePath = Path.Combine(_applicationConfiguration.UserSettingsDirectory, "RControlScenarios.xml");
            try
            {
                var serializer = new XmlSerializer(typeof(ScenarioList));

                // A first run creates an empty file so that later loads find one.
                if (!File.Exists(scenariosFilePath))
                {
                    Scenarios = new ObservableCollection<Scenario>();
                    SaveScenarios();
                    return;
                }

                using (var reader = new StreamReader(scenariosFilePath))
                {
                    var scenarios = (ScenarioList)serializer.Deserialize(reader);
                    // Loaded scenarios are ordered by Name, so a file holding "Night" then "Alarm"
                    // yields "Alarm", "Night".
                    Scenarios = new ObservableCollection<Scenario>(scenarios.Items.OrderBy(x => x.Name));
                }
            }
            catch (Exception)
            {
                // Without a main window the message is shown with no owner.
                if (Application.Current.MainWindow != null)
                {
                    MessageBox.Show(Application.Current.MainWindow, RcontrolViewModel.LanguageService.GetText((int)LanguageResource.LoadScenariosFailed), RcontrolViewModel.LanguageService.GetText((int)LanguageResource.LoadScenariosCap), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(RcontrolViewModel.LanguageService.GetText((int)LanguageResource.LoadScenariosFailed), RcontrolViewModel.LanguageService.GetText((int)LanguageResource.LoadScenariosCap), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // An unreadable file is deleted and replaced by an empty list, so its scenarios
                // are gone and the failure does not repeat on the next load.
                File.Delete(scenariosFilePath);
                Scenarios = new ObservableCollection<Scenario>();
                SaveScenarios();
            }
            Scenarios.Sort();
        }

        public void ExecuteScenario(Scenario scenario)
        {
            var saveScenarioViewModel = new SaveScenarioViewModel(LoadScenarioObjects(scenario), scenario.CommandName);
            // With confirmation the dialog is modal and the command runs only from its Execute
            // button; otherwise it runs immediately.
            if (scenario.ShowConfirmation)
            {
                var t = new SaveScenarioView(saveScenarioViewModel);
                t.ShowDialog();
            }
            else
            {
                saveScenarioViewModel.ExecuteCommand();
            }
        }

        private IList<DrawingEditorModule.IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> LoadScenarioObjects(Scenario scenario)
        {
            // The explicit DrawingItemModel type argument makes this a list of the base type, so
            // the later AddRange calls can append the other item kinds. Ids with no matching item
            // are dropped: AlarmAreaIds [3, 7] with only 3 found yields one entry.
            var drawingItems = scenario.AlarmAreaIds.Select<int, DrawingItemModel>(id => _rvm.DuM.GetDrawingItem<DrawingAlarmAreaModel>(id)).Where(item => item != null).ToList();
            drawingItems.AddRange(scenario.AlarmSectionIds.Select(id => _rvm.DuM.GetDrawingItem<DrawingAlarmSectionModel>(id)).Where(item => item != null));
            drawingItems.AddRange(scenario.DoorIds.Select(id => _rvm.DuM.GetDrawingItem<DrawingDoorModel>(id)).Where(item => item != null));
            drawingItems.AddRange(scenario.AttendanceAreaIds.Select(id => _rvm.DuM.GetDrawingItem<DrawingAttendanceAreaModel>(id)).Where(item => item != null));

            // Items keep the order areas, sections, doors, attendance areas, each wrapped in an
            // interactive view model.
            return drawingItems.Select(drawingItem => InteractiveDrawingItemFactory.CreateViewModel(drawingItem, _rvm)).ToList();
        }

        private void InitLanguage()
        {
            Name = RcontrolViewModel.LanguageService.GetText((int)LanguageResource.ScenariosTabName);
        }
    }
}
