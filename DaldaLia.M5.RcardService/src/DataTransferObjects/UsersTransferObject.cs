/*
 * Carries one user record in full: a numeric key, contact and employment details, a photo path and
 * photo bytes, custom text fields, and the Ra and MonWin groups of members that the region names
 * mark. Optional numbers are declared int?, so a missing value stays distinct from zero.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class UsersTransferObject : TransferObject
    {
        /// <summary>
        ///     Primary Key identifier of the User. This number is unique. 
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PkUserNumber { get; set; }

        #region normal fields
        [DataMember(IsRequired = true)]
        public string FirstName { get; set; }

        [DataMember(IsRequired = true)]
        public string LastName { get; set; }

        [DataMember(IsRequired = true)]
        public string Address { get; set; }

        [DataMember(IsRequired = true)]
        public string City { get; set; }

        [DataMember(IsRequired = true)]
        public string PostalCode { get; set; }

        [DataMember(IsRequired = true)]
        public string Phone1 { get; set; }

        [DataMember(IsRequired = true)]
        public string Phone2 { get; set; }

        [DataMember(IsRequired = true)]
        public string Phone3 { get; set; }

        /// <summary>
        /// The number is nullable and the matching text is a separate field, so either can be set
        /// without the other.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int? PhoneConnectionNumber { get; set; }

        [DataMember(IsRequired = true)]
        public string PhoneConnectionText { get; set; }

        [DataMember(IsRequired = true)]
        public string PathPhotoFile { get; set; }

        /// <summary>
        /// The photo can travel both as the file path above and as raw bytes here; the two members
        /// are independent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte[] Photo { get; set; }

        [DataMember(IsRequired = true)]
        public string Email { get; set; }

        [DataMember(IsRequired = true)]
        public int? EmploymentNumber { get; set; }

        [DataMember(IsRequired = true)]
        public string EmploymentText { get; set; }

        /// <summary>
        /// FkDepartment and FkUserGroup are nullable ints, so a user need not carry either value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int? FkDepartment { get; set; }

        [DataMember(IsRequired = true)]
        public int? FkUserGroup { get; set; }

        [DataMember(IsRequired = true)]
        public string Extra { get; set; }

        /// <summary>
        /// CardAmount is nullable, so an unset count differs from a count of zero.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int? CardAmount { get; set; }

        /// <summary>
        /// The five custom fields are plain strings with no shown format.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CustomField1 { get; set; }

        [DataMember(IsRequired = true)]
        public string CustomField2 { get; set; }

        [DataMember(IsRequired = true)]
        public string CustomField3 { get; set; }

        [DataMember(IsRequired = true)]
        public string CustomField4 { get; set; }

        [DataMember(IsRequired = true)]
        public string CustomField5 { get; set; }
        #endregion

        #region Specific RA fields
        /// <summary>
        /// Members in this region use the Ra prefix, as UserGroupTransferObject does for its
        /// RaStamp and RaSecurityField.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int? RaFkAdminNumber { get; set; }

        [DataMember(IsRequired = true)]
        public string RaStamp { get; set; }

        [DataMember(IsRequired = true)]
        public string RaSecurityField { get; set; }

        [DataMember(IsRequired = true)]
        public string RaPkExternal { get; set; }
        #endregion

        #region MonWin specific fields

        [DataMember(IsRequired = true)]
        public int Type { get; set; }

        [DataMember(IsRequired = true)]
        public string WebPassword { get; set; }

        [DataMember(IsRequired = true)]
        public int? FkDEBPriceList { get; set; }

        /// <summary>
        /// DebFreeSum is a non-nullable double, so it always carries a number, which is zero when
        /// never set.
        /// </summary>
        [DataMember(IsRequired = true)]
        public double DebFreeSum { get; set; }

        [DataMember(IsRequired = true)]
        public int? FkFloor { get; set; }

        [DataMember(IsRequired = true)]
        public int? FkFolder { get; set; }

        /// <summary>
        /// IsPOC and WebAccess are nullable ints rather than bools, so values other than 0 and 1
        /// pass through unchanged.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int? IsPOC { get; set; }

        [DataMember(IsRequired = true)]
        public int? WebAccess { get; set; }

        #endregion
    }
}
