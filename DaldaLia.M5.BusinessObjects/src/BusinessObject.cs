using System.Collections.Generic;
using System.Linq;

namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Base of the objects that the data access hands out: the server's record stamp of the object and its
    /// validation, which the data access runs before it writes the object.
    /// </summary>
    public abstract class BusinessObject
    {
        /// <summary>
        /// The record's RaStamp: "/modified/user/created/user"; an update with an older stamp is refused.
        /// </summary>
        public string ChangedTimeStamp { get; set; }

        public bool Validate()
        {
            return !GetValidationErrors().Any();
        }

        /// <summary>
        /// The reasons why the object can't be stored; none by default.
        /// </summary>
        public virtual IEnumerable<string> GetValidationErrors()
        {
            return Enumerable.Empty<string>();
        }
    }
}
