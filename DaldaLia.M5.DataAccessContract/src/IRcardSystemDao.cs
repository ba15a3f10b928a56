/*
 * Declares the connection to one RaServer system: listing systems, logging on and off, reading the
 * operator, system name, permissions and time, and subscribing to work events. RaSystemConnection
 * exposes an IRaSystemConnection, the type every DAO call in this contract takes.
 * RaCliCOMDispatcher is a Dispatcher, whose Invoke queues a call onto one thread and blocks until
 * it has run. The three events carry clock ticks, work info and async work results.
 */
using System;
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract.Threading;
using SystemResources;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// The connection to one RaServer system, implemented by the RaServer data access (RcardSystemDao).
    /// </summary>
    public interface IRcardSystemDao
    {
        IRaSystemConnection RaSystemConnection { get; }

        /// <summary>
        /// The one thread that makes every RaCli call.
        /// </summary>
        Dispatcher RaCliCOMDispatcher { get; }

        event EventHandler<SystemTimeTickEventArgs> SystemTimeTick;
        event EventHandler<WorkInfoEventArgs> ServerWorkInfoEvents;
        event EventHandler<AsyncServerEventArgs> ServerAscWorkResultEvents;

        List<RcardSystem> GetRcardSystems();
        /// <summary>
        /// An overload that logs on by a system guid alone, with no user name or password.
        /// </summary>
        void Logon(string systemGuid);
        void Logon(RcardSystem system, string userName, string password, M5ApplicationId.M5Application applicationId, bool wantEvents);
        void DoubleLogin(string userName, string password);
        bool Logoff();
        int GetOperatorId();
        string GetSystemName();
        SecurityPermission GetSecurityPermission(ApplicationFeature feature);
        DateTime GetSystemTime();
        bool CheckRaConnection();
        void OnServerWorkInfoEvent(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo);
        void SubscribeToAsynWorkEvents();
        void UnsubscribeToAsynWorkEvents();
    }
}
