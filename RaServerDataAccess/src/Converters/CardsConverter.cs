/*
 * Translates card records between the data-access CardsBase shape and the business Cards shape, in
 * both directions, for single objects or for lists. Each direction builds a new object and assigns
 * every property from the source under the same name, with no conversion of values. A CardsBase
 * turned into Cards and back therefore carries the same property values. The list overloads apply
 * the single-object methods to each element in order.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    /// <summary>
    /// Both directions list the same set of properties. A property added to the card types must be
    /// assigned in both ToBusiness and ToBase; otherwise it stays at its default in the new object
    /// and is lost on a round trip.
    /// </summary>
    public static class CardsConverter
    {
        /// <summary>
        /// Builds the business object from a data-access row by assigning each property name for
        /// name. cardsBase must not be null, because its properties are read straight away.
        /// </summary>
        public static BusinessObjects.Cards ToBusiness(CardsBase cardsBase)
        {
            // The key PkCardCounter is assigned like any other property, so the result carries the
            // same key as its source.
            return new BusinessObjects.Cards
                {
                    PkCardCounter = cardsBase.PkCardCounter,
                    AlarmOff = cardsBase.AlarmOff,
                    AlarmOn = cardsBase.AlarmOn,
                    AllocStatus = cardsBase.AllocStatus,
                    Blocked = cardsBase.Blocked,
                    BlockRegInfo = cardsBase.BlockRegInfo,
                    CardIdentity = cardsBase.CardIdentity,
                    CardIdentityRaw = cardsBase.CardIdentityRaw,
                    CardOnly = cardsBase.CardOnly,
                    DatePeriods = cardsBase.DatePeriods,
                    Disability = cardsBase.Disability,
                    EndDate = cardsBase.EndDate,
                    FieldEx1 = cardsBase.FieldEx1,
                    FieldEx2 = cardsBase.FieldEx2,
                    FkAccessGroups = cardsBase.FkAccessGroups,
                    FkAccessGroupsVisitor = cardsBase.FkAccessGroupsVisitor,
                    FkBookCardGroup = cardsBase.FkBookCardGroup,
                    FkUserNumber = cardsBase.FkUserNumber,
                    FkVisitor = cardsBase.FkVisitor,
                    Name = cardsBase.Name,
                    ParentCard = cardsBase.ParentCard,
                    PassAccessGroup = cardsBase.PassAccessGroup,
                    PassCount = cardsBase.PassCount,
                    PassCountUpdate = cardsBase.PassCountUpdate,
                    PathLayoutFile = cardsBase.PathLayoutFile,
                    PathPhotoFile = cardsBase.PathPhotoFile,
                    PhoneDomain = cardsBase.PhoneDomain,
                    PhoneShort = cardsBase.PhoneShort,
                    PhoneTele = cardsBase.PhoneTele,
                    PhoneTeleAll = cardsBase.PhoneTeleAll,
                    PhoneUseExternal = cardsBase.PhoneUseExternal,
                    PinCode = cardsBase.PinCode,
                    PinCodeOnly = cardsBase.PinCodeOnly,
                    PinCodeType = cardsBase.PinCodeType,
                    RCleanAccessgroups = cardsBase.RCleanAccessgroups,
                    RCleanID = cardsBase.RCleanID,
                    RCleanORG = cardsBase.RCleanORG,
                    RaPkExternal = cardsBase.RaPkExternal,
                    RaSecurityField = cardsBase.RaSecurityField,
                    RaStamp = cardsBase.RaStamp,
                    StartDate = cardsBase.StartDate,
                    TimeBookings = cardsBase.TimeBookings,
                    TimeCode = cardsBase.TimeCode,
                    TimeCodeType = cardsBase.TimeCodeType,
                    TimeLimit = cardsBase.TimeLimit,
                    TimeLimitUpdate = cardsBase.TimeLimitUpdate,
                    TwoCardAccess1 = cardsBase.TwoCardAccess1,
                    TwoCardAccess2 = cardsBase.TwoCardAccess2,
                    Type = cardsBase.Type,
                    UserText = cardsBase.UserText,
                    Vacation = cardsBase.Vacation,
                };
        }

        /// <summary>
        /// Converts a whole list, keeping element order and count. An empty list gives an empty
        /// list, a null list makes Select throw ArgumentNullException, and a null element fails
        /// inside ToBusiness.
        /// </summary>
        public static List<BusinessObjects.Cards> ToBusiness(List<CardsBase> cardsBase)
        {
            return cardsBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// Mirror of ToBusiness: builds a CardsBase for the data-access layer with the same
        /// property names and the same order of assignments.
        /// </summary>
        public static CardsBase ToBase(Cards cards)
        {
            // Type, AllocStatus and the other values are assigned without casts, so both shapes
            // must declare matching property types for this to compile.
            return new CardsBase
                {
                    PkCardCounter = cards.PkCardCounter,
                    AlarmOff = cards.AlarmOff,
                    AlarmOn = cards.AlarmOn,
                    AllocStatus = cards.AllocStatus,
                    Blocked = cards.Blocked,
                    BlockRegInfo = cards.BlockRegInfo,
                    CardIdentity = cards.CardIdentity,
                    CardIdentityRaw = cards.CardIdentityRaw,
                    CardOnly = cards.CardOnly,
                    DatePeriods = cards.DatePeriods,
                    Disability = cards.Disability,
                    EndDate = cards.EndDate,
                    FieldEx1 = cards.FieldEx1,
                    FieldEx2 = cards.FieldEx2,
                    FkAccessGroups = cards.FkAccessGroups,
                    FkAccessGroupsVisitor = cards.FkAccessGroupsVisitor,
                    FkBookCardGroup = cards.FkBookCardGroup,
                    FkUserNumber = cards.FkUserNumber,
                    FkVisitor = cards.FkVisitor,
                    Name = cards.Name,
                    ParentCard = cards.ParentCard,
                    PassAccessGroup = cards.PassAccessGroup,
                    PassCount = cards.PassCount,
                    PassCountUpdate = cards.PassCountUpdate,
                    PathLayoutFile = cards.PathLayoutFile,
                    PathPhotoFile = cards.PathPhotoFile,
                    PhoneDomain = cards.PhoneDomain,
                    PhoneShort = cards.PhoneShort,
                    PhoneTele = cards.PhoneTele,
                    PhoneTeleAll = cards.PhoneTeleAll,
                    PhoneUseExternal = cards.PhoneUseExternal,
                    PinCode = cards.PinCode,
                    PinCodeOnly = cards.PinCodeOnly,
                    PinCodeType = cards.PinCodeType,
                    RCleanAccessgroups = cards.RCleanAccessgroups,
                    RCleanID = cards.RCleanID,
                    RCleanORG = cards.RCleanORG,
                    RaPkExternal = cards.RaPkExternal,
                    RaSecurityField = cards.RaSecurityField,
                    RaStamp = cards.RaStamp,
                    StartDate = cards.StartDate,
                    TimeBookings = cards.TimeBookings,
                    TimeCode = cards.TimeCode,
                    TimeCodeType = cards.TimeCodeType,
                    TimeLimit = cards.TimeLimit,
                    TimeLimitUpdate = cards.TimeLimitUpdate,
                    TwoCardAccess1 = cards.TwoCardAccess1,
                    TwoCardAccess2 = cards.TwoCardAccess2,
                    Type = cards.Type,
                    UserText = cards.UserText,
                    Vacation = cards.Vacation,
                };
        }

        /// <summary>
        /// Converts each element with ToBase into a new list in the same order; the input list
        /// itself is not changed.
        /// </summary>
        public static List<CardsBase> ToBase(List<Cards> cards)
        {
            // A null element throws when ToBase reads it, and the exception ends the whole
            // conversion, so no partial list is returned.
            return cards.Select(ToBase).ToList();
        }
    }
}
