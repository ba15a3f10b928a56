#region

using System.Runtime.Serialization;

#endregion

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// Returned after a logon with the user's identity and the stored credential material for
    /// client-side checks.
    /// </summary>
    [DataContract]
    public class LogonResponse : MessageBase.ResponseBase
    {
        [DataMember]
        public string UserName
        {
            get;
            set;
        }

        [DataMember]
        public string SystemName
        {
            get;
            set;
        }

        public LogonResponse()
        {
        }

        public LogonResponse(string correlationId) : base(correlationId)
        {
        }

        /// <summary>
        /// The primary key of the logged in user.
        /// </summary>
        [DataMember]
        public int PkUser
        {
            // Primary key of the logged-in user; compare CachedUserSession.PkUser.
            get;
            set;
        }

        /// <summary>
        /// The first 20 characters of the <see href="https://de.wikipedia.org/wiki/Salt_(Kryptologie)"> password salt </see>.
        /// </summary>
        [DataMember]
        public string SecStart
        {
            // Per its documentation, SecStart and SecPass together hold salt and hash, 20 + 65
            // characters. Both are serialized to the client.
            get;
            set;
        }

        /// <summary>
        /// <para> 65 characters. Contains: </para>
        /// <para> <see href="https://de.wikipedia.org/wiki/Passwordhash"> Password hash </see>, 44 characters </para>
        /// <para> Another 21 characters of password salt, 21 characters </para>
        /// </summary>
        [DataMember]
        public string SecPass
        {
            // Per its documentation, 44 hash characters plus 21 salt characters give the
            // 65-character total.
            get;
            set;
        }

        /// <summary>
        /// Describes possible <see href="https://de.wikipedia.org/wiki/Bitmaske"> bit masks </see> that may affect 'affect'. Interpretation is scenario-specific.
        /// </summary>
        [DataMember]
        public string WebPolicy
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the <see href="https://en.wikipedia.org/wiki/Unix_time"> UNIX timestamp </see> at which time the user's password validity expires. If the value is 0, then the user's password validity is indefinite and never expires.
        /// </summary>
        [DataMember]
        public int PasswordExpired
        {
            // Unix time in seconds held in an int, so dates after January 2038 cannot be
            // represented; 0 means the password never expires.
            get;
            set;
        }
    }
}
