using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    /// <summary>
    /// A user group, keyed by PkGroupNumber.
    /// </summary>
    public class UserGroupTransferObject : TransferObject
    {
        /// <summary>
        /// The User group number
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PkGroupNumber { get; set; }

        #region normal fields

        [DataMember(IsRequired = true)]
        public string GroupName { get; set; }

        #endregion

        #region RA fields

        /// <summary>
        /// RaStamp and RaSecurityField appear in the same form on UsersTransferObject.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string RaStamp { get; set; }

        [DataMember(IsRequired = true)]
        public string RaSecurityField { get; set; }
        #endregion

        #region extra

        /// <summary>
        /// Byte array containing the security-groups
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// Extra field for future use to store e.g. a Json.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string GroupData { get; set; }
        #endregion
    }
}
