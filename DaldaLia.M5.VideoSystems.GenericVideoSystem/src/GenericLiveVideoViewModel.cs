namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
   using System;
   using System.ComponentModel;
   using System.Globalization;
   using System.Windows;
   using System.Windows.Media;
   using System.Windows.Threading;

   /// <summary>
   /// The model for live video.
   /// </summary>
   public class GenericLiveVideoViewModel : INotifyPropertyChanged, IDisposable
   {
      /// <summary>
      /// The change event.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Initializes a new instance of the <see cref="GenericLiveVideoViewModel" /> class.
      /// </summary>
      /// <param name="currentCamera">The current camera.</param>
      internal GenericLiveVideoViewModel(GenericCamera currentCamera)
      {
         this.CurrentCamera = currentCamera;
         this._closing = false;
         // The log stays visible until the first live image replaces it.
         this.IsLogVisible = Visibility.Visible;
         this._liveViewTimer = new System.Timers.Timer(DefaultInterval);
         this._liveViewTimer.Elapsed += this.LiveViewTimerElapsed; 
         this._liveViewTimer.Start();
      }

      /// <summary>
      /// Gets or sets the current camera.
      /// </summary>
      /// <value>
      /// The current camera.
      /// </value>
      public GenericCamera CurrentCamera { get; set; }

      /// <summary>
      /// Gets or sets the live image.
      /// </summary>
      /// <value>
      /// The live image.
      /// </value>
      public ImageSource LiveImage
      {
         get
         { 
            return this._liveImage;
         }

         set
         {
            // Setting the same image again raises no change notification.
            if (this._liveImage == value)
            {
               return;
            }

            this._liveImage = value;
            this.OnPropertyChanged("LiveImage");
         }
      }

      /// <summary>
      /// Gets or sets the is log visible.
      /// </summary>
      /// <value>
      /// The is log visible.
      /// </value>
      public Visibility IsLogVisible
      {
         get
         {
            return this._isLogVisible;
         }
         set
         {
            if (this._isLogVisible == value)
            {
               return;
            }

            this._isLogVisible = value;
            this.OnPropertyChanged("IsLogVisible");
         }
      }

      /// <summary>
      /// Gets or sets the log.
      /// </summary>
      /// <value>
      /// The log.
      /// </value>
      public string Log
      {
         get
         {
            return this._log;
         }
         set
         {
            if (this._log == value)
            {
               return;
            }

            this._log = value;
            this.OnPropertyChanged("Log");
         }
      }

      /// <summary>
      /// Gets or sets the live image time stamp.
      /// </summary>
      /// <value>
      /// The live image time stamp.
      /// </value>
      public string LiveImageTimeStamp
      {
         get
         {
            return this._liveImageTimeStamp;
         }
         set
         {
            if (this._liveImageTimeStamp == value)
            {
               return;
            }

            this._liveImageTimeStamp = value;
            this.OnPropertyChanged("LiveImageTimeStamp");
         }
      }

      /// <summary>
      /// Gets the camera identifier.
      /// </summary>
      /// <value>
      /// The camera identifier.
      /// </value>
      public string CameraId
      {
         get
         {
            // Built on every read from the camera name and a localized header, joined by " - ".
            return this.CurrentCamera.Name + " - " + LanguageUtils.GetText(GenericNoParameterString.LiveVideoHeader);
         }
      }

      /// <summary>
      /// Called when [property changed].
      /// </summary>
      /// <param name="propertyName">Name of the property.</param>
      private void OnPropertyChanged(string propertyName)
      {
         if (this.PropertyChanged != null)
         {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
         }
      }

      /// <summary>
      /// Adds to log.
      /// </summary>
      /// <param name="logEntry">The log entry.</param>
      private void AddToLog(string logEntry)
      {
         this.Log += logEntry;
         // Entries that already end with a newline are not given a second one.
         if (!logEntry.EndsWith(Environment.NewLine))
         {
            this.Log += Environment.NewLine;
         }
      }

      #region Live View

      /// <summary>
      /// Poll interval in milliseconds, so about five image requests per second.
      /// </summary>
      private const int DefaultInterval = 200;

      private readonly System.Timers.Timer _liveViewTimer;

      private ImageSource _liveImage;

      private bool _initialized;

      private bool _closing;

      private string _liveImageTimeStamp;

      private Visibility _isLogVisible;

      private string _log;

      /// <summary>
      /// Lives the view timer elapsed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
      private void LiveViewTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
      {
         try
         {
            if (this._initialized)
            {
               // Stopping first keeps a slow GetLiveImage call from overlapping the next tick; the
               // timer is started again at the end of this method.
               this._liveViewTimer.Stop();
               if (this._closing)
               {
                  // Returning here skips the restart below, so once Dispose has set _closing the
                  // timer stays stopped and polling ends.
                  return;
               }

               var image = this.CurrentCamera.GetLiveImage();
               this.LiveImage = image.ImageSource;
               this.LiveImageTimeStamp = image.TimeStamp.ToString(CultureInfo.CurrentCulture);
               // A successful image resets the interval, so polling returns to 200 ms after the
               // 5000 ms error back-off.
               this._liveViewTimer.Interval = DefaultInterval;
               if (this.IsLogVisible == Visibility.Visible)
               {
                  // The log is hidden once the first image has arrived and is not shown again by
                  // this class.
                  this.IsLogVisible = Visibility.Hidden;
               }
            }
            else
            {
               // Only the first tick comes here: it writes the connection details to the log and
               // fetches no image. The first image is requested on the next tick, about 200 ms
               // later.
               this.AddToLog(LanguageUtils.GetText(GenericNoParameterString.LogHeaderConnectionConfiguration));
               this.AddToLog("  " + LanguageUtils.GetText(GenericNoParameterString.LogCameraUrl) + ": " + this.CurrentCamera.URL);
               this.AddToLog("  " + LanguageUtils.GetText(GenericNoParameterString.LogCameraId) + ": " + this.CurrentCamera.CameraId);
               this.AddToLog("  " + LanguageUtils.GetText(GenericNoParameterString.LogWaitToAnswer));

               this.AddToLog(LanguageUtils.GetText(GenericNoParameterString.LogWaitingForFirstImage));
               this._initialized = true;
            }
         }
         catch (Exception ex)
         {
            this.AddToLog(ex.Message);
            // Any failure, including one from GetLiveImage, appends its message to the log and
            // slows retries to 5 seconds until the next success.
            this._liveViewTimer.Interval = 5000;
         }

         // This is reached after both success and failure, so polling continues unless the closing
         // check returned early.
         this._liveViewTimer.Start();
      }
      #endregion

      #region IDisposable Support
      
      /// <summary>
      /// Stops refreshing the live image.
      /// </summary>
      public void Dispose()
      {
         this._closing = true;
      }

      #endregion
   }
}
