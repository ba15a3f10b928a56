/*
 * Holds one person found in an attendance area, either an employee or a visitor, with their card,
 * last entry event and last reader unit. It also turns a requested report column into display
 * text. Each constructor fills only one of UserDetails or Visitor, and GetValueFromField uses null
 * checks on them to tell which kind of person it holds. Employee-only columns give an empty string
 * for visitors. The department and group columns fall back to the visitor's company and category.
 */
using System.Globalization;

namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class AttendeeModel
    {
        public AttendanceAreaModel Area { get; private set; }
        public EventModel LastEntryEvent { get; private set; }
        public UserModel UserDetails { get; private set; }
        public UnitModel LastUnit { get; private set; }
        public CardModel Card { get; private set; }
        public VisitorModel Visitor { get; private set; }

        /// <summary>
        /// Employee constructor: Visitor stays null.
        /// </summary>
        public AttendeeModel(AttendanceAreaModel area, UserModel user, EventModel lastEntryEvent, UnitModel lastUnit, CardModel card)
        {
            Area = area;
            UserDetails = user;
            LastEntryEvent = lastEntryEvent;
            LastUnit = lastUnit;
            Card = card;
        }

        /// <summary>
        /// Visitor constructor: UserDetails stays null.
        /// </summary>
        public AttendeeModel(AttendanceAreaModel area, VisitorModel visitor, EventModel lastEntryEvent, UnitModel lastUnit,
            CardModel card)
        {
            Area = area;
            Visitor = visitor;
            LastEntryEvent = lastEntryEvent;
            LastUnit = lastUnit;
            Card = card;
        }

        /// <summary>
        /// Maps a field key to the text of one report cell. A missing card, event, unit,
        /// department, group, company or category gives an empty string, not null. A key without
        /// its own case gives a fixed unknown-field marker. The person is chosen by null checks, so
        /// exactly one of UserDetails and Visitor must be set.
        /// </summary>
        internal string GetValueFromField(FieldKey key)
        {
            switch (key)
            {
                case FieldKey.AttendanceAreaName:
                    return Area.Name;
                case FieldKey.LastName:
                    // Checks Visitor first, while FirstName checks UserDetails first; with exactly
                    // one of the two set, both orders pick the same person.
                    if (Visitor != null)
                    {
                        return Visitor.LastName;
                    }
                    return UserDetails.LastName;
                case FieldKey.FirstName:
                    if (UserDetails != null)
                    {
                        return UserDetails.FirstName;
                    }
                    return Visitor.FirstName;
                case FieldKey.EmploymentNumber:
                    if (UserDetails != null)
                    {
                        // Integers are formatted with the invariant culture; a visitor gets an
                        // empty string.
                        return UserDetails.EmploymentNumber.ToString(CultureInfo.InvariantCulture);
                    }
                    return "";
                case FieldKey.EmploymentText:
                    if (UserDetails != null)
                    {
                        return UserDetails.EmploymentText;
                    }
                    return "";
                case FieldKey.DepartmentName:
                    if (UserDetails != null)
                    {
                        if (UserDetails.Department != null)
                        {
                            return UserDetails.Department.Name;
                        }
                        return "";
                    }
                    // For a visitor, the department column shows the company name.
                    if (Visitor.Company != null)
                    {
                        return Visitor.Company.Name;
                    }
                    return "";
                case FieldKey.UserGroupName:
                    if (UserDetails != null)
                    {
                        if (UserDetails.Group != null)
                        {
                            return UserDetails.Group.Name;
                        }
                        return "";
                    }
                    // For a visitor, the group column shows the visitor category name.
                    if (Visitor.VisitorCategory != null)
                    {
                        return Visitor.VisitorCategory.Name;
                    }
                    return "";
                case FieldKey.PhoneConnectionNumber:
                    if (UserDetails != null)
                    {
                        return UserDetails.PhoneInternalNumber.ToString(CultureInfo.InvariantCulture);
                    }
                    return "";
                case FieldKey.PhoneConnectionText:
                    if (UserDetails != null)
                    {
                        return UserDetails.PhoneInternalText;
                    }
                    return "";
                case FieldKey.Address:
                    if (UserDetails != null)
                    {
                        return UserDetails.MailingAddress;
                    }
                    return "";
                case FieldKey.PostalCode:
                    if (UserDetails != null)
                    {
                        return UserDetails.PostalCode;
                    }
                    return "";
                case FieldKey.City:
                    if (UserDetails != null)
                    {
                        return UserDetails.City;
                    }
                    return "";
                // Phone2, Phone3 and Phone1 read PhoneHome, PhoneMobile and Fax, matching how the
                // server user row was mapped.
                case FieldKey.Phone2:
                    if (UserDetails != null)
                    {
                        return UserDetails.PhoneHome;
                    }
                    return "";
                case FieldKey.Phone3:
                    if (UserDetails != null)
                    {
                        return UserDetails.PhoneMobile;
                    }
                    return "";
                case FieldKey.Phone1:
                    if (UserDetails != null)
                    {
                        return UserDetails.Fax;
                    }
                    return "";
                case FieldKey.Email:
                    if (UserDetails != null)
                    {
                        return UserDetails.EmailAddress;
                    }
                    return "";
                case FieldKey.CardName:
                    if (Card != null)
                    {
                        return Card.Name;
                    }
                    return "";
                case FieldKey.CardIdentity:
                    if (Card != null)
                    {
                        return Card.Identity;
                    }
                    return "";
                case FieldKey.LastEntryTimeStamp:
                    if (LastEntryEvent == null)
                    {
                        return "";
                    }
                    // Date and time use the current culture's short patterns, so the text depends
                    // on the machine locale; the two parts are joined by a single space.
                    var date = LastEntryEvent.TimeStamp.ToShortDateString();
                    var time = LastEntryEvent.TimeStamp.ToShortTimeString();
                    return $"{date} {time}";
                case FieldKey.LastEntryAtReader:
                    if (LastUnit == null)
                    {
                        return "";
                    }
                    return LastUnit.Name;
                default:
                    return "[Unknown field]";
            }
        }
    }
}
