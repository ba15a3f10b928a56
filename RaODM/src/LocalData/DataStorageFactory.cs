/*
 * Keeps the UI-bound list of stored domains in step with a file repository that takes a password
 * for its reads and writes. Create, remove and load move themselves onto the UI dispatcher,
 * because the ObservableCollection is bound to views. Each of them writes through FileRepository
 * first, then updates the collection, the selection and IsFileStorageEmpty. Whenever the selected
 * domain changes to a non-null value, its key is stored in the repository, and CreateFromLocalData
 * restores that selection after loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.ODM.LocalData
{
    public class DataStorageFactory : NotificationObject
    {
        private readonly FileRepository _fileRepository;
        private StoredDomainModel _selectedStoredDomain;
        private ObservableCollection<StoredDomainModel> _storedDomains;
        /// <summary>
        /// A cached copy of FileRepository.IsAllEmpty, taken in the constructor and refreshed after
        /// each create, remove and load.
        /// </summary>
        private bool _isFileStorageEmpty;

        public bool IsFileStorageEmpty
        {
            get { return _isFileStorageEmpty; }
            set
            {
                // Raises PropertyChanged only when the value really changes.
                if (value.Equals(_isFileStorageEmpty))
                {
                    return;
                }
                _isFileStorageEmpty = value;
                RaisePropertyChanged(() => IsFileStorageEmpty);
            }
        }

        /// <summary>
        /// The domain's folder is checked with the password first. A failed check throws, and
        /// nothing is inserted.
        /// </summary>
        internal void AddDeviceInfo(SecureString password, string objectKey, DeviceDataInfo deviceInfo)
        {
            _fileRepository.InsertDeviceInfo(password,objectKey,deviceInfo);
        }

        internal void AddDeviceData(SecureString password,StoredDomainModel storedDomain,DeviceDataInfo deviceDataInfo,OdmFileType odmFileType, byte[] data)
        {
            // The device's data goes under the domain's folder, keyed by the device address
            // written in invariant digits; for example, address 42 gives the key "42".
            var domainPath = _fileRepository.DomainPath(storedDomain);

            _fileRepository.InsertData(password,odmFileType,domainPath, deviceDataInfo.DeviceAddress.ToString(CultureInfo.InvariantCulture),data);
        }

        public DataStorageFactory(FileRepository fileRepository)
        {
            _fileRepository = fileRepository;
            _storedDomains =new ObservableCollection<StoredDomainModel>();
            _isFileStorageEmpty = _fileRepository.IsAllEmpty();
        }

        public ObservableCollection<StoredDomainModel> StoredDomains
        {
            get { return _storedDomains; }
            set
            {
                if (Equals(value, _storedDomains))
                {
                    return;
                }
                _storedDomains = value;
            }
        }

        public void RemoveStoredDomain(StoredDomainModel storedDomainModel)
        {
            // The bound collection may only be changed on the UI thread, so a call from another
            // thread re-enters here through Dispatcher.Invoke.
            if(!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RemoveStoredDomain(storedDomainModel);
                });
                return;
            }
            // The repository is updated before the list; if RemoveDomain throws, the list keeps
            // its entry.
            _fileRepository.RemoveDomain(storedDomainModel);

            // Matching is by ObjectKey, not by reference, so a different instance that describes
            // the same domain still removes the listed entry.
            var model = StoredDomains.FirstOrDefault(model1 => model1.ObjectKey == storedDomainModel.ObjectKey);

            if (model != null)
            {
                _storedDomains.Remove(model);
            }

            IsFileStorageEmpty = _fileRepository.IsAllEmpty();
        }

        public StoredDomainModel SelectedStoredDomain
        {
            get { return _selectedStoredDomain; }
            set
            {
                if (Equals(value, _selectedStoredDomain))
                {
                    return;
                }
                _selectedStoredDomain = value;

                // Clearing the selection to null is not written to the repository, so the key
                // stored last stays in place.
                if (value != null)
                {
                    _fileRepository.SetSelectedDomain(value.ObjectKey);
                }            

                RaisePropertyChanged(() => SelectedStoredDomain);
            }
        }

        public bool CheckPassword(SecureString password)
        {
            return _fileRepository.VerifyDataIntegrity(password);
        }

        public void CreateDomain(StoredDomainModel odmDomainModel, SecureString password)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CreateDomain(odmDomainModel,password);
                });
                return;
            }
            // The key is generated before the lookup, so the duplicate check compares the new key.
            // If a domain with that key exists, it is removed from disk and from the list, and
            // create then acts as a replace.
            odmDomainModel.GenerateKey();
         
            var existingStoredDomain = StoredDomains.FirstOrDefault(model => model.ObjectKey == odmDomainModel.ObjectKey);

            if (existingStoredDomain != null)
            {
                _fileRepository.RemoveDomain(existingStoredDomain);
                StoredDomains.Remove(existingStoredDomain);
            }

            _fileRepository.SaveDomainAndDeviceData(odmDomainModel, password);

            StoredDomains.Add(odmDomainModel);

            // Going through the property setter also stores the new domain's key as the selected
            // one in the repository.
            SelectedStoredDomain = odmDomainModel;

            IsFileStorageEmpty = _fileRepository.IsAllEmpty();
        }

        public void CreateFromLocalData(SecureString password)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CreateFromLocalData(password);
                });
                return;
            }
           
            // The domains are loaded before the list is cleared, so if LoadDomains throws, the
            // current list is left as it was.
            var domains = _fileRepository.LoadDomains(password);
            
            StoredDomains.Clear();

            foreach (var odmDomainModel in domains)
            {
                StoredDomains.Add(odmDomainModel);    
            }
            
            // Restores the stored selection; if no loaded domain carries that key, the selection
            // becomes null.
            SelectedStoredDomain = _storedDomains.FirstOrDefault(model => model.ObjectKey == _fileRepository.GetSelectedDomain());

            IsFileStorageEmpty = _fileRepository.IsAllEmpty();
        }

        public void CreateFromM5()
        {
        }
    }
}
