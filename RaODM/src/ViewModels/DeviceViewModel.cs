/*
 * Drives a USB-connected reader unit through connect, identify, deploy, update, firmware flashing
 * and factory reset, and exposes the unit's status to the view through change-notifying
 * properties. A device-change event from the USB controller triggers ConnectToDevice. That method
 * reads the status blocks from the driver into the status properties, tries to identify the unit
 * against every stored domain and sets the navigation state. The command handlers then rely on
 * those cached status values and on SelectedDomain and SelectedDeviceToDeploy. Each command does
 * its device I/O in a BackgroundWorker, collects success flags, reports failures from those flags
 * and hides the progress view when the worker completes. ReaderStatus.UseStatusExt1 selects the
 * second of two unit generations, whose values come from ReaderStatusExt1, DeviceProperties0 and
 * DeviceRtcTime instead of ReaderStatus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.USB;
using DaldaLia.M5.ODM.USB.MessageData;
using DaldaLia.M5.ODM.USB.USBController;

namespace DaldaLia.M5.ODM.ViewModels
{
	public class DeviceViewModel : NotificationObject
	{
		/// <summary>
		/// Source of ConnectedDeviceChanged events and of the current device handle; the
		/// constructor subscribes to it.
		/// </summary>
		private readonly UsbHidDeviceController _usbHidDeviceController;

		/// <summary>
		/// Performs every device message: connect, status reads, identification, deploy, update,
		/// log upload, firmware, factory reset and application start.
		/// </summary>
		private readonly NoKeyUnitDriver _driver;

		/// <summary>
		/// Last device reported by the controller. Only the device-change handler writes it, and it
		/// is passed to the driver on every connect or reconnect. Null means no device is attached,
		/// which makes IsConnected false.
		/// </summary>
		private UsbHidDeviceInfo _connectedUsbHidDevice;

		private readonly ILogger _logger;

		private readonly ViewNavigation _navigation;

		private readonly ICommonDialogService _commonDialog;

		private readonly ProgressManager _progressManager;

		/// <summary>
		/// First status block read on connect; null until a read succeeds and reset to null at the
		/// start of each ConnectToDevice. Its UseStatusExt1 flag picks the generation branch in
		/// every Offline* property and command.
		/// </summary>
		private ReaderStatus _readerStatus;

		private DeviceDataInfo _selectedDeviceToDeploy;

		private readonly PasswordManager _passwordManager;

		private readonly DataStorageFactory _dataStorageFactory;

		/// <summary>
		/// Extended status, read only for second-generation units; holds the unit number, protocol
		/// version and the deploy and reset state flags.
		/// </summary>
		private ReaderStatusExt1 _readerStatusExt1;

		private DeviceProperties _readerDeviceProperties0;

		private DeviceProperties _readerDeviceProperties1;

		/// <summary>
		/// Clock offset for second-generation units; read from the device only when deployment is
		/// completed, otherwise an empty DeviceRtcTime is stored.
		/// </summary>
		private DeviceRtcTime _readerDeviceRtcTime;

		private StoredDomainModel _selectedDomain;

		/// <summary>
		/// Identity slot the unit accepted during ConnectToDevice, or -1 when identification
		/// failed; it keeps its default 0 until an identification runs. IdentifiedUnitCanUpdate
		/// reads it.
		/// </summary>
		private int _identifyIndex;

		public ILanguageService LanguageService { get; set; }

		/// <summary>
		/// Wires the dependencies, seeds the domain list and selection from the shared storage
		/// factory and creates the four commands. SelectedDomain is assigned through its setter, so
		/// a non-null stored selection also selects that domain's first device.
		/// </summary>
		public DeviceViewModel(UsbHidDeviceController usbHidDeviceController, NoKeyUnitDriver driver, ILogger logger, ViewNavigation navigation, ICommonDialogService commonDialog, ProgressManager progressManager, PasswordManager passwordManager, ILanguageService languageService, DataStorageFactory dataStorageFactory)
		{
			this.LanguageService = languageService;
			this._usbHidDeviceController = usbHidDeviceController;
			this._usbHidDeviceController.ConnectedDeviceChanged += this.USBHidDeviceControllerConnectedDeviceChanged;
			this._driver = driver;
			this._logger = logger;
			this._navigation = navigation;
			this._commonDialog = commonDialog;
			this._progressManager = progressManager;
			this._passwordManager = passwordManager;
			this._dataStorageFactory = dataStorageFactory;
			this.StoredDomains = this._dataStorageFactory.StoredDomains;
			this.SelectedDomain = this._dataStorageFactory.SelectedStoredDomain;
			this.DeployDeviceCommand = new DelegateCommand(this.DeployDevice);
			this.UpdateDeviceCommand = new DelegateCommand(this.UpdateDevice);
			this.UpdateFirmwareCommand = new DelegateCommand(this.UpdateFirmware);
			this.FactoryResetCommand = new DelegateCommand(this.FactoryReset);
			// DeviceDateTime is computed from DateTime.Now, so nothing else would tell the view it
			// changed. This timer raises it every 100 ms, about ten times a second, to keep the
			// bound clock advancing. DispatcherTimer ticks on the thread that created it, so the
			// notification is raised there.
			DispatcherTimer clockTimer = new DispatcherTimer();
			clockTimer.Tick += (sender, args) =>
			{
				this.RaisePropertyChanged(() => this.DeviceDateTime);
			};
			clockTimer.Interval = TimeSpan.FromMilliseconds(100.0);
			clockTimer.Start();
		}

		public ICommand FactoryResetCommand { get; private set; }

		public ICommand UpdateFirmwareCommand { get; private set; }

		public ICommand DeployDeviceCommand { get; private set; }

		public ICommand UpdateDeviceCommand { get; private set; }

		/// <summary>
		/// Needs both the controller's flag and a cached device from the last change event; either
		/// one alone reads as disconnected.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return this._usbHidDeviceController.IsConnected && this._connectedUsbHidDevice != null;
			}
		}

		/// <summary>
		/// Returns the empty string while disconnected; when connected it reads the selected
		/// device, which must then be set.
		/// </summary>
		public string UnitName
		{
			get
			{
				if (!this.IsConnected)
				{
					return "";
				}
				return this.SelectedDeviceToDeploy.DeviceName;
			}
		}

		public string Pos
		{
			get
			{
				if (!this.IsConnected)
				{
					return "";
				}
				return this.SelectedDeviceToDeploy.Position;
			}
		}

		public ObservableCollection<StoredDomainModel> StoredDomains { get; set; }

		public bool HasSelectedDeviceToDeploy
		{
			get
			{
				return this._selectedDeviceToDeploy != null;
			}
		}

		/// <summary>
		/// For second-generation units only identity slots 0 and 1 allow an update: with
		/// _identifyIndex 1 it returns true, with 3 or -1 false. First-generation units always
		/// return true. ReaderStatus must be non-null here.
		/// </summary>
		public bool IdentifiedUnitCanUpdate
		{
			get
			{
				if (this.ReaderStatus.UseStatusExt1 && (this._identifyIndex == -1 || this._identifyIndex > 1))
				{
					return false;
				}
				return true;
			}
		}

		public StoredDomainModel SelectedDomain
		{
			get
			{
				return this._selectedDomain;
			}
			// An equal value does nothing. A non-null domain makes its first DeviceDataInfos entry
			// the selected device before the domain change is raised; First throws if the domain
			// holds no devices. A null domain leaves the previous device selected.
			set
			{
				if (object.Equals(this._selectedDomain, value))
				{
					return;
				}
				this._selectedDomain = value;
				if (value != null)
				{
					this.SelectedDeviceToDeploy = value.DeviceDataInfos.First();
				}
				this.RaisePropertyChanged(() => this.SelectedDomain);
			}
		}

		/// <summary>
		/// Builds a new list on every read, keeping only the selected domain's devices that carry
		/// deployment data; SelectedDomain must be non-null.
		/// </summary>
		public List<DeviceDataInfo> DevicesToDeploy
		{
			get
			{
				return this.SelectedDomain.DeviceDataInfos.Where(info => info.HasDeploymentData).ToList();
			}
		}

		public DeviceDataInfo SelectedDeviceToDeploy
		{
			get
			{
				return this._selectedDeviceToDeploy;
			}
			// Also raises HasSelectedDeviceToDeploy, because that property is derived from this
			// field and has no setter of its own.
			set
			{
				if (this._selectedDeviceToDeploy == value)
				{
					return;
				}
				this._selectedDeviceToDeploy = value;
				this.RaisePropertyChanged(() => this.SelectedDeviceToDeploy);
				this.RaisePropertyChanged(() => this.HasSelectedDeviceToDeploy);
			}
		}

		public ReaderStatus ReaderStatus
		{
			get
			{
				return this._readerStatus;
			}
			// The private status setters skip notification when the new value equals the current
			// one by ==, so assigning the same object again raises nothing.
			private set
			{
				if (this._readerStatus == value)
				{
					return;
				}
				this._readerStatus = value;
				this.RaisePropertyChanged(() => this.ReaderStatus);
			}
		}

		public ReaderStatusExt1 ReaderStatusExt1
		{
			get
			{
				return this._readerStatusExt1;
			}
			private set
			{
				if (this._readerStatusExt1 == value)
				{
					return;
				}
				this._readerStatusExt1 = value;
				this.RaisePropertyChanged(() => this.ReaderStatusExt1);
			}
		}

		public DeviceProperties DeviceProperties0
		{
			get
			{
				return this._readerDeviceProperties0;
			}
			private set
			{
				if (this._readerDeviceProperties0 == value)
				{
					return;
				}
				this._readerDeviceProperties0 = value;
				this.RaisePropertyChanged(() => this.DeviceProperties0);
			}
		}

		public DeviceProperties DeviceProperties1
		{
			get
			{
				return this._readerDeviceProperties1;
			}
			private set
			{
				if (this._readerDeviceProperties1 == value)
				{
					return;
				}
				this._readerDeviceProperties1 = value;
				this.RaisePropertyChanged(() => this.DeviceProperties1);
			}
		}

		public DeviceRtcTime DeviceRtcTime
		{
			get
			{
				return this._readerDeviceRtcTime;
			}
			private set
			{
				if (this._readerDeviceRtcTime == value)
				{
					return;
				}
				this._readerDeviceRtcTime = value;
				this.RaisePropertyChanged(() => this.DeviceRtcTime);
			}
		}

		/// <summary>
		/// Device clock is local now minus the stored offset: at 12:00:00 with a 5 minute offset it
		/// returns 11:55:00. Second-generation units take the offset from DeviceRtcTime and also
		/// need ReaderStatusExt1; first-generation ones take it from ReaderStatus.
		/// DateTime.MinValue stands for no usable status yet.
		/// </summary>
		public DateTime DeviceDateTime
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.ReaderStatusExt1 != null && this.DeviceRtcTime != null)
						{
							return DateTime.Now.Subtract(this.DeviceRtcTime.LocalDateTimeDiff);
						}
					}
					else
					{
						return DateTime.Now.Subtract(this.ReaderStatus.LocalDateTimeDiff);
					}
				}
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Same generation switch as the other Offline* properties: ReaderStatus.Address for
		/// first-generation units, ReaderStatusExt1.UnitNumber for second-generation ones, and 0
		/// when the needed block has not been read. These are the same fields the identification
		/// routines match against DeviceAddress.
		/// </summary>
		public ushort OfflineUnitAddress
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.ReaderStatusExt1 != null)
						{
							return this.ReaderStatusExt1.UnitNumber;
						}
					}
					else
					{
						return this.ReaderStatus.Address;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// For second-generation units the hardware version, firmware version and firmware check
		/// all come from DeviceProperties0; DeviceProperties1 is never consulted by these
		/// properties.
		/// </summary>
		public ushort OfflineUnitHardwareVersion
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.DeviceProperties0 != null)
						{
							return this.DeviceProperties0.HardwareVersion;
						}
					}
					else
					{
						return this.ReaderStatus.HardwareRevision;
					}
				}
				return 0;
			}
		}

		public ushort OfflineUnitFirmwareVersion
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.DeviceProperties0 != null)
						{
							return this.DeviceProperties0.FirmwareVersion;
						}
					}
					else
					{
						return this.ReaderStatus.FirmwareVersion;
					}
				}
				return 0;
			}
		}

		public bool OfflineUnitIsFirmwareOk
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.DeviceProperties0 != null)
						{
							return this.DeviceProperties0.IsFirmwareOk;
						}
					}
					else
					{
						return this.ReaderStatus.IsFirmwareChecksumOk;
					}
				}
				return false;
			}
		}

		public bool OfflineUnitIsTimeOk
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.DeviceRtcTime != null)
						{
							return this.DeviceRtcTime.IsTimeValid;
						}
					}
					else
					{
						return this.ReaderStatus.IsTimeValid;
					}
				}
				return false;
			}
		}

		public uint OfflineUnitOperationCount
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.ReaderStatusExt1 != null)
						{
							return this.ReaderStatusExt1.OperationCount;
						}
					}
					else
					{
						return this.ReaderStatus.DoorOpenedCount;
					}
				}
				return 0u;
			}
		}

		/// <summary>
		/// Flags are checked in a fixed priority: config mode, deployed, deploy pending, factory
		/// reset done, factory reset pending. The first set flag wins, so a unit in config mode
		/// reports that even if it is also deployed. First-generation units only ever report
		/// Deployed; anything else yields the empty string.
		/// </summary>
		public string OfflineUnitInfo
		{
			get
			{
				if (this.ReaderStatus != null)
				{
					if (this.ReaderStatus.UseStatusExt1)
					{
						if (this.ReaderStatusExt1 != null)
						{
							if (this.ReaderStatusExt1.IsConfigMode)
							{
								return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusConfigMode);
							}
							if (this.ReaderStatusExt1.IsDeployCompleted)
							{
								return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusDeployed);
							}
							if (this.ReaderStatusExt1.IsDeployPending)
							{
								return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusDeployPending);
							}
							if (this.ReaderStatusExt1.IsFactoryResetCompleted)
							{
								return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusFactoryReset);
							}
							if (this.ReaderStatusExt1.IsFactoryResetPending)
							{
								return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusFactoryResetPending);
							}
						}
					}
					else if (this.ReaderStatus.IsDeployed)
					{
						return this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.StatusDeployed);
					}
				}
				return "";
			}
		}

		/// <summary>
		/// Connects the driver to the cached device, refreshes every status block and sets the
		/// navigation state. With performIdentification it also matches the unit against the stored
		/// domains, which changes SelectedDomain and SelectedDeviceToDeploy. Returns true once the
		/// state is decided. It returns false on a failed connect, missing status, wrong protocol
		/// version, failed identification or unknown state, and on any exception, which is logged
		/// and sets Failed.
		/// </summary>
		private bool ConnectToDevice(bool performIdentification)
		{
			bool connected = false;
			ProgressItemViewModel connectProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressConnectingToReader));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressConnectingToReader), new List<ProgressItemViewModel> { connectProgress });
			try
			{
				this._logger.Debug("Initiating the connection process");
				connectProgress.IsIndeterminate = true;
				// Clearing both status blocks first means a failed reconnect leaves the Offline*
				// properties at their defaults instead of showing the previous unit.
				this.ReaderStatus = null;
				this.ReaderStatusExt1 = null;
				this._navigation.SetUsbDeviceState(UsbDeviceState.Unknown);
				// Returning here leaves the navigation state at Unknown; the finally block still
				// hides the progress view, as it does on every return below.
				if (!this._driver.Connect(this._connectedUsbHidDevice))
				{
					return false;
				}
				this.ReaderStatus = this._driver.GetStatus();
				if (this.ReaderStatus == null)
				{
					this._logger.Error("Failed to get status of the connected device");
					this._navigation.SetUsbDeviceState(UsbDeviceState.Failed);
					return false;
				}
				this._logger.Debug("performIdentification: " + performIdentification.ToString());
				if (this.ReaderStatus.UseStatusExt1)
				{
					this._logger.Debug("Generation 2 offline enhet");
					this.ReaderStatusExt1 = this._driver.GetStatusExt1();
					// Only protocol version 1 of the extended status is accepted; any other value
					// ends the connect with the navigation state still Unknown.
					if (this.ReaderStatusExt1.ProtocolVersion != 1)
					{
						this._logger.Error("ReaderStatusExt1.ProtocolVersion is not 1");
						return false;
					}
					// The clock is read only from deployed units; others get an empty
					// DeviceRtcTime, so DeviceDateTime and OfflineUnitIsTimeOk see a non-null
					// object.
					if (this.ReaderStatusExt1.IsDeployCompleted)
					{
						this.DeviceRtcTime = this._driver.GetDeviceRtcTime();
					}
					else
					{
						this.DeviceRtcTime = new DeviceRtcTime();
					}
					this.DeviceProperties0 = this._driver.GetDeviceProperties(0);
					// A second properties block is read only when the first reports more than one
					// device.
					if (this.DeviceProperties0.DeviceCount > 1)
					{
						this.DeviceProperties1 = this._driver.GetDeviceProperties(1);
					}
					// Pending states are tested before completed ones, so a unit with both a
					// pending and a completed flag shows as Pending.
					if (this.ReaderStatusExt1.IsDeployPending || this.ReaderStatusExt1.IsFactoryResetPending)
					{
						this._logger.Debug("UsbDeviceState.Pending");
						this._navigation.SetUsbDeviceState(UsbDeviceState.Pending);
					}
					else if (this.ReaderStatusExt1.IsDeployCompleted)
					{
						if (performIdentification)
						{
							// Tries all ten identity slots 0 through 9. A slot above 1 still
							// yields Deployed here but makes IdentifiedUnitCanUpdate false.
							this._identifyIndex = this.TryIdentifyGen2UnitIndex(9);
							if (this._identifyIndex == -1)
							{
								this._logger.Debug("We are not authorized to communicate with the device");
								return false;
							}
							this._logger.Info("Identification sequence succesfully completed");
						}
						this._logger.Debug("UsbDeviceState.Deployed");
						this._navigation.SetUsbDeviceState(UsbDeviceState.Deployed);
					}
					else if (this.ReaderStatusExt1.IsFactoryResetCompleted)
					{
						this._logger.Debug("UsbDeviceState.NotDeployed");
						this._navigation.SetUsbDeviceState(UsbDeviceState.NotDeployed);
					}
					else
					{
						this._logger.Info("ReaderStatusExt1 failed unknown status");
						this._navigation.SetUsbDeviceState(UsbDeviceState.Failed);
						return false;
					}
					connected = true;
				}
				else
				{
					this._logger.Debug("Generation 1 offline enhet");
					// A deployed first-generation unit without identification is marked Failed,
					// yet connected still becomes true below; FactoryResetGen1 connects this way
					// and goes on with the reset.
					if (this.ReaderStatus.IsDeployed && !performIdentification)
					{
						this._logger.Error("ReaderStatus.IsDeployed && !performIdentification");
						this._navigation.SetUsbDeviceState(UsbDeviceState.Failed);
					}
					else if (this.ReaderStatus.IsDeployed & performIdentification)
					{
						// TryIdentifyUnit returns null when no stored domain holds a matching
						// device that accepts its identification data.
						if (this.TryIdentifyUnit() == null)
						{
							this._logger.Debug("We are not authorized to communicate with the device");
							return false;
						}
						this._logger.Info("Identification sequence succesfully completed");
						this._navigation.SetUsbDeviceState(UsbDeviceState.Deployed);
					}
					else
					{
						// Undeployed units need no identification in either mode.
						this._logger.Debug("UsbDeviceState.NotDeployed");
						this._navigation.SetUsbDeviceState(UsbDeviceState.NotDeployed);
					}
					connected = true;
				}
			}
			catch (Exception ex)
			{
				this._logger.Error(ex);
				this._navigation.SetUsbDeviceState(UsbDeviceState.Failed);
			}
			finally
			{
				this._progressManager.HideProgressView();
			}
			return connected;
		}

		/// <summary>
		/// Reopens the connection after an aborted message and re-reads the status blocks the same
		/// way ConnectToDevice does. It shows no progress view, changes no navigation state and
		/// does no identification. The identification loops do not check its result and go on with
		/// their next attempt.
		/// </summary>
		private bool ReconnectToUnit()
		{
			if (!this._driver.Connect(this._connectedUsbHidDevice))
			{
				return false;
			}
			this.ReaderStatus = this._driver.GetStatus();
			if (this.ReaderStatus == null)
			{
				return false;
			}
			if (this.ReaderStatus.UseStatusExt1)
			{
				this.ReaderStatusExt1 = this._driver.GetStatusExt1();
				if (this.ReaderStatusExt1.ProtocolVersion != 1)
				{
					this._logger.Error("ReaderStatusExt1.ProtocolVersion is not 1");
					return false;
				}
				if (this.ReaderStatusExt1.IsDeployCompleted)
				{
					this.DeviceRtcTime = this._driver.GetDeviceRtcTime();
				}
				else
				{
					this.DeviceRtcTime = new DeviceRtcTime();
				}
				this.DeviceProperties0 = this._driver.GetDeviceProperties(0);
				if (this.DeviceProperties0.DeviceCount > 1)
				{
					this.DeviceProperties1 = this._driver.GetDeviceProperties(1);
				}
			}
			return true;
		}

		/// <summary>
		/// Walks the domains in StoredDomains order and, in each, takes the first "Mif800" device
		/// whose DeviceAddress equals ReaderStatus.Address. The first domain whose data the unit
		/// accepts wins. Returns that device's IdentificationData, or null when none matched.
		/// </summary>
		private byte[] TryIdentifyUnit()
		{
			bool identified = false;
			foreach (StoredDomainModel domain in this.StoredDomains)
			{
				DeviceDataInfo deviceInfo = domain.DeviceDataInfos.FirstOrDefault(info => info.DeviceAddress == this.ReaderStatus.Address && info.Type == "Mif800");
				if (deviceInfo == null)
				{
					continue;
				}
				try
				{
					if (this._driver.Identify(deviceInfo.IdentificationData))
					{
						// The domain must be set before the device, because the SelectedDomain
						// setter replaces the selected device with the domain's first one.
						this.SelectedDomain = domain;
						this.SelectedDeviceToDeploy = deviceInfo;
						identified = true;
						break;
					}
				}
				catch (CommunicationAbortedException)
				{
					// An aborted exchange reconnects and moves on to the next domain; the same
					// domain is not retried.
					this.ReconnectToUnit();
				}
			}
			if (!identified)
			{
				return null;
			}
			return this.SelectedDeviceToDeploy.IdentificationData;
		}

		/// <summary>
		/// In each domain, the first non-"Mif800" device whose DeviceAddress equals
		/// ReaderStatusExt1.UnitNumber is tried at slots 0 through maxIndex, capped at 9 by the
		/// loop bound. Example: maxIndex 1 tries slots 0 and 1; maxIndex 9 tries all ten. Returns
		/// the first accepted slot and selects that domain and device, or returns -1 if none is
		/// accepted. A negative maxIndex tries nothing.
		/// </summary>
		private int TryIdentifyGen2UnitIndex(int maxIndex = 9)
		{
			bool identified = false;
			int identifiedIndex = -1;
			foreach (StoredDomainModel domain in this.StoredDomains)
			{
				DeviceDataInfo deviceInfo = domain.DeviceDataInfos.FirstOrDefault(info => info.DeviceAddress == this.ReaderStatusExt1.UnitNumber && info.Type != "Mif800");
				if (deviceInfo == null)
				{
					continue;
				}
				for (int index = 0; index < 10; index++)
				{
					if (index > maxIndex)
					{
						break;
					}
					try
					{
						this._logger.Debug("TryIdentifyGen2UnitIndex-IdentifyGen2-IdentityIndex=" + index.ToString());
						if (this._driver.IdentifyGen2(deviceInfo.IdentificationData, index))
						{
							this.SelectedDomain = domain;
							this.SelectedDeviceToDeploy = deviceInfo;
							identified = true;
							identifiedIndex = index;
							break;
						}
					}
					catch (CommunicationAbortedException)
					{
						// An aborted exchange reconnects and continues with the next slot of the
						// same device.
						this._logger.Debug("TryIdentifyGen2UnitIndex-CommunicationAbortedException-ReconnectToUnit");
						this.ReconnectToUnit();
					}
				}
				// The inner break only leaves the slot loop; this one stops the domain loop so the
				// first match stays selected.
				if (identified)
				{
					break;
				}
			}
			if (!identified)
			{
				return -1;
			}
			return identifiedIndex;
		}

		/// <summary>
		/// Identifies with the given data at slot 1 only, the slot DeployDevice deploys and updates
		/// into. An aborted exchange reconnects and counts as failure.
		/// </summary>
		private bool IdentifyNewUnitGen2(byte[] identityData)
		{
			try
			{
				this._logger.Debug("IdentifyNewUnitGen2-IdentifyGen2-IdentityIndex=1");
				if (!this._driver.IdentifyGen2(identityData, 1))
				{
					return false;
				}
			}
			catch (CommunicationAbortedException)
			{
				this._logger.Debug("IdentifyNewUnitGen2-CommunicationAbortedException-ReconnectToUnit");
				this.ReconnectToUnit();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows a three-step progress view titled with the domain name and the device name plus
		/// position, then runs the deploy on a worker. The worker checks the unit type against the
		/// selected device, persists the read versions and sets the clock. It then deploys,
		/// updates, stores an empty log to mark deployment, saves the device record and starts the
		/// application.
		/// </summary>
		private void DeployDevice()
		{
			ProgressItemViewModel setSystemTimeProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressSettingRtc));
			ProgressItemViewModel deployProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressDeploy));
			ProgressItemViewModel updateDeviceProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressUpdate));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressTitleDeploy), new List<ProgressItemViewModel> { setSystemTimeProgress, deployProgress, updateDeviceProgress }, this.SelectedDomain.DomainName, this.SelectedDeviceToDeploy.DeviceName + " " + this.SelectedDeviceToDeploy.Position);
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, args) =>
			{
				bool systemTimeSet = false;
				bool deviceDeployed = false;
				bool deviceUpdated = false;
				bool applicationStarted = false;
				try
				{
					SecureString password = this._passwordManager.GetPassword();
					bool isGen1 = this.SelectedDeviceToDeploy.Type.Equals("Mif800");
					// A second-generation status with unit type 135 needs a non-"Mif800" device
					// that has identification data and is accepted at slot 1. Every other unit,
					// including second-generation ones with another unit type, needs a "Mif800"
					// device.
					if (this.ReaderStatus.UseStatusExt1 && this.ReaderStatusExt1.UnitType == 135)
					{
						if (isGen1)
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorWrongOfflineType));
							return;
						}
						if (!this.SelectedDeviceToDeploy.HasIdentificationData)
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingIdentifyData));
							return;
						}
						if (!this.IdentifyNewUnitGen2(this.SelectedDeviceToDeploy.IdentificationData))
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUnableToIdentify));
							return;
						}
					}
					else if (!isGen1)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorWrongOfflineType));
						return;
					}
					if (!this.SelectedDeviceToDeploy.ValidDeviceConfig)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingConfigData));
						return;
					}
					// Version and feature data read at connect time are written to the stored
					// record before the deployment-data checks, so they are saved even when a
					// later check aborts the deploy.
					this.UpdatedStoredDeviceInfo(this.SelectedDeviceToDeploy, password);
					if (!this.SelectedDeviceToDeploy.HasDeploymentData)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingDeployData));
						return;
					}
					if (!this.SelectedDeviceToDeploy.HasUpdateData)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingUpdateData));
						return;
					}
					// Sets the unit clock to local now minus the device's stored
					// SystemTimeDifference. The progress step completes whatever the driver
					// returned; a false result is only seen in CheckForDeployErrors.
					systemTimeSet = this._driver.SetSystemTime(new RealTimeClockData(DateTime.Now.Subtract(this.SelectedDeviceToDeploy.SystemTimeDifference)));
					setSystemTimeProgress.Value = 100;
					this._logger.Debug("Driftsätter enhet med deploy data");
					// HasDeploymentData was already required above; second-generation units deploy
					// into slot 1, the slot identified earlier.
					if (this.SelectedDeviceToDeploy.HasDeploymentData)
					{
						if (isGen1)
						{
							deviceDeployed = this._driver.DeployDevice(this.SelectedDeviceToDeploy.DeploymentData);
						}
						else
						{
							deviceDeployed = this._driver.DeployDeviceGen2(this.SelectedDeviceToDeploy.DeploymentData, 1);
						}
					}
					deployProgress.Value = 100;
					// A failed deploy shows the critical message and returns, which skips
					// CheckForDeployErrors, so only one message appears.
					if (!deviceDeployed)
					{
						this._logger.Error("Deploy of the device failed");
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorDeployAbortCritical));
						return;
					}
					this._logger.Debug("Skickar update av settings för enheten");
					// The update result is not checked before the record is marked deployed; a
					// false deviceUpdated is reported afterwards by CheckForDeployErrors.
					if (isGen1)
					{
						deviceUpdated = this._driver.UpdateDevice(this.SelectedDeviceToDeploy.UpdateData);
					}
					else
					{
						deviceUpdated = this._driver.UpdateDeviceGen2(this.SelectedDeviceToDeploy.UpdateData, 1);
					}
					updateDeviceProgress.Value = 100;
					this._logger.Debug("Skriver tom logdata för att flagga driftsättning");
					// An empty log blob goes both to storage and onto the device info, and
					// LogDataLength is reset to 0, before the record is saved with IsDeployed set.
					this._dataStorageFactory.AddDeviceData(password, this.SelectedDomain, this.SelectedDeviceToDeploy, OdmFileType.LogBlob, new byte[0]);
					this.SelectedDeviceToDeploy.LogData = new byte[0];
					this.SelectedDeviceToDeploy.LogDataLength = 0;
					this.SelectedDeviceToDeploy.IsDeployed = true;
					this._dataStorageFactory.AddDeviceInfo(password, this.SelectedDomain.ObjectKey, this.SelectedDeviceToDeploy);
					applicationStarted = this._driver.StartApplication();
				}
				catch (CommunicationAbortedException abortedException)
				{
					this._logger.Error(abortedException);
					MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorCommunicationAborted, abortedException.AbortedMessageType));
				}
				catch (Exception ex)
				{
					this._logger.Error(ex);
					MainWindow.ShowMessageBox(ex.ToString());
				}
				// This runs even after an exception. Early returns from inside the try leave the
				// lambda and skip it, so it only runs after the try and catch finish normally or
				// after a caught exception.
				this.CheckForDeployErrors(systemTimeSet, deviceDeployed, deviceUpdated, applicationStarted);
			};
			// RunWorkerCompleted is raised through the synchronization context captured by
			// RunWorkerAsync. When the command runs on the UI thread, the progress view is
			// therefore hidden there, after every path through DoWork, early returns included.
			worker.RunWorkerCompleted += (sender, args) =>
			{
				this._progressManager.HideProgressView();
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Maps the flags to at most one message, and the second test overrides the first. Example:
		/// time set, deploy done, update false gives the critical message with a Hand icon; all
		/// four false gives the aborted-early message with an Exclamation icon; all true gives
		/// none. Returns true when a message was shown.
		/// </summary>
		private bool CheckForDeployErrors(bool systemTimeSet, bool deviceDeployed, bool deviceUpdated, bool applicationStarted)
		{
			string message = null;
			MessageBoxImage icon = MessageBoxImage.Exclamation;
			if (!systemTimeSet && !deviceDeployed && !deviceUpdated && !applicationStarted)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorDeployAbortedEarly);
			}
			if (systemTimeSet && !deviceUpdated)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorDeployAbortCritical);
				icon = MessageBoxImage.Hand;
			}
			if (!string.IsNullOrEmpty(message))
			{
				MainWindow.ShowMessageBox(message, this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleUpdate), MessageBoxButton.OK, icon);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the selected device's config on the calling thread before any progress view
		/// appears. A worker then identifies second-generation units, persists versions, sets the
		/// clock, sends update data, and uploads and stores the log. Last it redeploys key data
		/// when present, saves the record and starts the application.
		/// </summary>
		private void UpdateDevice()
		{
			SecureString password = this._passwordManager.GetPassword();
			if (!this.SelectedDeviceToDeploy.ValidDeviceConfig)
			{
				MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorDataMissingMifareProfiles));
				return;
			}
			ProgressItemViewModel setSystemTimeProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressSettingRtc));
			ProgressItemViewModel updateDeviceProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressUpdate));
			ProgressItemViewModel uploadLogProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressGetLog));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.HeaderProgressUpdate), new List<ProgressItemViewModel> { setSystemTimeProgress, updateDeviceProgress, uploadLogProgress }, this.SelectedDomain.DomainName, this.SelectedDeviceToDeploy.DeviceName + " " + this.SelectedDeviceToDeploy.DeviceAddress.ToString());
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, args) =>
			{
				bool deviceUpdated = false;
				bool systemTimeSet = false;
				bool logsUploaded = false;
				bool applicationStarted = false;
				// Stays -1 for first-generation units, whose driver calls take no slot.
				int identityIndex = -1;
				try
				{
					bool isGen1 = this.SelectedDeviceToDeploy.Type.Equals("Mif800");
					if (this.ReaderStatus.UseStatusExt1 && this.ReaderStatusExt1.UnitType == 135)
					{
						if (isGen1)
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorWrongOfflineType));
							return;
						}
						if (!this.SelectedDeviceToDeploy.HasIdentificationData)
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingIdentifyData));
							return;
						}
						// Only slots 0 and 1 are tried, matching IdentifiedUnitCanUpdate. The
						// accepted slot is then used for the update, the log upload and the
						// key-data deploy. Identification may also change SelectedDomain and
						// SelectedDeviceToDeploy, and it does so from the worker thread.
						identityIndex = this.TryIdentifyGen2UnitIndex(1);
						if (identityIndex < 0 || identityIndex > 1)
						{
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUnableToIdentify));
							return;
						}
					}
					else if (!isGen1)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorWrongOfflineType));
						return;
					}
					if (!this.SelectedDeviceToDeploy.HasUpdateData)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorMissingUpdateData));
						return;
					}
					this.UpdatedStoredDeviceInfo(this.SelectedDeviceToDeploy, password);
					systemTimeSet = this._driver.SetSystemTime(new RealTimeClockData(DateTime.Now.Subtract(this.SelectedDeviceToDeploy.SystemTimeDifference)));
					setSystemTimeProgress.Value = 100;
					this._logger.Debug("Skickar update device settings");
					if (isGen1)
					{
						deviceUpdated = this._driver.UpdateDevice(this.SelectedDeviceToDeploy.UpdateData);
					}
					else
					{
						deviceUpdated = this._driver.UpdateDeviceGen2(this.SelectedDeviceToDeploy.UpdateData, identityIndex);
					}
					updateDeviceProgress.Value = 100;
					uploadLogProgress.IsIndeterminate = true;
					int logDataLength;
					byte[] logData = null;
					if (isGen1)
					{
						// A null log from the first-generation upload leaves logsUploaded false,
						// which CheckForUpdateErrors reports.
						logData = this._driver.UploadLogData(this.SelectedDeviceToDeploy.LogDataRequest, out logDataLength);
					}
					else
					{
						this._logger.Debug("Hämtar logdata från gen2 enhet");
						logData = this._driver.UploadLogDataGen2(this.SelectedDeviceToDeploy.LogDataRequest, out logDataLength, identityIndex);
						// For second-generation units a null log becomes an empty array with
						// length 0, so logsUploaded is still set and an empty blob is stored.
						if (logData == null)
						{
							this._logger.Debug("Ingen data returnerad logdata från gen2 enhet, skapar fake data för återföring");
							logData = new byte[0];
							logDataLength = 0;
						}
					}
					if (logData != null)
					{
						logsUploaded = true;
						this._dataStorageFactory.AddDeviceData(password, this.SelectedDomain, this.SelectedDeviceToDeploy, OdmFileType.LogBlob, logData);
						this.SelectedDeviceToDeploy.LogData = logData;
					}
					uploadLogProgress.Value = 100;
					uploadLogProgress.IsIndeterminate = false;
					// Second-generation devices that hold deployment data get it deployed again at
					// the identified slot. Failure shows a message and returns before
					// LogDataLength and the record are saved, skipping CheckForUpdateErrors.
					if (!isGen1 && this.SelectedDeviceToDeploy.HasDeploymentData)
					{
						this._logger.Debug("Gör deploy av nyckelbyte på enhet");
						if (!this._driver.DeployDeviceGen2(this.SelectedDeviceToDeploy.DeploymentData, identityIndex))
						{
							this._logger.Error("Misslyckades att göra deploy av nyckelbyte på enhet");
							MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleUpdateFailed));
							return;
						}
					}
					// Both upload calls assign logDataLength through out, so it is defined here
					// even when logData was null.
					this.SelectedDeviceToDeploy.LogDataLength = logDataLength;
					this._dataStorageFactory.AddDeviceInfo(password, this.SelectedDomain.ObjectKey, this.SelectedDeviceToDeploy);
					applicationStarted = this._driver.StartApplication();
				}
				catch (CommunicationAbortedException abortedException)
				{
					this._logger.Error(abortedException);
					MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorCommunicationAborted, abortedException.AbortedMessageType));
				}
				catch (Exception ex)
				{
					this._logger.Error(ex);
					MainWindow.ShowMessageBox(ex.ToString());
				}
				this.CheckForUpdateErrors(systemTimeSet, deviceUpdated, logsUploaded, applicationStarted);
			};
			worker.RunWorkerCompleted += (sender, args) =>
			{
				this._progressManager.HideProgressView();
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Later tests override earlier ones, leaving one message for the furthest step reached.
		/// Example: time set and update done but no log gives the no-log message with Exclamation.
		/// Everything but the application start gives app-not-started with Hand. Only the time set
		/// gives the worst-time message with Hand.
		/// </summary>
		private bool CheckForUpdateErrors(bool systemTimeSet, bool deviceUpdated, bool logsUploaded, bool applicationStarted)
		{
			string message = null;
			MessageBoxImage icon = MessageBoxImage.Exclamation;
			if (!systemTimeSet && !deviceUpdated && !logsUploaded && !applicationStarted)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUpdateAbortedEarly);
			}
			if (systemTimeSet && !deviceUpdated)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUpdateAbortedInWorstTime);
				icon = MessageBoxImage.Hand;
			}
			if (systemTimeSet && deviceUpdated && !logsUploaded)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUpdatedAbortNoLog);
			}
			if (systemTimeSet && deviceUpdated && logsUploaded && !applicationStarted)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUpdatedAppNotStarted);
				icon = MessageBoxImage.Hand;
			}
			if (!string.IsNullOrEmpty(message))
			{
				MainWindow.ShowMessageBox(message, this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleUpdateFailed), MessageBoxButton.OK, icon);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Picks a firmware file, decodes its header, asks for confirmation and flashes the whole
		/// file on a worker, then starts the application. Cancelling the dialog or answering
		/// anything but Yes returns without touching the device.
		/// </summary>
		private void UpdateFirmware()
		{
			string fileName;
			if (!this._commonDialog.GetSingleOpenFileName(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.TitleOpenBff), this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.BffOpenFilter), out fileName))
			{
				return;
			}
			byte[] firmware = File.ReadAllBytes(fileName);
			BffHeader header = new BffHeader();
			// A header that fails to decode is logged with its error text and nothing is sent to
			// the unit.
			if (!header.Decode(firmware))
			{
				this._logger.Error(header.ErrorMessage);
				MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.HeaderUpdateFailedMissingData));
				return;
			}
			this._logger.Debug(header.ToString());
			// requiredVersion stays 0 unless the file's SwVersion is below the threshold for its
			// kind: 129 for IsNoKeyOffline files, 107 for IsNoKeyLockR files. Example: an
			// IsNoKeyOffline file with SwVersion 120 sets 129, and the question is prefixed with a
			// warning naming 129 and a blank line.
			int requiredVersion = 0;
			if (header.IsNoKeyOffline() && header.SwVersion < 129)
			{
				requiredVersion = 129;
			}
			else if (header.IsNoKeyLockR() && header.SwVersion < 107)
			{
				requiredVersion = 107;
			}
			string shortFileName = Path.GetFileName(fileName);
			string warning = requiredVersion != 0 ? this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.WarnFirmwareUpgrade, requiredVersion.ToString()) + "\n\n" : "";
			string question = warning + this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.QueryFirmwareUpgrade, header.SwVersion, shortFileName);
			string caption = this.LanguageService.GetText<CommonTexts>(CommonTexts.OdmHeader);
			if (MainWindow.ShowMessageBox(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			ProgressItemViewModel updateFirmwareProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressBffUpdate));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.TitleBffUpdate), new List<ProgressItemViewModel> { updateFirmwareProgress });
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, args) =>
			{
				bool firmwareUpdated = false;
				bool applicationStarted = false;
				try
				{
					updateFirmwareProgress.IsIndeterminate = true;
					firmwareUpdated = this._driver.UpdateFirmware(firmware);
					applicationStarted = this._driver.StartApplication();
					updateFirmwareProgress.IsIndeterminate = false;
				}
				catch (CommunicationAbortedException abortedException)
				{
					this._logger.Error(abortedException);
					// Only an abort of the StartApplication message is shown; other aborts are
					// logged and left to CheckForFirmwareUpdateErrors. A StartApplication abort
					// after a successful flash therefore shows two messages: this one and the
					// app-not-started one.
					if (abortedException.AbortedMessageType == MessageType.StartApplication)
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorCommunicationAborted, abortedException.AbortedMessageType));
					}
				}
				catch (Exception ex)
				{
					this._logger.Error(ex);
					MainWindow.ShowMessageBox(ex.ToString());
				}
				this.CheckForFirmwareUpdateErrors(firmwareUpdated, applicationStarted);
			};
			worker.RunWorkerCompleted += (sender, args) =>
			{
				this._progressManager.HideProgressView();
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// A failed flash gives the aborted message whatever applicationStarted is. A flash that
		/// worked without a start gives the app-not-started message, and both true give none. The
		/// Hand icon is always used.
		/// </summary>
		private bool CheckForFirmwareUpdateErrors(bool firmwareUpdated, bool applicationStarted)
		{
			string message = null;
			if (!firmwareUpdated)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorBffAborted);
			}
			if (firmwareUpdated && !applicationStarted)
			{
				message = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorBffAppNotStarted);
			}
			if (!string.IsNullOrEmpty(message))
			{
				MainWindow.ShowMessageBox(message, this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleBffFailed), MessageBoxButton.OK, MessageBoxImage.Hand);
				return true;
			}
			return false;
		}

		/// <summary>
		/// After a Yes, dispatches by generation: second-generation units need ReaderStatusExt1,
		/// first-generation ones only ReaderStatus. Without a status, or with a second-generation
		/// status lacking its extended block, the error message is shown instead.
		/// </summary>
		private void FactoryReset()
		{
			string question = this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.QueryFactoryReset);
			string caption = this.LanguageService.GetText<CommonTexts>(CommonTexts.OdmHeader);
			if (MainWindow.ShowMessageBox(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			if (this.ReaderStatus != null)
			{
				if (this.ReaderStatus.UseStatusExt1)
				{
					if (this.ReaderStatusExt1 != null)
					{
						this.FactoryResetGen2();
						return;
					}
				}
				else
				{
					this.FactoryResetGen1();
					return;
				}
			}
			MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorFactoryReset));
		}

		/// <summary>
		/// Takes the reset blob from the first "Mif800" device in the selected domain; the
		/// connected unit's address is not matched here. A missing device or blob shows the error
		/// and hides the progress view before any worker starts.
		/// </summary>
		private void FactoryResetGen1()
		{
			ProgressItemViewModel factoryResetProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressFactoryReset));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.HeaderProgressFactoryReset), new List<ProgressItemViewModel> { factoryResetProgress });
			this._passwordManager.GetPassword();
			DeviceDataInfo deviceInfo = this.SelectedDomain.DeviceDataInfos.FirstOrDefault(info => info.Type == "Mif800");
			if (deviceInfo == null || deviceInfo.FactoryResetData == null)
			{
				MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorFactoryResetMissingData), this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleFactoryReset), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				this._progressManager.HideProgressView();
				return;
			}
			byte[] factoryResetBlob = deviceInfo.FactoryResetData;
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, args) =>
			{
				try
				{
					// The worker reconnects only when the driver reports no connection, and then
					// without identification.
					if (!this._driver.IsConnected && !this.ConnectToDevice(false))
					{
						this._logger.Debug("Failed to reconnect to the device");
						return;
					}
					factoryResetProgress.IsIndeterminate = true;
					if (!this._driver.FactoryReset(factoryResetBlob))
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorFactoryReset), this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleFactoryReset), MessageBoxButton.OK, MessageBoxImage.Exclamation);
						return;
					}
					factoryResetProgress.Value = 100;
					factoryResetProgress.IsIndeterminate = false;
				}
				catch (Exception ex)
				{
					MainWindow.ShowMessageBox(ex.ToString());
				}
			};
			worker.RunWorkerCompleted += (sender, args) =>
			{
				this._progressManager.HideProgressView();
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Identification over slots 0 through 9 runs before the worker, on the calling thread, and
		/// selects the matching domain and device. That device's FactoryResetData supplies the
		/// blob, and the accepted slot is captured for the reset call.
		/// </summary>
		private void FactoryResetGen2()
		{
			ProgressItemViewModel factoryResetProgress = new ProgressItemViewModel(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ProgressFactoryReset));
			this._progressManager.ShowProgressView(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.HeaderProgressFactoryReset), new List<ProgressItemViewModel> { factoryResetProgress });
			this._passwordManager.GetPassword();
			// A -1 result means no stored device matched, so SelectedDeviceToDeploy is still
			// whatever was selected before.
			int identifyIndex = this.TryIdentifyGen2UnitIndex(9);
			if (identifyIndex == -1 || this.SelectedDeviceToDeploy.FactoryResetData == null)
			{
				MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorUnableToIdentify) + "\n\n" + this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorFactoryResetMissingData), this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleFactoryReset), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				this._progressManager.HideProgressView();
				return;
			}
			byte[] factoryResetBlob = this.SelectedDeviceToDeploy.FactoryResetData;
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (sender, args) =>
			{
				try
				{
					if (!this._driver.IsConnected && !this.ConnectToDevice(false))
					{
						this._logger.Debug("Failed to reconnect to the device");
						return;
					}
					factoryResetProgress.IsIndeterminate = true;
					factoryResetProgress.Value = 50;
					if (!this._driver.FactoryResetGen2(factoryResetBlob, identifyIndex))
					{
						MainWindow.ShowMessageBox(this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorFactoryReset), this.LanguageService.GetText<DeviceViewModelTexts>(DeviceViewModelTexts.ErrorTitleFactoryReset), MessageBoxButton.OK, MessageBoxImage.Exclamation);
						return;
					}
					factoryResetProgress.Value = 100;
					factoryResetProgress.IsIndeterminate = false;
				}
				catch (Exception ex)
				{
					MainWindow.ShowMessageBox(ex.ToString());
				}
			};
			worker.RunWorkerCompleted += (sender, args) =>
			{
				this._progressManager.HideProgressView();
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Copies version numbers from ReaderStatus for "Mif800" devices and from DeviceProperties0
		/// otherwise; the keyboard, micro-switch and cylinder flags always come from ReaderStatus.
		/// The record is saved under SelectedDomain.ObjectKey, so it is filed under the selected
		/// domain.
		/// </summary>
		private void UpdatedStoredDeviceInfo(DeviceDataInfo deviceInfo, SecureString password)
		{
			if (deviceInfo.Type.Equals("Mif800"))
			{
				deviceInfo.FirmwareVersion = this.ReaderStatus.FirmwareVersion;
				deviceInfo.BootloaderVersion = this.ReaderStatus.BootLoaderRevision;
				deviceInfo.HardwareRevision = this.ReaderStatus.HardwareRevision;
			}
			else
			{
				deviceInfo.FirmwareVersion = this.DeviceProperties0.FirmwareVersion;
				deviceInfo.BootloaderVersion = this.DeviceProperties0.BootloaderVersion;
				deviceInfo.HardwareRevision = this.DeviceProperties0.HardwareVersion;
			}
			deviceInfo.HasKeyboard = this.ReaderStatus.HasKeyboard;
			deviceInfo.HasMicroSwitch = this.ReaderStatus.HasMicroSwitch;
			deviceInfo.HasElectronicCylinder = this.ReaderStatus.HasElectronicCylinder;
			this._dataStorageFactory.AddDeviceInfo(password, this.SelectedDomain.ObjectKey, deviceInfo);
		}

		/// <summary>
		/// Caches the controller's current device and updates the connection indicator. It then
		/// either runs a full connect with identification, synchronously inside this handler, or
		/// disconnects the driver when the device is gone.
		/// </summary>
		private void USBHidDeviceControllerConnectedDeviceChanged(object sender, EventArgs e)
		{
			this._connectedUsbHidDevice = this._usbHidDeviceController.ConnectedUsbHidDevice;
			this._navigation.SetUsbConnection(this._connectedUsbHidDevice != null ? UsbConnectionState.Connected : UsbConnectionState.NotConnected);
			if (this._connectedUsbHidDevice != null)
			{
				this._logger.Info("ConnectedDeviceChanged: Connected");
				this.ConnectToDevice(true);
				return;
			}
			this._logger.Info("ConnectedDeviceChanged: Disconnected");
			this._driver.Disconnect();
		}
	}
}
