/*
 * Drives the screen that fetches offline-unit data from the M5 provider and stores it locally
 * under a password. Logon shows a logon dialog when needed, loads the domains and picks the last
 * used one. Setting SelectedDomain or ShowOnlyChangedOfflineUnits then reloads OfflineUnits from
 * the provider. StartSyncCommand runs DownloadUnitData, which asks for a password, shows a
 * progress view and, on a BackgroundWorker, downloads each unit's binary data into one
 * StoredDomainModel that it hands to the DataStorageFactory, then reports grouped per-device
 * errors. Changes to the factory's IsFileStorageEmpty are relayed as HasLocalData, and LoadingDone
 * returns the application to its normal state.
 */
using ApplicationConfiguration;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.LanguageServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Input;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.ODM.LocalData;

namespace DaldaLia.M5.ODM.ViewModels
{
    public class DownloadDataFromM5ViewModel : NotificationObject
    {
        /// <summary>
        /// Used here only to set the application state; _viewNavigation, injected separately, is
        /// used only to report the data storage state after a download.
        /// </summary>
        private readonly ViewNavigation _navigation;
        private readonly IProvider _provider;
        private readonly IUnityContainer _container;
        private readonly PasswordManager _passwordManager;
        private readonly ProgressManager _progressManager;
        private readonly IApplicationConfiguration _appConfiguration;

        private bool _showOnlyChangedOfflineUnits;
        private DomainModel _selectedDomain;
        private ObservableCollection<DomainModel> _domains;
        private readonly DataStorageFactory _dataStorageFactory;
        private readonly ViewNavigation _viewNavigation;
        private ObservableCollection<StoredDomainModel> _storedDomains;

        public ILanguageService LanguageService { get; set; }

        public DownloadDataFromM5ViewModel(IProvider provider, IUnityContainer container, ViewNavigation navigation, PasswordManager passwordManager, ProgressManager progressManager, IApplicationConfiguration appConfiguration, ILanguageService languageService, DataStorageFactory dataStorageFactory, ViewNavigation viewNavigation)
        {
            LanguageService = languageService;
            _provider = provider;
            _container = container;
            _navigation = navigation;
            _passwordManager = passwordManager;
            _progressManager = progressManager;
            _appConfiguration = appConfiguration;
            OfflineUnits = new ObservableCollection<OfflineUnitModel>();
            StartSyncCommand = new DelegateCommand(DownloadUnitData);
            // The field already defaults to false, so this setter returns early and no units are
            // fetched here; units load once a domain is selected.
            ShowOnlyChangedOfflineUnits = false;
            LoadingDone = new DelegateCommand(NavigateToConfigureUnits);
            _dataStorageFactory = dataStorageFactory;
            _viewNavigation = viewNavigation;
            // Keeps the factory's own collection instance, so StoredDomains shows whatever the
            // factory puts in it until the setter replaces the reference.
            _storedDomains = _dataStorageFactory.StoredDomains;

            // HasLocalData is computed from the factory rather than stored, so bindings only learn
            // that storage became empty or non-empty through this relay.
            _dataStorageFactory.PropertyChanged += DataStorageFactoryOnPropertyChanged;
        }

        private void DataStorageFactoryOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals("IsFileStorageEmpty"))
            {
                RaisePropertyChanged(() => HasLocalData);
            }
        }


        public bool HasLocalData
        {
            get
            {
                return !_dataStorageFactory.IsFileStorageEmpty;
            }
        }

        public ICommand StartSyncCommand { get; private set; }
        public ICommand LoadingDone { get; private set; }

        public ObservableCollection<OfflineUnitModel> OfflineUnits { get; private set; }

        public ObservableCollection<DomainModel> Domains
        {
            get { return _domains; }
            set
            {
                if (_domains == value)
                    return;

                _domains = value;
                RaisePropertyChanged(() => Domains);
            }
        }

        public ObservableCollection<StoredDomainModel> StoredDomains
        {
            get { return _storedDomains; }
            set { _storedDomains = value; }
        }

        public SecureString Password { get; set; }

        public bool ShowOnlyChangedOfflineUnits
        {
            get { return _showOnlyChangedOfflineUnits; }
            set
            {
                // Returning early on an unchanged value also avoids a needless provider call in
                // UpdateOfflineUnits.
                if (_showOnlyChangedOfflineUnits == value)
                    return;

                _showOnlyChangedOfflineUnits = value;
                RaisePropertyChanged(() => ShowOnlyChangedOfflineUnits);
                // Re-fetches units from the provider rather than filtering the current list, so
                // switching the filter off brings back the units it removed.
                UpdateOfflineUnits();
            }
        }

        public DomainModel SelectedDomain
        {
            get { return _selectedDomain; }
            set
            {

                if (_selectedDomain == value)
                    return;

                _selectedDomain = value;
                // Clearing the selection skips the change notification for SelectedDomain but
                // still empties OfflineUnits through UpdateOfflineUnits.
                if (value != null)
                    RaisePropertyChanged(() => SelectedDomain);

                UpdateOfflineUnits();
            }
        }


        public void Logon()
        {
            try
            {
                // When already logged on, the dialog is skipped and the domains are reloaded
                // directly; a dialog that does not return true puts the app back in its normal
                // state without touching Domains.
                if (!_provider.IsLoggedOn)
                {
                    var logonView = _container.Resolve<Desktop.LogonView>();
                    logonView.Title = logonView.Title + " / ODM";
                    logonView.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    logonView.Owner = System.Windows.Application.Current.MainWindow;
                    if (!logonView.ShowDialog().GetValueOrDefault())
                    {
                        _navigation.SetApplicationState(ApplicationState.Normal);
                        return;
                    }
                }
                Domains = _provider.GetAllDomains();
                // LastDomain is written by DownloadUnitData, so the domain of the last download is
                // preselected; e.g. with domains A and B and a stored B, B is selected, while a
                // stored C falls through to A.
                var lastDomain = _appConfiguration.GetValue("LastDomain", "");
                SelectedDomain = Domains.FirstOrDefault(domain => domain.Name == lastDomain);
                if (SelectedDomain == null)
                {
                    // An empty domain list leaves SelectedDomain null and OfflineUnits empty.
                    if (Domains.Count >= 1)
                        SelectedDomain = Domains[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure from the dialog or the provider lands here as a message box; if
                // GetAllDomains throws, Domains keeps its previous value.
                MainWindow.ShowMessageBox(ex.Message);
            }
        }

        /// <summary>
        /// Replaces OfflineUnits with a new collection instead of editing it, so the raise below is
        /// what lets bindings pick up the new instance; with the filter on, only units whose
        /// SyncStatus is WaitingSync are kept.
        /// </summary>
        private void UpdateOfflineUnits()
        {
            if (_selectedDomain == null)
            {
                OfflineUnits = new ObservableCollection<OfflineUnitModel>();
                return;
            }
            var offlineUnits = _provider.GetOfflineUnits(_selectedDomain.Id);
            OfflineUnits = _showOnlyChangedOfflineUnits
                ? new ObservableCollection<OfflineUnitModel>(offlineUnits.Where(offlineUnit => offlineUnit.SyncStatus == OfflineUnitModel.SyncStatuses.WaitingSync))
                : offlineUnits;
            RaisePropertyChanged(() => OfflineUnits);
        }

        /// <summary>
        /// Everything up to RunWorkerAsync runs on the calling thread: the empty-list check, the
        /// password prompt, the progress view and remembering the domain. Provider downloads and
        /// storage happen in the worker.
        /// </summary>
        private void DownloadUnitData()
        {
            if (OfflineUnits.Count == 0)
            {
                MainWindow.ShowMessageBox(LanguageService.GetText(DownloadDataViewModelTexts.NoDataToDownload));
                return;
            }

            // With existing local files the prompt asks to unlock them; otherwise it asks for a
            // password for the new files. A null result in either case stops before any progress
            // view is shown.
            if (!_dataStorageFactory.IsFileStorageEmpty)
            {
                if (_passwordManager.GetPassword(LanguageService.GetText(PasswordManagerTexts.UnlockFiles)) == null)
                {
                    return;
                }
            }
            else if (_passwordManager.GetPassword(LanguageService.GetText(DownloadDataViewModelTexts.HeaderPasswordForDownloadedFiles)) == null)
            {
                return;
            }

            var totalDownloadProgress = new ProgressItemViewModel(LanguageService.GetText(DownloadDataViewModelTexts.ProgressDownloadTotal)) ;
            var perDeviceProgress = new ProgressItemViewModel(LanguageService.GetText(DownloadDataViewModelTexts.ProgressDownloadPerUnit));

            _progressManager.ShowProgressView(LanguageService.GetText(DownloadDataViewModelTexts.HeaderProgressDownloadData), new List<ProgressItemViewModel> { totalDownloadProgress, perDeviceProgress });
            // Read before the worker starts and captured by the lambda for CreateDomain.
            SecureString password = _passwordManager.GetPassword();
            // Saved before the download runs, so the domain is remembered for the next Logon even
            // if the download later fails.
            _appConfiguration.SetValue("LastDomain", _selectedDomain.Name);
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (a, d) =>
            {
                var odmDateTime = DateTime.Now;
                var providerDateTime = _provider.GetSystemTime();

                // Offset of the local clock from the provider clock, stored on every unit; e.g.
                // local 10:00:05 against provider 10:00:00 gives +5 seconds, and a local clock
                // that is behind gives a negative span.
                var timeSpan = odmDateTime.Subtract(providerDateTime);
                var deviceErrors = new Dictionary<int, DeviceBlobError>();
                var domain = new StoredDomainModel();
                domain.DomainId = _selectedDomain.Id;
                domain.DomainName = _selectedDomain.Name;
                domain.RcardSystemName = _provider.ConnectionDetails.RcardSystemName;
                domain.ServerName = _provider.ConnectionDetails.ServerName;
                domain.CreatedDateTime = DateTime.Now;

                // Each unit has its own try block, so a failure shows that unit's exception and
                // leaves it out of domain.DeviceDataInfos while the loop moves on to the next
                // unit.
                foreach (var offlineUnit in OfflineUnits)
                {
                    perDeviceProgress.Message = LanguageService.GetText(DownloadDataViewModelTexts.ProgressDownloadPerUnit) + " \"" + offlineUnit.Name + "\"";
                    perDeviceProgress.Value = 0;
                    try
                    {
                        var offlineBinaryData = _provider.GetOfflineUnitBinaryData(_selectedDomain.Id, offlineUnit.Id, true);
                        // The values 70, 80, 90 and 100 are fixed markers after the fetch and the
                        // groups of field copies, not measured transfer progress.
                        perDeviceProgress.Value = 70;
                        // This return leaves the whole DoWork handler, not just the loop, so
                        // CreateDomain, the error summary and SetDataStorage are all skipped and
                        // nothing from this download is stored.
                        if (offlineBinaryData.ErrorNotAuthorized)
                        {
                            MainWindow.ShowMessageBox(LanguageService.GetText(DownloadDataViewModelTexts.ErrorDemoMode), LanguageService.GetText(CommonTexts.OdmHeader), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                            return;
                        }

                        var info = new DeviceDataInfo();
                        info.Id = offlineUnit.Id;
                        info.Type = offlineUnit.Type.ToString();
                        // Throws for an address that is not a number from 0 to 65535; the catch
                        // below then skips this unit.
                        info.DeviceAddress = ushort.Parse(offlineUnit.Address);
                        info.DeviceName = offlineUnit.Name;
                        info.Position = offlineUnit.Position;
                        info.SyncStamp = offlineBinaryData.SyncStamp;
                        info.SystemTimeDifference = timeSpan;
                        info.ValidDeviceConfig = offlineBinaryData.IsDeviceConfigValid;
                        // The unit counts as deployed when its SyncTime string is not empty.
                        info.IsDeployed = offlineUnit.SyncTime != "";
                        perDeviceProgress.Value = 80;
                        // Update and deployment data are copied only for a valid config. A valid
                        // config with a nonzero ErrorCode and every invalid config are both
                        // recorded in deviceErrors, keyed by unit Id.
                        if (offlineBinaryData.IsDeviceConfigValid)
                        {
                            info.UpdateData = offlineBinaryData.UpdateData;
                            info.DeploymentData = offlineBinaryData.DeploymentData;
                            if (offlineBinaryData.ErrorCode != 0)
                            {
                                deviceErrors.Add(info.Id, new DeviceBlobError(info.DeviceName, offlineBinaryData.ErrorCode));
                            }
                        }
                        else
                        {
                            deviceErrors.Add(info.Id, new DeviceBlobError(info.DeviceName, offlineBinaryData.ErrorCode));
                        }
                        info.IdentificationData = offlineBinaryData.IdentificationData;
                        perDeviceProgress.Value = 90;
                        info.LogDataRequest = offlineBinaryData.LogDataRequest;
                        info.FactoryResetData = offlineBinaryData.FactoryResetRequest;
                        perDeviceProgress.Value = 100;
                        // Overall percentage by position in the list, using integer division; e.g.
                        // with 3 units it goes 33, 66, 100. It is updated only after a unit
                        // succeeds, so a failed unit leaves the previous value.
                        totalDownloadProgress.Value = (100 * (OfflineUnits.IndexOf(offlineUnit) + 1) / OfflineUnits.Count);
                        domain.DeviceDataInfos.Add(info);
                    }
                    catch (Exception ex)
                    {
                        MainWindow.ShowMessageBox(ex.ToString());
                    }
                }
                // The domain is stored even when some or all units failed, and it holds only the
                // units that reached the Add above.
                _dataStorageFactory.CreateDomain(domain, password);
                // Only these four error codes become messages; other codes in deviceErrors are
                // collected but not reported.
                var missingMifareConfigErrors = deviceErrors.Where(pair => pair.Value.ErrorCode == DeviceBlobError.DeviceErrorCode.MissingMifConfig).ToList();
                var tooManyGroupCodesErrors = deviceErrors.Where(pair => pair.Value.ErrorCode == DeviceBlobError.DeviceErrorCode.ToManyGroupCodes).ToList();
                var tooManyGroupCodesTimeErrors = deviceErrors.Where(pair => pair.Value.ErrorCode == DeviceBlobError.DeviceErrorCode.ToManyGroupCodesTime).ToList();
                var pinCodeErrors = deviceErrors.Where(pair => pair.Value.ErrorCode == DeviceBlobError.DeviceErrorCode.ErrorInPinCode).ToList();

                StringBuilder errMessage = new StringBuilder();

                // Each category lists device names when it has at most five entries and uses one
                // summary text above five; e.g. six pin code errors give a single line, while five
                // give a header plus five names.
                if (missingMifareConfigErrors.Any())
                {
                    if (missingMifareConfigErrors.Count() > 5)
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.MissingMifareConfigMoreThanFive));
                    }
                    else
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.MissingMifareConfig));
                        missingMifareConfigErrors.ForEach(pair => errMessage.AppendLine(pair.Value.DeviceName));
                    }
                }
                if (tooManyGroupCodesErrors.Any())
                {
                    if (tooManyGroupCodesErrors.Count() > 5)
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ToManyGroupCodesMoreThanFive));
                    }
                    else
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ToManyGroupCodes));
                        tooManyGroupCodesErrors.ForEach(pair => errMessage.AppendLine(pair.Value.DeviceName));
                    }
                }
                if (tooManyGroupCodesTimeErrors.Any())
                {
                    if (tooManyGroupCodesTimeErrors.Count() > 5)
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ToManyGroupCodesTimeMoreThanFive));
                    }
                    else
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ToManyGroupCodesTime));
                        tooManyGroupCodesTimeErrors.ForEach(pair => errMessage.AppendLine(pair.Value.DeviceName));
                    }
                }
                if (pinCodeErrors.Any())
                {
                    if (pinCodeErrors.Count() > 5)
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ErrorInPinMoreThanFive));
                    }
                    else
                    {
                        errMessage.AppendLine(LanguageService.GetText(DownloadDataViewModelTexts.ErrorInPinCode));
                        pinCodeErrors.ForEach(pair => errMessage.AppendLine(pair.Value.DeviceName));
                    }
                }

                // All categories go into a single message box, which is shown only when at least
                // one category had errors.
                if(errMessage.ToString().Length > 0 )
                    MainWindow.ShowMessageBox(errMessage.ToString());

                // Reported after CreateDomain, so the navigation state includes this download.
                _viewNavigation.SetDataStorage(_dataStorageFactory.IsFileStorageEmpty ? DataStorageState.Empty : DataStorageState.NoneEmpty);

            };
            // Runs after DoWork whether it finished, returned early or threw. Error is set only
            // for exceptions that escape the per-unit catch, e.g. from GetSystemTime or
            // CreateDomain.
            backgroundWorker.RunWorkerCompleted += (a, d) =>
            {
                _progressManager.HideProgressView();
                if (d.Error != null)
                {
                    MainWindow.ShowMessageBox(d.Error.Message);
                }
            };
            backgroundWorker.RunWorkerAsync();
        }

        private void NavigateToConfigureUnits()
        {
            _navigation.SetApplicationState(ApplicationState.Normal);
        }

        /// <summary>
        /// Pairs a device name with its provider error code. The int is cast straight to the enum,
        /// so a code with no named member still yields a value, and it matches none of the four
        /// reported categories.
        /// </summary>
        private class DeviceBlobError
        {
            public enum DeviceErrorCode
            {
                None = 0,
                UnknownError = -1,
                DemoMode = -2,
                MissingMifConfig = -3,
                ToManyGroupCodes = -4,
                ToManyGroupCodesTime = -5,
                ErrorInPinCode = -6
            }

            public DeviceBlobError(string deviceName, int errorCode)
            {
                DeviceName = deviceName;
                ErrorCode = (DeviceErrorCode)errorCode;
            }

            public string DeviceName { get; set; }
            public DeviceErrorCode ErrorCode { get; set; }
        }
    }
}
