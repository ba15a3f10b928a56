using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// A logged-on connection to one RaServer system: who is logged on and what the operator may see.
    /// </summary>
    public interface IRaSystemConnection
    {
        bool IsConnected { get; }
        string UserName { get; }
        string SystemName { get; }
        int OperatorId { get; }
        bool CanSeeEvents { get; }
        bool CanSeeAlarms { get; }
        bool CanSeeSystem { get; }
        bool CanUseRControl { get; }
        bool CanSeeUsers { get; }
        bool CanSeeMessages { get; }
        bool CanSeeBookings { get; }

        /// <summary>
        /// The operator's security groups, one bit per group (32 bytes).
        /// </summary>
        byte[] MySecurityGroups { get; }

        ILanguageService LanguageService { get; }

        /// <summary>
        /// Tells RaServer and its clients that a record was inserted, changed or deleted.
        /// </summary>
        void SignalDbChanges(M5DbMessage msg);

        /// <summary>
        /// Reports the progress of a long work to the clients that follow the server's work.
        /// </summary>
        void OnServerProgressInfo(int id, int progessValue, int progressMax);
    }
}
