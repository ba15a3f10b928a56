/*
 * Declares the control operations: driving unit relays, reading event windows and system tree
 * connections, reading alarm references, alarm texts, alarm types and input types, reading zones,
 * and forcing a state refresh. Every member except ControlUnit takes a DefaultRequest.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract()]
    public interface IRControlService
    {
        /// <summary>
        /// Initiates unit relay action
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse ControlUnit(ControlUnitRequest request);

        [OperationContract]
        EventWindowsResponse GetEventWindows(DefaultRequest request);

        [OperationContract]
        SystemTreeConnectionResponse GetSystemTreeConnections(DefaultRequest request);

        [OperationContract]
        AlarmRefResponse GetAllAlarmRefs(DefaultRequest request);

        [OperationContract]
        AlarmTextResponse GetAllAlarmTextRefs(DefaultRequest request);

        /// <summary>
        /// GetAllIAlarmRefs, GetAllIAlarmTypes, GetAllIAlarmInputTypes and GetZones name their
        /// parameter refsRequest. Parameter names become element names in the request message, so
        /// renaming them changes the wire format for existing clients.
        /// </summary>
        [OperationContract]
        IAlarmRefsResponse GetAllIAlarmRefs(DefaultRequest refsRequest);

        [OperationContract]
        IAlarmTypesResponse GetAllIAlarmTypes(DefaultRequest refsRequest);

        [OperationContract]
        IAlarmInputTypesResponse GetAllIAlarmInputTypes(DefaultRequest refsRequest);

        [OperationContract]
        ZoneResponse GetZones(DefaultRequest refsRequest);

        /// <summary>
        /// Forces a refresh of all states,
        /// which are sent over the EventCallback-event.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [OperationContract]
        DefaultResponse ForceRefreshAllStates(DefaultRequest req);

    }
}
