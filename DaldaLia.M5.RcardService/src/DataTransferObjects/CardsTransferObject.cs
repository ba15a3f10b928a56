/*
 * Flat contract for one card record: holder and card ids, PIN data, validity dates, access and
 * alarm group strings, pass and time limits, phone and layout data, visitor links and the raw card
 * identity bytes. Most numeric fields are int?, so a value that is absent can be sent as null. The
 * dates and group lists travel as strings whose format this class does not check.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    public class CardsTransferObject : TransferObject
    {
        /// <summary>
        /// Unlike most numeric members, this key is a plain int, so it always has a value and is
        /// zero when unset.
        /// </summary>
        [DataMember(IsRequired = true)] public int PkCardCounter { get; set; }
        /// <summary>
        /// Nullable, so the card can be sent with no user number at all.
        /// </summary>
        [DataMember(IsRequired = true)] public int? FkUserNumber { get; set; }
        [DataMember(IsRequired = true)] public string Name { get; set; }
        [DataMember(IsRequired = true)] public int? Type { get; set; }
        [DataMember(IsRequired = true)] public int? ParentCard { get; set; }
        /// <summary>
        /// Holds the identity as text, while CardIdentityRaw below carries bytes, and nothing here
        /// keeps the two consistent.
        /// </summary>
        [DataMember(IsRequired = true)] public string CardIdentity { get; set; }
        [DataMember(IsRequired = true)] public int? Blocked { get; set; }
        [DataMember(IsRequired = true)] public string PinCode { get; set; }
        [DataMember(IsRequired = true)] public int? PinCodeType { get; set; }
        /// <summary>
        /// Dates are strings, so parsing and format checks fall to whoever reads them.
        /// </summary>
        [DataMember(IsRequired = true)] public string StartDate { get; set; }
        [DataMember(IsRequired = true)] public string EndDate { get; set; }
        /// <summary>
        /// Access groups are packed into one string rather than a list, and the separator is not
        /// defined here.
        /// </summary>
        [DataMember(IsRequired = true)] public string FkAccessGroups { get; set; }
        [DataMember(IsRequired = true)] public string AlarmOff { get; set; }
        [DataMember(IsRequired = true)] public string AlarmOn { get; set; }
        [DataMember(IsRequired = true)] public int? CardOnly { get; set; }
        [DataMember(IsRequired = true)] public int? PinCodeOnly { get; set; }
        [DataMember(IsRequired = true)] public int? TwoCardAccess1 { get; set; }
        [DataMember(IsRequired = true)] public int? TwoCardAccess2 { get; set; }
        [DataMember(IsRequired = true)] public int? Vacation { get; set; }
        [DataMember(IsRequired = true)] public int? PassCount { get; set; }
        [DataMember(IsRequired = true)] public int? PassAccessGroup { get; set; }
        [DataMember(IsRequired = true)] public int? TimeCode { get; set; }
        [DataMember(IsRequired = true)] public int? TimeCodeType { get; set; }
        [DataMember(IsRequired = true)] public int? TimeLimit { get; set; }
        [DataMember(IsRequired = true)] public string UserText { get; set; }
        [DataMember(IsRequired = true)] public int? PassCountUpdate { get; set; }
        [DataMember(IsRequired = true)] public int? TimeLimitUpdate { get; set; }
        [DataMember(IsRequired = true)] public string TimeBookings { get; set; }
        [DataMember(IsRequired = true)] public string DatePeriods { get; set; }
        [DataMember(IsRequired = true)] public string RaStamp { get; set; }
        [DataMember(IsRequired = true)] public string RaSecurityField { get; set; }
        [DataMember(IsRequired = true)] public int? AllocStatus { get; set; }
        [DataMember(IsRequired = true)] public string RCleanID { get; set; }
        [DataMember(IsRequired = true)] public string RCleanORG { get; set; }
        [DataMember(IsRequired = true)] public string RCleanAccessgroups { get; set; }
        /// <summary>
        /// A plain int like the key, so it cannot be null even when the other nullable references
        /// on the card are.
        /// </summary>
        [DataMember(IsRequired = true)] public int FkBookCardGroup { get; set; }
        [DataMember(IsRequired = true)] public string RaPkExternal { get; set; }
        [DataMember(IsRequired = true)] public string PathPhotoFile { get; set; }
        [DataMember(IsRequired = true)] public string PathLayoutFile { get; set; }
        [DataMember(IsRequired = true)] public string PhoneShort { get; set; }
        [DataMember(IsRequired = true)] public int? PhoneDomain { get; set; }
        [DataMember(IsRequired = true)] public string PhoneTele { get; set; }
        [DataMember(IsRequired = true)] public string PhoneTeleAll { get; set; }
        [DataMember(IsRequired = true)] public int? PhoneUseExternal { get; set; }
        [DataMember(IsRequired = true)] public int? Disability { get; set; }
        [DataMember(IsRequired = true)] public int? BlockRegInfo { get; set; }
        [DataMember(IsRequired = true)] public string FieldEx1 { get; set; }
        [DataMember(IsRequired = true)] public string FieldEx2 { get; set; }
        /// <summary>
        /// Both visitor fields can be empty: FkVisitor as null and the group string below as null.
        /// </summary>
        [DataMember(IsRequired = true)] public int? FkVisitor { get; set; }
        [DataMember(IsRequired = true)] public string FkAccessGroupsVisitor { get; set; }
        /// <summary>
        /// Raw identity bytes, carried alongside the text form in CardIdentity; may be null.
        /// </summary>
        [DataMember(IsRequired = true)] public byte[] CardIdentityRaw { get; set; }
    }
}
