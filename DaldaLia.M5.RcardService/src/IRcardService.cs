/*
 * Combines the separate service contracts into one endpoint contract through inheritance and adds
 * session operations: version and system queries, tokens, logon and logoff variants, permissions,
 * ping, server info, event subscriptions and cache data. Its callback contract merges the event,
 * alarm and attendance callbacks and adds time ticks and server work notifications. One duplex
 * client can therefore receive every pushed notification over a single connection.
 */
using System;
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract(CallbackContract = typeof(IRcardServiceCallback))]
    public interface IRcardService : IRControlService, IGeneralService, IAlarmService, IAttendanceService, IDrawingService, IRaSystemService, IUnitService, IVideoSystemService, IOfflineUnitService, IEventService, IAdminBinService, IDatabaseService, IElsWebAdminService
    {
        [OperationContract]
        ServiceVersionResponse GetServiceVersion(ServiceVersionRequest request);

        [OperationContract]
        RcardSystemResponse GetRcardSystems(DefaultRequest request);

        [OperationContract]
        TokenResponse GetToken(TokenRequest request);

        [OperationContract]
        TokenResponse GetUserToken(TokenRequest request);

        /// <summary>
        /// Logon, LogonUser, LogonUserEx and DoubleLogon share LogonRequest and LogonResponse, so
        /// on the wire these variants differ only by operation name.
        /// </summary>
        [OperationContract]
        LogonResponse Logon(LogonRequest request);

        [OperationContract]
        LogonResponse LogonUser(LogonRequest request);

        [OperationContract]
        LogonResponse LogonUserEx(LogonRequest request);

        [OperationContract]
        LogonResponse DoubleLogon(LogonRequest request);

        [OperationContract]
        DefaultResponse Logoff(LogoffRequest request);

        [OperationContract]
        DefaultResponse LogoffUser(LogoffRequest request);

        /// <summary>
        /// Usage: check if any new permissions exist.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        SecurityPermissionResponse GetSecurityPermission(SecurityPermissionRequest request);

        [OperationContract]
        DefaultResponse Ping(DefaultRequest request);

        [OperationContract]
        ServerInfoResponse GetServerInfo(DefaultRequest request);

        [OperationContract]
        DefaultResponse SubscribeToEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse SubscribeToAsynWorkEvents(DefaultRequest request);

        [OperationContract]
        DefaultResponse UnsubscribeToAsynWorkEvents(DefaultRequest request);

        [OperationContract]
        CacheResponse GetCacheData(CacheRequest request);

        [OperationContract]
        CacheResponse SetCacheData(CacheRequest request);
    }
}
namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// A derived service contract's callback must derive from the callback contract of each
    /// inherited contract that declares one, which is why this interface extends the event, alarm
    /// and attendance callbacks. A new inherited contract with its own callback must be added to
    /// this list as well.
    /// </summary>
    public interface IRcardServiceCallback:IEventServiceCallback, IAlarmServiceCallback, IAttendanceServiceCallback
    {
        /// <summary>
        /// Event that gives information to clients now host time
        /// </summary>
        /// <param name="systemTime"> Systems current time</param>
        [OperationContract(IsOneWay = true)]
        void SystemTimeTick(DateTime systemTime);

        /// <summary>
        /// ServerWorkInfoEventRaised and ServerAscWorkResultEventRaised are one-way and void, so
        /// the client cannot acknowledge them.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ServerWorkInfoEventRaised(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo);
        [OperationContract(IsOneWay = true)]
        void ServerAscWorkResultEventRaised(int id, int param1, int error, string textInfo);
    }
}
