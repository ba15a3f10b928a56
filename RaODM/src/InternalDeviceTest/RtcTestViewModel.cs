/*
 * Polls a USB-connected reader for its real-time clock and lets the user set that clock,
 * publishing the results as change-notifying properties for a bound view. Connect opens the driver
 * and starts a 500 ms timer. Each tick reads the status and, depending on UseStatusExt1, takes the
 * time, validity and unit address either from the extended status and RTC query or from the plain
 * status. SetTime relies on the status and address captured by an earlier tick, so at least one
 * successful tick must run before it can do anything. It stops polling while it identifies to the
 * device with stored blob data and writes the clock, and it starts polling again only after a
 * successful identify.
 */
using System.Security;
using System.Timers;
using System.Windows;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.USB;
using DaldaLia.M5.ODM.USB.MessageData;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.ODM.USB.USBController;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    public class RtcTestViewModel : NotificationObject
    {
        /// <summary>
        /// Poll period in milliseconds, as System.Timers.Timer takes it; the timer repeats every
        /// period until it is stopped.
        /// </summary>
        private const double RtcTimerInterval = 500;

        private readonly NoKeyUnitDriver _driver;
        private readonly Timer _rtcTimer;
        private System.DateTime _deviceTime;
        private readonly SecureDataStorage _dataStorage;
        /// <summary>
        /// Unit address captured by the latest tick; SetTime uses it to pick the identify blob for
        /// this device.
        /// </summary>
        private ushort _deviceAddress;
        private bool _timeValid;
        private bool _isReaderConnected;
        private System.TimeSpan _deviceTimeDiff;
        /// <summary>
        /// Latest status read by a tick; it is null until a tick has read one, and SetTime refuses
        /// to run without it.
        /// </summary>
        private ReaderStatus _status;
        private string _deviceInfoText;

        public RtcTestViewModel(NoKeyUnitDriver driver, SecureDataStorage dataStorage)
        {
            _driver = driver;
            _dataStorage = dataStorage;
            _rtcTimer = new Timer(RtcTimerInterval);
            _rtcTimer.Elapsed += RtcTimerElapsed;
            DeviceInfoText = "Anslut eller återanslut USB enhet";
        }

        /// <summary>
        /// Starts polling only when a device is given and the driver connects; otherwise it writes
        /// a message to DeviceInfoText and leaves the timer off. Any exception thrown on the way is
        /// shown in a message box and is not passed on.
        /// </summary>
        public void Connect(UsbHidDeviceInfo device)
        {
            try
            {
                if (device == null)
                {
                    DeviceInfoText = "Ingen Offline-enhet ansluten";
                    return;
                }

                if (!_driver.Connect(device))
                {
                    DeviceInfoText = "Anslutningen misslyckades, starta om ODM!";
                    return;
                }

                _rtcTimer.Start();
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        public System.DateTime DeviceTime
        {
            get { return _deviceTime; }
            set
            {
                if (_deviceTime == value)
                {
                    return;
                }
                _deviceTime = value;
                RaisePropertyChanged(() => DeviceTime);
            }
        }

        public System.TimeSpan DeviceTimeDiff
        {
            get { return _deviceTimeDiff; }
            set
            {
                if (value.Equals(_deviceTimeDiff)) return;
                _deviceTimeDiff = value;
                RaisePropertyChanged(() => DeviceTimeDiff);
            }
        }

        public string DeviceInfoText
        {
            get { return _deviceInfoText; }
            set
            {
                _deviceInfoText = value;
                RaisePropertyChanged(() => DeviceInfoText);
            }
        }

        /// <summary>
        /// Runs on each timer tick. While the driver reports no connection, it only sets DeviceTime
        /// to DateTime.MinValue and keeps the timer running, so reading resumes on a later tick
        /// once the driver is connected again.
        /// </summary>
        private void RtcTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!_driver.IsConnected)
            {
                DeviceTime = System.DateTime.MinValue;
                return;
            }

            try
            {
                _status = _driver.GetStatus();

                // A null status or any exception stops the timer, and polling then starts again
                // only through Connect or a successful SetTime.
                if (_status == null)
                {
                    _rtcTimer.Stop();
                    return;
                }

                if (_status.UseStatusExt1)
                {
                    DeviceInfoText = "LockR ansluten";
                    var statusExt1 = _driver.GetStatusExt1();
                    var deviceTime = _driver.GetDeviceRtcTime();

                    DeviceTime = deviceTime.CurrentDeviceTime;
                    // The value is positive when the device clock is ahead of the PC: a device at
                    // 12:00:05 against a PC at 12:00:00 gives +5 s.
                    DeviceTimeDiff = deviceTime.CurrentDeviceTime.Subtract(System.DateTime.Now);
                    TimeValid = deviceTime.IsTimeValid;
                    // Extended-status devices take their address from the unit number instead of
                    // from the status.
                    _deviceAddress = statusExt1.UnitNumber;
                }
                else
                {
                    DeviceInfoText = "NoKey ansluten";
                    DeviceTime = _status.DeviceDateTime;
                    DeviceTimeDiff = _status.DeviceDateTime.Subtract(System.DateTime.Now);
                    TimeValid = _status.IsTimeValid;
                    _deviceAddress = _status.Address;
                }

            }
            catch (System.Exception)
            {
                _rtcTimer.Stop();
            }
        }

        public bool TimeValid
        {
            get { return _timeValid; }
            set
            {
                if (value.Equals(_timeValid)) return;
                _timeValid = value;
                RaisePropertyChanged(() => TimeValid);
            }
        }

        /// <summary>
        /// Identifies to the device with the stored identify blob, then writes the given time and
        /// DST flag and calls StartApplication. The timer is stopped first so that no new poll
        /// starts during this exchange.
        /// </summary>
        public void SetTime(System.DateTime time, bool isDaylightSavingsTime)
        {
            // The field is copied to a local so that a tick replacing it during this call cannot
            // change which branch is taken.
            var status = _status;
            if (status == null)
            {
                DeviceInfoText = "Fel, ingen status från enheten";
                return;
            }

            _rtcTimer.Stop();
            // The stored data is opened with the setting TestDataPassword.
            var pinCode = new SecureString();
            foreach (char c in System.Configuration.ConfigurationManager.AppSettings["TestDataPassword"]) pinCode.AppendChar(c);
            bool identifyOk = false;
            // The blob is looked up by the address captured by the last tick, so that tick must
            // have read the device that is connected now.
            var identifyData = _dataStorage.GetData(pinCode, _deviceAddress, OdmFileType.IdentifyBlob);
            if (identifyData == null)
            {
                DeviceInfoText = "Fel, ingen identify blob data";
                return;
            }

            if (status.UseStatusExt1)
            {
                // Try up to 10 times
                try
                {
                    // The loop index is passed as the identity index; an aborted-communication
                    // exception ends the attempts and counts as failure.
                    for (int i = 0; i < 10; i++)
                    {
                        if (_driver.IdentifyGen2(identifyData, i))
                        {
                            identifyOk = true;
                            break;
                        }
                    }
                }
                catch (CommunicationAbortedException)
                {
                }
            }
            else
            {
                // Devices without the extended status get a single Identify call; its result is
                // not checked, so success is assumed unless it throws, and such an exception
                // reaches the caller.
                _driver.Identify(identifyData);
                identifyOk = true;
            }

            // If every identify attempt fails, the time is not written and the timer stays
            // stopped.
            if (identifyOk)
            {
                _driver.SetSystemTime(new RealTimeClockData(time, isDaylightSavingsTime));
                _driver.StartApplication();
                _rtcTimer.Start();
            }
        }

        /// <summary>
        /// The timer is stopped first so that no further tick reads through the driver while it
        /// disconnects.
        /// </summary>
        public void Disconnect()
        {
            _rtcTimer.Stop();
            IsReaderConnected = false;
            _driver.Disconnect();
            DeviceInfoText = "Anslut USB enhet";
        }

        public bool IsReaderConnected
        {
            get { return _isReaderConnected; }
            set
            {
                if (value.Equals(_isReaderConnected)) return;
                _isReaderConnected = value;
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }
    }
}
