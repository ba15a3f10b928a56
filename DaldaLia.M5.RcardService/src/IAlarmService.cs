using System;
using System.Linq;
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// Clients must connect over a duplex binding that supports this callback contract to use alarm
    /// operations.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IAlarmServiceCallback))]
    public interface IAlarmService
    {
        [OperationContract]
        AlarmUnitInputResponse GetUnitsInputsByAlarmArea(UnitInputRequest request);
    }

    /// <summary>
    /// Members are sent one-way from server to client. The server does not wait for the client, and
    /// client failures are not reported back to it.
    /// </summary>
    public interface IAlarmServiceCallback
    {
        
        /// <summary>
        /// Unit alarm raized event callback
        /// </summary>
        /// <param name="domainId"> In which domain alarm occured </param>
        /// <param name="unitId"> Alarm source </param>
        /// <param name="timestamp"> When alarm occured </param>
        /// <param name="alarmText"> Alarm text </param>
        /// <param name="alarmOptions"> Alarm options </param>
        /// <param name="alarmState"> Alarm state </param>
        /// <param name="alarmType"> I alarm type from Alarm Translation file </param>
        /// <param name="id"> Inner DB ID </param>
        /// <param name="param1"> Int param </param>
        /// <param name="param2"> Int param </param>
        /// <param name="param3"> Int param </param>
        /// <param name="paramEx"> Long String param </param>
        /// <param name="textParam"> String param </param>
        [OperationContract(IsOneWay = true)]
        void AlarmRaised( 
            int domainId,
            int unitId,
            DateTime timestamp,
            string alarmText,
            int alarmOptions,
            int alarmState,
            int alarmType,
            int id,
            int param1,
            int param2,
            int param3,
            string paramEx,
            string textParam);

        /// <summary>
        /// Alarm area alarmt raised
        /// </summary>
        /// <param name="zoneNumber"> Alarm area number generating alarm </param>
        /// <param name="alarmState"> Result (alert) state </param>
        /// <param name="alarmStateParams"> Alarm state params </param>
        /// <param name="armingError"> Arming result/error code </param>
        /// <param name="depZoneNr"> In case of error, this is blocking zone number </param>
        /// <param name="bAlarmOnOptions"> byAlarmOnOptions from zone obj </param>
        [OperationContract(IsOneWay = true)]
        void AlarmAreaRaised(
            int zoneNumber,
            int alarmState,
            int alarmStateParams,
            int armingError,
            int depZoneNr,
            int bAlarmOnOptions);


    }
}
