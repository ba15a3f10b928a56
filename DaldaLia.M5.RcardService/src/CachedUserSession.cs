using System;
using System.Collections.Generic;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Holds details about cached logon sessions
    /// Cached entries are either login tokens or validated keys/token pairs
    /// </summary>
    public class CachedUserSession
    {
        #region Variables and Instances

        /// <summary>
        ///     Holds the last time the entry was used
        /// </summary>
        public DateTime LastUsed { get; set; }

        /// <summary>
        ///     Holds the time the entry was created
        /// </summary>
        public DateTime Created { get; set; }
        /// <summary>
        ///     Holds the operator token
        /// </summary>
        public string OperatorToken { get; set; }
        /// <summary>
        ///     Holds the operators' username
        /// </summary>
        public string WebUser { get; set; }
        /// <summary>
        ///     Holds the password
        /// </summary>
        public string WebPass { get; set; }
        /// <summary>
        ///     Holds the system name
        /// </summary>
        public string SystemName { get; set; }
        /// <summary>
        ///     Holds the operators' PkUser
        /// </summary>
        public int PkUser { get; set; }
        /// <summary>
        ///     Holds the autologout-timeout
        /// </summary>
        public int AutoLogout { get; set; }
        /// <summary>
        ///     Holds the unique admingui client-id
        /// </summary>
        public string ClientSecret { get; set; }
        /// <summary>
        ///     Holds the Clientinfo string for logging
        /// </summary>
        public string ClientInfo { get; set; }
        /// <summary>
        ///     Holds the language of the session
        /// </summary>
        public int Language { get; set; }
        /// <summary>
        /// Holds the clients sessioncache
        /// </summary>
        public Dictionary<string, string> SessionCache { get; set; }
        #endregion Variables and Instances
    }
}
