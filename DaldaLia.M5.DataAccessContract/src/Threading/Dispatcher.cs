using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DaldaLia.M5.DataAccessContract.Threading
{
    /// <summary>
    /// Runs calls on the one thread that runs it, as WPF's Dispatcher does for the RaCli calls; Mono's Dispatcher
    /// does not run outside WPF. A call from that thread itself runs at once. The thread is a background thread, so
    /// it does not keep a service or console process alive.
    /// </summary>
    public class Dispatcher
    {
        [ThreadStatic] private static Dispatcher _current;
        private readonly BlockingCollection<Action> _calls = new BlockingCollection<Action>();
        private readonly Thread _thread = Thread.CurrentThread;

        public static Dispatcher CurrentDispatcher => _current ?? (_current = new Dispatcher());

        /// <summary>
        /// Runs the calls given to the current thread's dispatcher, for ever.
        /// </summary>
        public static void Run()
        {
            Thread.CurrentThread.IsBackground = true;
            foreach (Action call in CurrentDispatcher._calls.GetConsumingEnumerable())
            {
                call();
            }
        }

        public T Invoke<T>(Func<T> callback)
        {
            if (Thread.CurrentThread == _thread)
            {
                return callback();
            }
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _calls.Add(() =>
                {
                    try
                    {
                        result = callback();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        public void Invoke(Action callback)
        {
            Invoke(() =>
            {
                callback();
                return 0;
            });
        }
    }
}
