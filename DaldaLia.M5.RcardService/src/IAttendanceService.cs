/*
 * Declares two request-reply attendance queries and the callback contract a duplex client must
 * implement. Attendance and extra events arrive from the service as one-way calls.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract(CallbackContract = typeof(IAttendanceServiceCallback))]
    public interface IAttendanceService
    {
        [OperationContract]
        AttendanceAreaResponse GetAttendanceAreas(AttendanceAreaRequest request);

        [OperationContract]
        DefaultResponse GetAttendanceRevision(DefaultRequest request);
    }

    public interface IAttendanceServiceCallback
    {
        /// <summary>
        /// One-way callbacks send no reply, so the service cannot learn from the call whether the
        /// client handled the event.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AttendanceEventRaised(int movezonenumber, int btlevelnotzero, int btlevelhigh, int btmaxstaytimealarm, int btstoppedcount, int btstoppedantipassback, int dwcount, int dwtotalincount, string bstrzerotime);
        [OperationContract(IsOneWay = true)]
        void ExtraEventRaised(int eventExType, string bstrParam);
    }
}
