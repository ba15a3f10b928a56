using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Dragablz;
using Microsoft.Practices.Prism.Commands;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// R-Control's main window: the drawings shown (tabs that can be torn off into RControlHostWindows), the
    /// alarm, event, system and scenario lists, the counts of the alarm system and the alarm light and sound.
    /// </summary>
    public partial class RcontrolView
    {
        private readonly RcontrolViewModel _viewModel;
        private VideoSystemManager _videoSystemManager;

        public RcontrolView(RcontrolViewModel viewModel)
        {
            _viewModel = viewModel;
            // The commands the drawing tree and the drawing items send; set before the templates load.
            RcoCommands.ShowDrawingCommand = new DelegateCommand<DrawingModel>(drawing => _viewModel.DisplayDrawing(drawing, null, true, true));
            RcoCommands.ShowCameraCommand = new DelegateCommand<CameraModel>(ShowCamera);
            InitializeComponent();
            DataContext = viewModel;
            Title = viewModel.Title;
            DrawingTabs.InterTabController = new InterTabController { InterTabClient = viewModel.InterTabClient };
            Storyboard.SetTarget(((Storyboard)FindResource("BlinkStoryboard")).Children[0], DrawingTabs);
        }

        private void ShowCamera(CameraModel camera)
        {
            // The video systems are loaded on the first camera shown.
            if (_videoSystemManager == null)
                _videoSystemManager = new VideoSystemManager(_viewModel.Provider, RcontrolViewModel.LanguageService);
            _videoSystemManager.DisplayLiveVideoWindow(camera);
        }

        /// <summary>
        /// The button's name is the system list's filter key, as the filter buttons of SystemView.
        /// </summary>
        private void StatusFilterClick(object sender, RoutedEventArgs e)
        {
            var systemViewModel = _viewModel.SystemViewModel;
            systemViewModel.CurrentPage = 0;
            systemViewModel.FilterString = ((Button)sender).Name;
            systemViewModel.UpdatePage(systemViewModel.FilterString, 0);
        }

        private void LightAlarmClick(object sender, RoutedEventArgs e)
        {
            _viewModel.HideLightAlarmNotification();
        }

        private void SoundAlarmClick(object sender, RoutedEventArgs e)
        {
            _viewModel.HideSoundAlarmNotification();
        }

        /// <summary>
        /// F2 to F12 run the scenario of this server, system and user that has the key as its shortcut.
        /// </summary>
        private void RcontrolView_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key < Key.F2 || e.Key > Key.F12 || _viewModel.ScenariosViewModel == null)
                return;
            var scenario = _viewModel.ScenariosViewModel.Scenarios.FirstOrDefault(x => x.ShortcutKey == e.Key
                && x.ServerLocation.Equals(ServerInfo.RaServerLocation) && x.SystemName.Equals(ServerInfo.SystemName) && x.UserName.Equals(ServerInfo.UserName));
            if (scenario == null || _viewModel.IsLoginNeeded())
                return;
            e.Handled = true;
            _viewModel.ScenariosViewModel.ExecuteScenario(scenario);
        }

        /// <summary>
        /// The program ends with its main window (the start shuts down only explicitly): the worker threads stop
        /// and the session on the server ends. After an error the central handler shuts down with its own exit code.
        /// </summary>
        private void RcontrolView_OnClosed(object sender, EventArgs e)
        {
            _viewModel.ApplicationRunning = false;
            try
            {
                _viewModel.Provider.Logoff();
            }
            catch (Exception ex)
            {
                _viewModel.Logger.Error(ex);
            }
            if (!Bootstrapper.ExceptionOccured)
                Application.Current.Shutdown();
        }
    }
}
