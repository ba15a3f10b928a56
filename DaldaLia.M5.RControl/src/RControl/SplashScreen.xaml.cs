/*
 * Shows a splash window while a background worker polls the model's WorkDone flag every two
 * seconds, and stops polling if cancellation is requested through Worker. When the polling ends,
 * the completion handler shuts down the current dispatcher and closes the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace DaldaLia.M5.RControl
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen
    {
        private readonly RcontrolViewModel _model;
        public BackgroundWorker Worker { get; set; }

        public SplashScreen(RcontrolViewModel model)
        {
            _model = model;
            Worker = new BackgroundWorker {WorkerSupportsCancellation = true};
            InitializeComponent();
        }
        
        private void SplashScreen_OnLoaded(object s, RoutedEventArgs e)
        {
            Worker.DoWork += (sender, args) =>
            {
                // Because of the sleep, the worker can notice WorkDone or cancellation up to two
                // seconds late.
                while (!_model.WorkDone && !Worker.CancellationPending)
                {

                    System.Threading.Thread.Sleep(2000);
                }
            };
            Worker.RunWorkerCompleted += (sender, args) =>
            {
                // The completion handler runs back on the thread that started the worker, so
                // CurrentDispatcher here is that thread's dispatcher.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
                ((SplashScreen) s).Close();
            };
            Worker.RunWorkerAsync();
        }
    }
}
