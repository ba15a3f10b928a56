namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Identifies the calling application in every request (RequestBase.ApplicationId). Clients name theirs in the
    /// appSetting "ApplicationId"; the service refuses NotSet.
    /// </summary>
    public static class M5ApplicationId
    {
        public enum M5Application
        {
            NotSet,
            M5ApiUserRCard,
            M5ExpiredApiUser,
            RControl,
            ODM,
            Drawings,
            AdminBin
        }

        /// <summary>
        /// The web/API clients log on with user tokens instead of operator tokens.
        /// </summary>
        public static bool IsWebApp(M5Application applicationId)
        {
            return applicationId == M5Application.M5ApiUserRCard || applicationId == M5Application.M5ExpiredApiUser;
        }
    }
}
