/*
 * Backs the start screen by mirroring the shared DataStorageFactory's selected domain, stored
 * domain list and empty-storage flag as bindable properties, and by turning two commands into
 * application state changes. The factory's PropertyChanged event is relayed so the view refreshes
 * when the factory changes the selection or the storage flag. After construction, a one-shot 800
 * ms timer picks the first step. With no stored file data it moves straight to the download state;
 * otherwise it loads local data with the password from PasswordManager and then refreshes the
 * connected USB device.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Timers;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.ODM.LocalData;

namespace DaldaLia.M5.ODM.ViewModels
{
	public class StartScreenViewModel : NotificationObject
	{
		public ILanguageService LanguageService { get; set; }

		private readonly ViewNavigation _navigation;
		private bool _isLoggedOn;
		private readonly PasswordManager _passwordManager;
		private readonly DataStorageFactory _dataStorageFactory;
		private readonly CoreUsbManager _coreUsbManager;
		private ObservableCollection<StoredDomainModel> _storedDomains;

		public StartScreenViewModel(ViewNavigation navigation, PasswordManager passwordManager, ILanguageService languageService, DataStorageFactory dataStorageFactory, CoreUsbManager coreUsbManager)
		{
			LanguageService = languageService;
			_navigation = navigation;
			_passwordManager = passwordManager;
			_dataStorageFactory = dataStorageFactory;
			_coreUsbManager = coreUsbManager;

			DownloadDataFromM5Command = new DelegateCommand(DownloadDataFromM5);
			UploadDataToM5Command = new DelegateCommand(UploadDataToM5);

			_dataStorageFactory.PropertyChanged += DataStorageFactoryOnPropertyChanged;

			SelectedStoredDomain = _dataStorageFactory.SelectedStoredDomain;
			// The factory's own collection instance is kept, so in-place changes the factory makes
			// to it show up here without reassigning the property.
			StoredDomains = _dataStorageFactory.StoredDomains;

			// The callback runs on a thread-pool thread about 800 ms after construction. Stop
			// comes first because System.Timers.Timer repeats by default, and without it the
			// startup check would run again on every interval.
			var delayedStartTimer = new Timer(800);
			delayedStartTimer.Elapsed += (sender, e) =>
			{
				delayedStartTimer.Stop();
				if (_dataStorageFactory.IsFileStorageEmpty)
					navigation.SetApplicationState(ApplicationState.DownloadData);
				else
				{
					// The password is fetched first because CreateFromLocalData takes it as input,
					// and the device refresh follows only after the local data has been created.
					var password = _passwordManager.GetPassword();
					_dataStorageFactory.CreateFromLocalData(password);
					_coreUsbManager.RefreshConnectedDevice();
				}
			};
			delayedStartTimer.Start();
		}

		private void DataStorageFactoryOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(_dataStorageFactory.SelectedStoredDomain)))
				RaisePropertyChanged(() => SelectedStoredDomain);

			// DataPresent and DataNotPresent both derive from IsFileStorageEmpty, so one change to
			// that flag must notify both bindings.
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(_dataStorageFactory.IsFileStorageEmpty)))
			{
				RaisePropertyChanged(() => DataPresent);
				RaisePropertyChanged(() => DataNotPresent);
			}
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

		public ObservableCollection<StoredDomainModel> StoredDomains
		{
			get { return _storedDomains; }
			set
			{
				if (Equals(value, _storedDomains)) return;
				_storedDomains = value;
				RaisePropertyChanged(() => StoredDomains);
			}
		}

		public bool IsLoggedOn
		{
			get { return _isLoggedOn; }
			set
			{
				if (_isLoggedOn == value) return;
				_isLoggedOn = value;
				RaisePropertyChanged(() => IsLoggedOn);
			}
		}

		public bool DataPresent { get { return !DataNotPresent; } }

		public bool DataNotPresent { get { return _dataStorageFactory.IsFileStorageEmpty; } }

		public DelegateCommand DownloadDataFromM5Command { get; private set; }
		public DelegateCommand UploadDataToM5Command { get; private set; }

		private void DownloadDataFromM5()
		{
			_navigation.SetApplicationState(ApplicationState.DownloadData);
		}

		private void UploadDataToM5()
		{
			_navigation.SetApplicationState(ApplicationState.UploadData);
		}
	}
}
