/*
 * Holds a server name, optional IP address and port for a manual connection. The connect command
 * builds an endpoint from these, exposes it as ServiceToConnect and sets DialogResult to true,
 * which closes the view so the caller can read the service. Label text comes from the language
 * service, some with a trailing colon.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources;

namespace DaldaLia.M5.Desktop
{
	public class ManualServerAddressViewModel : NotificationObject
	{
		private bool? _dialogResult;
		/// <summary>
		/// Starts at the default port passed in by the caller.
		/// </summary>
		private int _portNumber;
		private string _serverName;
		private string _ipAddress;

		private readonly ILanguageService _languageService;

		public ManualServerAddressViewModel(int defaultPortNumber, ILanguageService languageService)
		{
			_languageService = languageService;
			ConnectCommand = new DelegateCommand(ConnectAndClose);
			PortNumber = defaultPortNumber;
			// Starts as an empty string, not null, so ConnectAndClose takes the server-name branch
			// when no IP is typed.
			IpAddress = "";
		}

		public string ServerName
		{
			get { return _serverName; }
			set
			{
				if (_serverName == value) return;
				_serverName = value;
				RaisePropertyChanged(() => ServerName);
			}
		}

		public string IpAddress
		{
			get { return _ipAddress; }
			set
			{
				if (value == _ipAddress) return;
				_ipAddress = value;
				RaisePropertyChanged(() => IpAddress);
			}
		}

		public int PortNumber
		{
			get { return _portNumber; }
			set
			{
				if (_portNumber == value) return;
				_portNumber = value;
				RaisePropertyChanged(() => PortNumber);
			}
		}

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

		public RcardServiceModel ServiceToConnect { get; private set; }

		public DelegateCommand ConnectCommand { get; private set; }

		private void ConnectAndClose()
		{
		    string endPointAddress;

            // With no IP the endpoint uses the server name; with an IP the endpoint uses the IP
            // and the server name is passed alongside it.
            if (IpAddress == "")
		    {
		        endPointAddress = ProxyFactory.CreateEndPointAddress(ServerName, PortNumber);
		        ServiceToConnect = new RcardServiceModel(endPointAddress);
		    } else {
		        endPointAddress = ProxyFactory.CreateEndPointAddress(IpAddress, PortNumber);
		        // A server name never entered is passed as an empty string.
		        ServiceToConnect = new RcardServiceModel(endPointAddress, ServerName ?? "");   
		    }
			// Setting this to true makes the view close with a positive result.
			DialogResult = true;
		}

        public string ConnectToServerText => _languageService.GetText((int)MainWindowControlTranslationItems.ConnectToServer);

        public string ServerNameText => _languageService.GetText((int)MainWindowControlTranslationItems.ServerNameColumnTitle) + ":";
        
        public string AdvancedSettingsText => _languageService.GetText((int)MainWindowControlTranslationItems.AdvancedSettings);        
        public string PortNumberText => _languageService.GetText((int)MainWindowControlTranslationItems.PortNumber) + ":";

        public string IpAddressText => _languageService.GetText((int)MainWindowControlTranslationItems.IpAddress) + ":";

        public string ConnectText => _languageService.GetText((int)MainWindowControlTranslationItems.Connect);

        public string CancelText => _languageService.GetText((int)MainWindowControlTranslationItems.Cancel);
    }
}
