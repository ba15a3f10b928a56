/*
 * Keeps the list of systems shown in the configure window, seeded from the user's saved selection.
 * Three commands add to it: a network search through the provider, a local search that first tries
 * this machine's default endpoint and otherwise filters the network results, and a manual address
 * dialog. All three pass services to AddServicesToList, which asks each service for its systems,
 * adds unknown ones unselected, updates the version of known ones and raises SystemsFound. On
 * window close, OnWindowClosing drops unselected entries and writes the rest and ServerName back
 * to UserSecuritySettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// Carries how many systems were newly added and whether any service failed while being
    /// queried.
    /// </summary>
    internal class SystemsFoundEventArgs : EventArgs
    {
        public int FoundSystemsCount { get; set; }
        public bool ErrorOccured { get; set; }

        public SystemsFoundEventArgs(int foundSystemsCount, bool errorOccured)
        {
            FoundSystemsCount = foundSystemsCount;
            ErrorOccured = errorOccured;
        }
    }

	public class ConfigureSystemsViewModel : NotificationObject
	{
	    /// <summary>
	    /// Raised once at the end of every AddServicesToList call, even when nothing was added.
	    /// </summary>
	    internal event EventHandler<SystemsFoundEventArgs> SystemsFound; 
		private readonly IProvider _provider;
		private readonly ILogger _logger;
		private bool? _dialogResult;
    	private readonly IWaitCursor _waitCursor;
        private readonly UserSecuritySettings _userSecuritySettings;
        private string _serverName;
	    private readonly ILanguageService _languageService;


		public ConfigureSystemsViewModel(ILogger logger, IProvider provider, IWaitCursor waitCursor, UserSecuritySettings userSecuritySettings, ILanguageService languageService)
		{
		    _provider = provider;
			_logger = logger;
			_waitCursor = waitCursor;
		    _languageService = languageService;
            _userSecuritySettings = userSecuritySettings;
		    // Loaded from the settings here and written back in OnWindowClosing.
		    ServerName = userSecuritySettings.ServerName;

            // Starts from a copy of the saved selection, so entries already listed are matched
            // rather than added again.
            RcardSystems = new ObservableCollection<RcardSystemInfo>(userSecuritySettings.SelectedRcardSystems);
            FindSystemsOnNetworkCommand = new DelegateCommand(FindRcardSystemsOnNetwork);
            FindSystemsOnLocalPcCommand = new DelegateCommand(FindRcardSystemsOnLocalPc);
            ManualServerAddressCommand = new DelegateCommand(EnterManualAddress);

			logger.Debug("ConfigureSystemsViewModel created");
		}

        #region Commands

        public string ServerName
        {
            get { return _serverName; }
            set
            {
                // Equal values return early so no change notification is raised.
                if (_serverName == value) return;
                _serverName = value;
                RaisePropertyChanged(() => ServerName);
            }
        }

		public ICommand FindSystemsOnNetworkCommand { get; private set; }
        public ICommand FindSystemsOnLocalPcCommand { get; private set; }
        public ICommand ManualServerAddressCommand { get; private set; }

	    #endregion

        public ObservableCollection<RcardSystemInfo> RcardSystems { get; private set; }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                if (_dialogResult == value) return;
                _dialogResult = value;
                RaisePropertyChanged(() => DialogResult);
            }
        }



        private void FindRcardSystemsOnNetwork()
		{
		    try {
				_waitCursor.Show();
                // If the search itself throws, the error is only logged and SystemsFound is not
                // raised.
                var services = _provider.FindRcardServicesOnNetwork();
                AddServicesToList(services);
            }
			catch(Exception e) {
                _logger.Error(e);
			}
		}

        private void FindRcardSystemsOnLocalPc()
        {
            try
            {
                _waitCursor.Show();
                // Tries this machine's name with the default port first.
                var endPointAddress = ProxyFactory.CreateEndPointAddress(Environment.MachineName, ProxyFactory.GetPortNumber());

                // Any newly added system ends the search; zero (no systems, all already listed, or
                // a failure) falls through to the network search, so the toast can appear twice.
                if (AddServicesToList(new RcardServiceModel[] { new RcardServiceModel(endPointAddress) }) > 0)
                    return;

                // For a machine named PC1 this is "//PC1:", matched case-insensitively anywhere in
                // each found service's address.
                var localAddressPart = "//" + Environment.MachineName + ":";

                var services =_provider.FindRcardServicesOnNetwork().Where(s =>
                    s.EndPointAddress.IndexOf(localAddressPart, StringComparison.OrdinalIgnoreCase) >= 0);

                AddServicesToList(services);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }
        
        private void EnterManualAddress()
        {
            // The dialog starts with the default port filled in.
            var viewModel = new ManualServerAddressViewModel(ProxyFactory.GetPortNumber(), _languageService);
			// Create the dialog
			Window win = new ManualServerAddressView(viewModel);
			win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

			// Display dialog
			win.ShowDialog();
            // Only a confirmed dialog adds its ServiceToConnect.
            if (win.DialogResult == true) {
                AddServicesToList(new[] { viewModel.ServiceToConnect });
            }
        }

        /// <summary>
        /// Returns only the number of newly added systems; version updates to known systems are not
        /// counted.
        /// </summary>
        private int AddServicesToList(IEnumerable<RcardServiceModel> services)
        {
            var addedSystemsCount = 0;
            var errorOccured = false;
            foreach (var service in services)
            {
                try
                {
                    // Systems and version are both fetched before anything is added, so a failure
                    // in either skips that service entirely and moves to the next.
                    var foundSystems = new List<RcardSystemModel>(_provider.GetRcardSystems(service));
                    var serviceVersion = _provider.GetServiceVersion(service);

                    var serviceHasBeenUpdated = false;

                    foreach (var system in foundSystems)
                    {
                        // Systems match on service address and system name, both compared
                        // case-insensitively; new entries start unselected and are removed on
                        // close unless the user ticks them.
                        if (!RcardSystems.Any(s => s.ServiceAddress.Equals(service.EndPointAddress, StringComparison.CurrentCultureIgnoreCase) && s.SystemName.Equals(system.SystemName, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            var info = new RcardSystemInfo(service.EndPointAddress, serviceVersion.ToString(), system, service.Identity) { IsSelected = false };
                            RcardSystems.Add(info);
                            addedSystemsCount++;
                        }
                        else
                        {
                            // saveSystem may exist but have updated the service version
                            var savedSystemInfo = RcardSystems.SingleOrDefault(s => s.ServiceAddress.Equals(service.EndPointAddress,StringComparison.CurrentCultureIgnoreCase) && s.SystemName.Equals(system.SystemName, StringComparison.CurrentCultureIgnoreCase));
                            // For example a saved entry with version 1.0 whose service now reports
                            // 1.1 is changed in place to 1.1.
                            if(savedSystemInfo!=null && !string.Equals(savedSystemInfo.ServiceVersion, serviceVersion.ToString())) {
                                savedSystemInfo.ServiceVersion = serviceVersion.ToString();
                                serviceHasBeenUpdated = true;
                            }
                        }
                    }
                    if (serviceHasBeenUpdated)
                    {
                        // Changing ServiceVersion alone raises no collection change, so every item
                        // is removed and reinserted to make bound lists redraw.
                        RcardSystems.Refresh();
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                    errorOccured = true;
                }
            }
            SystemsFound?.Invoke(this, new SystemsFoundEventArgs(addedSystemsCount, errorOccured));
            return addedSystemsCount;
        }

	    public void OnWindowClosing(object sender, object e)
	    {
	        // ToList takes a snapshot so items can be removed from the collection being filtered.
	        foreach (var system in RcardSystems.Where(system => !system.IsSelected).ToList())
	        {
	            RcardSystems.Remove(system);
            }
	        // Only the selected systems remain at this point, and a new list holding them is
	        // stored.
	        _userSecuritySettings.SelectedRcardSystems = new List<RcardSystemInfo>(RcardSystems);
            _userSecuritySettings.ServerName = ServerName;
            _userSecuritySettings.SaveSelectedSystem();
        }
	}
}
