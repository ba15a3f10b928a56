using System;

using DaldaLia.M5.DataAccessContract;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Holds details about cached connections
    /// </summary>
    public class CachedConnection
    {
        /// <summary>
        ///     Holds the last time the entry was used
        /// </summary>
        public DateTime LastUsed { get; set; }

        /// <summary>
        ///     Holds the time the entry was created
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Holds a rcardsystem connection
        /// </summary>
        public IRcardSystemDao RcardSystemDao { get; set; }

        /// <summary>
        /// Holds a eventbufferdao connection
        /// </summary>
        public IEventBufferDao EventBufferDao { get; set; }

        /// <summary>
        /// Holds the applicationid that opened the connection
        /// </summary>
        public M5Application ApplicationId { get; set; }

        /// <summary>
        /// Holds the clientsecret that opened the connection
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// Holds the language that was used to open the connection
        /// </summary>
        public int Language { get; set; }
    }
}
