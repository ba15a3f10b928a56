/*
 * Collects the asynchronous work results of one RaSystemConnection in a blocking queue and counts
 * its attendance area state events. The constructor hooks the attendance event at once, while work
 * results are only buffered between SubscribeToAsyncEvents and UnsubscribeToAsyncEvents. Consumers
 * take the buffered events from AsyncServerEventQueue, and GetAttendanceRevision reports the
 * counter.
 */
using System.Collections.Concurrent;
using System.Threading;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.RaServerDataAccess
{
    /// <summary>
    /// Buffers the asynchronous work results of one cached connection until a web client polls them. The
    /// attendance revision counts the connection's attendance events (inferred: a web client reloads attendance when
    /// it changes).
    /// </summary>
    public class EventBufferDao : IEventBufferDao
    {
        private readonly IRaSystemConnection _connection;
        private readonly ILogger _log;
        private int _revision;

        /// <summary>
        /// The connection must be a RaSystemConnection: the cast throws InvalidCastException for
        /// any other implementation, here and in both subscribe methods.
        /// </summary>
        public EventBufferDao(IRaSystemConnection connection, ILogger log)
        {
            _connection = connection;
            _log = log;
            ((RaSystemConnection)connection).RaCliConnection.AttendanceAreaState += OnAttendanceAreaState;
        }

        /// <summary>
        /// Has no capacity bound; events stay queued until a consumer takes them.
        /// </summary>
        public BlockingCollection<AsyncServerEventArgs> AsyncServerEventQueue { get; } = new BlockingCollection<AsyncServerEventArgs>();

        public void SubscribeToAsyncEvents()
        {
            IRcardSystemDao dao = ((RaSystemConnection)_connection).RcardSystemDao;
            // Removing before adding leaves a single handler even when this method is called
            // repeatedly.
            dao.ServerAscWorkResultEvents -= OnServerAscWorkResult;
            dao.ServerAscWorkResultEvents += OnServerAscWorkResult;
            dao.SubscribeToAsynWorkEvents();
        }

        public void UnsubscribeToAsyncEvents()
        {
            ((RaSystemConnection)_connection).RcardSystemDao.ServerAscWorkResultEvents -= OnServerAscWorkResult;
        }

        public int GetAttendanceRevision()
        {
            return _revision;
        }

        private void OnServerAscWorkResult(object sender, AsyncServerEventArgs e)
        {
            _log.Debug("Buffered async event " + e.Id);
            AsyncServerEventQueue.Add(e);
        }

        private void OnAttendanceAreaState(int moveZoneNumber, int btLevelNotZero, int btLevelHigh, int btMaxStayTimeAlarm,
            int btStoppedCount, int btStoppedAntipassback, int dwCount, int dwTotalInCount, string bstrZeroTime)
        {
            // The increment is atomic; after int.MaxValue events the counter wraps to
            // int.MinValue.
            Interlocked.Increment(ref _revision);
        }
    }
}
