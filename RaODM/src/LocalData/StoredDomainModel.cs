/*
 * Holds one domain's registry data and its devices. DomainName and CreatedDateTime raise Prism
 * change notifications only when the value actually changes. FileRepository sets FolderName when
 * saving and fills DeviceDataInfos when loading.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.ODM.LocalData
{
    public class StoredDomainModel : NotificationObject
    {
        private string _domainName;
        private DateTime _createdDateTime;

        public StoredDomainModel()
        {
            // Starts empty so LoadDomain can add devices without a null check.
            DeviceDataInfos = new List<DeviceDataInfo>();
        }

        public List<DeviceDataInfo> DeviceDataInfos { get; set; }

        public int DomainId { get; set; }
        public string ObjectKey { get; internal set; }

        public string DomainName 
        {
            get { return _domainName; }
            set
            {
                if (_domainName == value)
                {
                    return;
                }
                _domainName = value;
                this.RaisePropertyChanged(() => DomainName);
            }
        }

        public DateTime CreatedDateTime
        {
            get { return _createdDateTime; }
            set
            {
                if (_createdDateTime == value)
                {
                    return;
                }
                _createdDateTime = value;
                this.RaisePropertyChanged(() => CreatedDateTime);
            }
        }

        public string FolderName { get; set; }
        public string ServerName { get; set; }
        public string RcardSystemName { get; set; }

        /// <summary>
        /// Builds the object key from the server name, the system name and the domain id.
        /// </summary>
        public void GenerateKey()
        {
            // ServerName "srv", RcardSystemName "sys" and DomainId 7 give "srv_sys_7"; a null name
            // becomes an empty part.
            ObjectKey = ServerName + "_" + RcardSystemName + "_" + DomainId.ToString();    
        }
    }
}
