/*
 * Builds the device list a deploy screen binds to, drawn from the view model's selected domain and
 * recomputed on every read of FilteredDeviceToDeploy. ShowAllDevices and the selection-changed
 * handler only raise a change notice for that property, so bound controls read the getter again.
 * Each read may also move the view model's selected device and rewrites the address and position
 * labels on the listed items.
 */
using MahApps.Metro.Controls;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace DaldaLia.M5.ODM.Views
{
    public partial class DeployDeviceView : MetroContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Same object as the DataContext; the getter reads its domain, reader status and language
        /// service.
        /// </summary>
        private readonly DeviceViewModel _viewModel;
        private bool _showAllDevices;

        public DeployDeviceView(DeviceViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
            _showAllDevices = false;
            InitializeComponent();
        }

        /// <summary>
        /// The setter notifies FilteredDeviceToDeploy rather than ShowAllDevices, so only list
        /// bindings refresh.
        /// </summary>
        public bool ShowAllDevices
        {
            get { return _showAllDevices; }
            set
            {
                if (_showAllDevices != value)
                {
                    _showAllDevices = value;
                    OnPropertyChanged(nameof(FilteredDeviceToDeploy));
                }
            }
        }

        public List<DeviceDataInfo> FilteredDeviceToDeploy
        {
            get
            {
                List<DeviceDataInfo> list = new List<DeviceDataInfo>();
                if (_viewModel.SelectedDomain == null)
                {
                    return list;
                }
                if (ShowAllDevices)
                {
                    // Hands back the domain's own list, not a copy, so the relabelling below edits
                    // those items in place.
                    list = _viewModel.SelectedDomain.DeviceDataInfos;
                }
                else
                {
                    // The device type is picked only by whether ReaderStatusExt1 is null.
                    string offlineType = _viewModel.ReaderStatusExt1 == null ?
                        "Mif800" : "Mif810";
                    list = _viewModel.SelectedDomain.DeviceDataInfos.FindAll(info => !info.IsDeployed && info.Type == offlineType);
                    // Fallback: if all three devices of the matching type are deployed, the first
                    // filter yields none and this returns all three.
                    if (list.Count == 0)
                    {
                        list = _viewModel.SelectedDomain.DeviceDataInfos.FindAll(info => info.Type == offlineType);
                    }
                }
                // Each read moves an existing selection to the first listed device; with no
                // selection, no item is selected. The items are always relabelled for the list.
                if (_viewModel.SelectedDeviceToDeploy != null && list.Count > 0)
                {
                    _viewModel.SelectedDeviceToDeploy = list[0];
                }
                foreach (var info in list)
                {
                    info.AddressHeaderAndValue = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderAddress) + ": " + info.DeviceAddress;
                    info.PositionHeaderAndValue = _viewModel.LanguageService.GetText(DownloadDataViewTexts.HeaderPosition) + ": " + info.Position;
                }
                return list;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A selection change only prompts bindings to re-read the filtered list.
        /// </summary>
        private void UpdateFilteredDeviceToDeploy(object sender, SelectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(FilteredDeviceToDeploy));
        }
    }
}
