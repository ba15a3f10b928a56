/*
 * Holds a card's name, identity and owner keys, and strips a leading A marker from the identity
 * when it reads it.
 */
using System;

namespace DaldaLia.M5.AttendanceListsPrinter.Model
{
    internal class CardModel
    {
        public string Name { get; set; }
        /// <summary>
        /// The raw value is stored unchanged, and the marker is stripped on every read. "A1234" and
        /// "a1234" both read as "1234", and "A" alone reads as an empty string. Any other value,
        /// including null, comes back as stored.
        /// </summary>
        public string Identity
        {
            get
            {
                if (IsAsciiIdentity(_identity))
                {
                    return GetIdentityWithoutAsciiTag(_identity);
                }
                return _identity;
            }
            set { _identity = value; }
        }

        /// <summary>
        /// Nullable owner keys copied from the card row; a null or zero UserId marks a visitor card
        /// in IsVisitor.
        /// </summary>
        public int? VisitorId { get; set; }
        public int? UserId { get; set; }
        private string _identity;

        private static bool IsAsciiIdentity(string identity)
        {
            return identity != null && identity.StartsWith("A", StringComparison.InvariantCultureIgnoreCase);
        }

        private string GetIdentityWithoutAsciiTag(string identity)
        {
            return identity.Substring(1);
        }
    }
}
