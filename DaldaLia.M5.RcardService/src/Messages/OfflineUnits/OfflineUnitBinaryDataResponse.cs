/*
 * Reply that returns an offline unit's binary blocks for identification, deployment, update,
 * log-data request and factory-reset request, along with a sync stamp, a config-valid flag, an
 * error code and a not-authorized flag.
 */
using System.Runtime.Serialization;

using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages.OfflineUnits
{
    public class OfflineUnitBinaryDataResponse : ResponseBase
    {
        /// <summary>
        /// The correlation id goes to ResponseBase; the parameterless overload leaves it to the
        /// base default.
        /// </summary>
        public OfflineUnitBinaryDataResponse(string correlationId)
            : base(correlationId)
        {
        }

        public OfflineUnitBinaryDataResponse()
            : base()
        { }

        /// <summary>
        /// Each byte block is marked required, so a sender includes it even when it has no content.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] IdentificationData;

        [DataMember(IsRequired = true)]
        public byte[] DeploymentData;

        [DataMember(IsRequired = true)]
        public byte[] UpdateData;

        [DataMember(IsRequired = true)]
        public byte[] LogDataRequest;

        [DataMember(IsRequired = true)]
        public byte[] FactoryResetRequest;
                
        [DataMember(IsRequired = true)]
        public string SyncStamp;

        [DataMember(IsRequired = true)]
        public bool IsDeviceConfigValid;

        [DataMember(IsRequired = true)]
        public int ErrorCode;

        [DataMember(IsRequired = true)]
        public bool ErrorNotAuthorized;
    }
}
