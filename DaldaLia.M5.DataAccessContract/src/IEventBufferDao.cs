using System.Collections.Concurrent;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Buffers the asynchronous server events for the web clients.
    /// </summary>
    public interface IEventBufferDao
    {
        BlockingCollection<AsyncServerEventArgs> AsyncServerEventQueue { get; }
        void SubscribeToAsyncEvents();
        void UnsubscribeToAsyncEvents();
        int GetAttendanceRevision();
    }
}
