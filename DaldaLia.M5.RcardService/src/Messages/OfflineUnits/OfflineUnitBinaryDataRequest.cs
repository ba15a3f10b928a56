/*
 * Asks for the binary data of one offline unit within a domain, with a flag to include deployment
 * data as well.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    [DataContract]
    public class OfflineUnitBinaryDataRequest : RequestBase
    {
        public OfflineUnitBinaryDataRequest()
            : base()
        { }

        [DataMember(IsRequired = true)] public bool IncludeDeploymentData;

        [DataMember(IsRequired = true)] public int OfflineUnitId;
        
        /// <summary>
        /// An auto-property among public fields; both forms are marked as required data members.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DomainId { get; set; }
    }
}
