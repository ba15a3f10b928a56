/*
 * Uploads the offline log data held in a stored domain to the service behind IProvider.
 * SelectedStoredDomain reads and writes the shared DataStorageFactory. The upload command makes
 * sure there is a logon matching that domain's server and system, shows a progress view, and sends
 * each device's log on a BackgroundWorker. After a full pass the domain is removed from storage
 * and the next one is selected, or the app moves to the download state when none remain. The
 * completion handler then closes the progress view and may offer to exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.ODM.ViewModels
{
	public class UploadDataToM5ViewModel : NotificationObject
	{
		private readonly UserSecuritySettings _userSecuritySettings;
		private readonly IProvider _provider;
		private readonly IUnityContainer _container;
		private readonly ViewNavigation _navigation;
		private readonly ProgressManager _progressManager;
		private readonly PasswordManager _passwordManager;
		private readonly ILanguageService _languageService;
		private readonly DataStorageFactory _dataStorageFactory;

		public ILanguageService LanguageService
		{
			get { return _languageService; }
		}

		public ICommand UploadDataCommand { get; private set; }
		public ICommand ConfigureUnitsCommand { get; private set; }

		public UploadDataToM5ViewModel(
			UserSecuritySettings userSecuritySettings,
			IProvider provider,
			IUnityContainer container,
			ViewNavigation navigation,
			ProgressManager progressManager,
			PasswordManager passwordManager,
			ILanguageService languageService,
			DataStorageFactory dataStorageFactory)
		{
			_userSecuritySettings = userSecuritySettings;
			_provider = provider;
			_container = container;
			_navigation = navigation;
			_progressManager = progressManager;
			_passwordManager = passwordManager;
			_languageService = languageService;
			_dataStorageFactory = dataStorageFactory;

			StoredDomains = _dataStorageFactory.StoredDomains;
			_dataStorageFactory.PropertyChanged += DataStorageFactoryOnPropertyChanged;

			UploadDataCommand = new DelegateCommand(UploadUnitsInDomain);
			ConfigureUnitsCommand = new DelegateCommand(NavigateToConfigureUnits);
		}

		private void NavigateToConfigureUnits()
		{
			_navigation.SetApplicationState(ApplicationState.Normal);
		}

		public ObservableCollection<StoredDomainModel> StoredDomains { get; set; }

		private void DataStorageFactoryOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(_dataStorageFactory.SelectedStoredDomain)))
				RaisePropertyChanged(() => SelectedStoredDomain);
		}

		public StoredDomainModel SelectedStoredDomain
		{
			get { return _dataStorageFactory.SelectedStoredDomain; }
			set
			{
				_dataStorageFactory.SelectedStoredDomain = value;
				RaisePropertyChanged(() => SelectedStoredDomain);
			}
		}

		private void UploadUnitsInDomain()
		{
			// A new logon is needed when no session exists, or when the last used server or system
			// name differs from the selected domain's. When both names match an existing session,
			// the dialog is skipped.
			if (!_provider.IsLoggedOn || _userSecuritySettings.LastServerName != SelectedStoredDomain.ServerName ||
				_userSecuritySettings.LastSystemName != SelectedStoredDomain.RcardSystemName)
			{
				if (_provider.IsLoggedOn)
					_provider.Logoff();

				// The domain's server and system names are saved as the last selection before the
				// logon dialog is shown.
				_userSecuritySettings.LoadSelectedSystems();
				_userSecuritySettings.LastServerName = SelectedStoredDomain.ServerName;
				_userSecuritySettings.LastSystemName = SelectedStoredDomain.RcardSystemName;
				_userSecuritySettings.SaveSelectedSystem();

				var logonView = _container.Resolve<LogonView>();
				logonView.Title += " / ODM";
				logonView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
				logonView.Owner = Application.Current.MainWindow;

				// ShowDialog blocks until the modal logon closes. A null or false result means no
				// logon, so nothing is uploaded and the app returns to the normal state.
				var logonSuccessfull = logonView.ShowDialog();
				if (!logonSuccessfull.HasValue || !logonSuccessfull.Value)
				{
					_navigation.SetApplicationState(ApplicationState.Normal);
					return;
				}
			}

			var uploadDataProgress = new ProgressItemViewModel(LanguageService.GetText(StartScreenTexts.ProgressUploadToM5));
			_progressManager.ShowProgressView(LanguageService.GetText(StartScreenTexts.ProgressHeader), new List<ProgressItemViewModel> { uploadDataProgress });

			// The device loop runs off the UI thread. An exception thrown in DoWork ends the loop
			// and reaches RunWorkerCompleted through its Error property.
			var backgroundWorker = new System.ComponentModel.BackgroundWorker();

			backgroundWorker.DoWork += (a, d) =>
			{
				foreach (DeviceDataInfo deviceDataModel in SelectedStoredDomain.DeviceDataInfos)
				{
					uploadDataProgress.Message = LanguageService.GetText(StartScreenTexts.ProgressUploadToM5) + deviceDataModel.DeviceName;
					// Progress is the integer percentage of devices reached, counting the current
					// one: with 4 devices the third gives 100 * 3 / 4 = 75 and the last gives 100.
					uploadDataProgress.Value = 100 * (SelectedStoredDomain.DeviceDataInfos.IndexOf(deviceDataModel) + 1) / SelectedStoredDomain.DeviceDataInfos.Count;

					// Only devices with both a log data request and log data are sent; the others
					// are skipped but still count toward progress.
					if (deviceDataModel.HasLogDataRequest && deviceDataModel.HasLogData)
					{
						// Capability letters are joined in fixed order: a lock with a keyboard and
						// a micro switch but no electronic cylinder gives "KM", and a lock with
						// none gives an empty string.
						var lockCapabilities = (deviceDataModel.HasKeyboard ? "K" : "") + (deviceDataModel.HasElectronicCylinder ? "C" : "") + (deviceDataModel.HasMicroSwitch ? "M" : "");
						_provider.SetOfflineUnitData(deviceDataModel.Id, deviceDataModel.DeviceAddress, deviceDataModel.LogData, deviceDataModel.LogDataLength, deviceDataModel.SyncStamp, lockCapabilities, deviceDataModel.BootloaderVersion, deviceDataModel.FirmwareVersion, deviceDataModel.HardwareRevision);
					}
				}

				// The domain is removed only after every device in it has been handled.
				// StoredDomains is the collection taken from the factory in the constructor, and
				// its count after removal decides between going back to downloading and selecting
				// the first remaining domain.
				_dataStorageFactory.RemoveStoredDomain(SelectedStoredDomain);
				if (StoredDomains.Count == 0)
				{
					_navigation.SetApplicationState(ApplicationState.DownloadData);
					return;
				}
				SelectedStoredDomain = StoredDomains.First();
			};

			backgroundWorker.RunWorkerCompleted += (a, d) =>
			{
				_progressManager.HideProgressView();
				// A failed upload (the service refusing a log) stops the run and keeps the domain stored.
				if (d.Error != null)
				{
					MainWindow.ShowMessageBox(d.Error.Message);
					return;
				}
				// The exit prompt appears only when no domains remain, with No as the default; Yes
				// ends the process with exit code 0.
				if (StoredDomains.Count == 0 && MessageBox.Show(
					LanguageService.GetText(UploadViewModelTexts.TransferDone) + Environment.NewLine + LanguageService.GetText(UploadViewModelTexts.ExitApplication),
					LanguageService.GetText(UploadViewModelTexts.ExitApplication),
					MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
				{
					Environment.Exit(0);
				}
			};
			backgroundWorker.RunWorkerAsync();
		}
	}
}
