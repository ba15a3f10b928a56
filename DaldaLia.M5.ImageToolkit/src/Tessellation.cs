/*
 * Runs a native tessellation routine on a single dedicated background thread, passing it points
 * and returning a managed copy of its output bytes. Each Tessellate caller stores its points in
 * shared static fields, signals the worker, then blocks until the worker signals that it has
 * finished. The worker turns the points into pipe-separated text, calls the native library, copies
 * the returned buffer into a byte array and frees the native memory. An exception on the worker is
 * stored and rethrown to the caller inside a new exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace DaldaLia.M5.ImageToolkit
{
    public class Tessellation
    {
        private static readonly Thread WorkerThread;
        private static readonly ManualResetEventSlim StartCalculationEvent;
        private static readonly ManualResetEventSlim CalculationReadyEvent;
        private static IEnumerable<Point> _pointsToTessellate;
        private static byte[] _result;
        private static Exception _exception;

        [DllImport("RaTesslib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Tessellate(string coordinates, out IntPtr outputDataPointer);

        [DllImport("RaTesslib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void Free(IntPtr pointer);

        static Tessellation()
        {
            StartCalculationEvent = new ManualResetEventSlim();
            CalculationReadyEvent = new ManualResetEventSlim();
            WorkerThread = new Thread(TessellateWorker) { IsBackground = true };
            WorkerThread.Start();
        }

        ~Tessellation()
        {
            WorkerThread.Abort();
        }

        public static byte[] Tessellate(List<Point> points)
        {
            // The lock lets only one caller at a time use the shared fields and events, so two
            // requests cannot overwrite each other's points or results.
            lock (WorkerThread)
            {
                _pointsToTessellate = points;

                StartCalculationEvent.Set();
                CalculationReadyEvent.Wait();
                // The event is reset before the lock is released, so the next caller waits for its
                // own completion signal and not for this one.
                CalculationReadyEvent.Reset();

                if (_exception != null)
                {
                    throw new Exception("An exception occured during Tessellation", _exception);
                }

                return _result;
            }
        }

        private static void TessellateWorker()
        {
            while (true)
            {
                try
                {
                    StartCalculationEvent.Wait();
                    StartCalculationEvent.Reset();

                    _exception = null;
                    _result = null;

                    IntPtr resultPointer;
                    int resultSize = Tessellate(PointArrayToString(_pointsToTessellate), out resultPointer);

                    _result = GetDataFromPointer(resultPointer, resultSize);
                    Free(resultPointer);
                }
                catch (Exception ex)
                {
                    _exception = ex;
                }
                finally
                {
                    // Setting the event in finally releases the waiting caller even when the
                    // native call or the copy throws.
                    CalculationReadyEvent.Set();
                }
            }
        }

        private static string PointArrayToString(IEnumerable<Point> points)
        {
            var pointCloud = new StringBuilder();
            foreach (var point in points)
            {
                // Each point becomes integer text with ".0" appended; for example, (3,-4) gives
                // "3.0,-4.0|". The trailing pipe is then trimmed, and an empty list yields an
                // empty string.
                pointCloud.Append($"{point.X}.0,{point.Y}.0|");
            }

            return pointCloud.ToString().TrimEnd('|');
        }

        private static byte[] GetDataFromPointer(IntPtr bytesPointer, int numberOfBytes)
        {
            byte[] data = new byte[numberOfBytes];
            Marshal.Copy(bytesPointer, data, 0, numberOfBytes);
            return data;
        }
    }
}
