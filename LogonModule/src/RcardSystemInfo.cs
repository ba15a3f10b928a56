/*
 * Describes one remembered logon target: its service address, the RcardSystemModel, the identity
 * used when connecting and the last known service version.
 */
using System;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    public class RcardSystemInfo
    {
        public RcardSystemInfo(string serviceAddress, string serviceVersion, RcardSystemModel rcardSystem, string identity)
        {
            ServiceAddress = serviceAddress;
            ServiceVersion = serviceVersion;
            RcardSystem = rcardSystem;
            Identity = identity;
        }

        public string ServiceAddress { get; private set; }

        public string ServerName
        {
            get
            {
                // Parsed again on every read. An address that is not an absolute URI throws
                // UriFormatException, and SystemName throws if RcardSystem is null.
                var uri = new Uri(ServiceAddress);
                return uri.Host;
            }
        }

        public string ServiceVersion
        {
            get; set;
        }

        public RcardSystemModel RcardSystem
        {
            get;
            private set;
        }

        public string SystemName
        {
            get { return RcardSystem.SystemName; }
        }


        public bool IsSelected { get; set; }
        public string Identity { get; set; }
    }
}
