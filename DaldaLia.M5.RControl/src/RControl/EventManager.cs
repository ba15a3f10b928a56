/*
 * Moves GUI-bound events off the caller's thread and into the shared event list. Callers hand
 * events to ManageEvent, which queues them. One background thread takes them in arrival order,
 * tags the matching units with the event type, and inserts each event at the front of the view
 * model's Events list on the UI dispatcher, so the newest event is at index 0. Grid rebuilds are
 * throttled. The first event after a quiet spell refreshes the grid at once and starts a one-shot
 * timer, and the timer refreshes it once more when it elapses.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DaldaLia.M5.RcardService.Proxy;
using System.Timers;
// ReSharper disable AccessToDisposedClosure
// ReSharper disable MethodSupportsCancellation

namespace DaldaLia.M5.RControl
{
    public class EventManager
    {
        private readonly EventsViewModel _evModel;
        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// Producer/consumer hand-off between ManageEvent callers and the single worker thread.
        /// </summary>
        private readonly BlockingCollection<RaEvent> _eventQueue;

        public EventManager(EventsViewModel evModel)
        {
            _evModel = evModel;
            _eventQueue = new BlockingCollection<RaEvent>();
            // Marked as background so the thread does not keep the process alive at shutdown.
            var workThread = new Thread(WorkThread) { IsBackground = true };
            workThread.Start();
        }

        private void WorkThread()
        {
            // The running flag is only checked after Take returns, so a blocked worker waits for
            // one more event before exiting.
            while (_evModel.IvModel.ApplicationRunning)
            {
                RaEvent e;
                try
                {
                    e = _eventQueue.Take();
                }
                catch (Exception)
                {
                    // A failed Take is retried after a 1 ms pause instead of ending the loop.
                    Thread.Sleep(1);
                    continue;
                }
                if (e == null) continue;
                foreach (var us in _evModel.IvModel.DuM.GetUnitStatus(e).ToList())
                {
                    us.CurrentEventType = e.EventType;
                }
                // Because new events go in at index 0, removing the last item drops the oldest one
                // and keeps the list at its configured size.
                if (_evModel.Events.Count >= RcontrolViewModel.EVENT_QUEUE_SIZE)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _evModel.Events.RemoveAt(_evModel.Events.Count - 1);
                    });
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _evModel.Events.Insert(0, e);
                });
                // A non-null timer means a refresh is already pending. Events arriving during that
                // period only show up when the timer's refresh runs.
                if (_updateTimer == null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _evModel.UpdateGrid();
                    });
                    // One-shot timer: its interval is in milliseconds, and AutoReset false makes
                    // it fire only once.
                    _updateTimer = new System.Timers.Timer(RcontrolViewModel.EVENT_VIEW_UPDATE_TIME) { AutoReset = false };
                    _updateTimer.Elapsed += (o, args) =>
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(()=>
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                _evModel.UpdateGrid();
                                // Clearing the field on the dispatcher, after the refresh, lets
                                // the next event start a new refresh cycle.
                                _updateTimer = null;
                            });
                        });
                    };
                    if (_updateTimer != null) _updateTimer.Start();
                }
            }
        }

        public void ManageEvent(RaEvent e)
        {
            // Events with DisplayInGui false are dropped here and never reach the worker.
            if (e.DisplayInGui)
            _eventQueue.Add(e);
        }

    }

}
