/*
 * Runs a bench test of one USB-connected reader at a time. When a reader arrives it is connected
 * and, unless already deployed, given its identity, clock and configuration from stored blobs,
 * then its application is started. The operator checks the reader by hand and presses pass or
 * fail: pass reconnects, runs status checks and factory-resets; fail reconnects and
 * factory-resets. VerifySaveAndCloseTest then stores the TestItem, appends it to Tests and clears
 * CurrentTestItem, which is the state every step writes statuses and errors into.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.ODM.LocalData;
using DaldaLia.M5.ODM.USB;
using DaldaLia.M5.ODM.USB.MessageData;
using DaldaLia.M5.ODM.USB.USBController;

namespace DaldaLia.M5.ODM.InternalDeviceTest
{
    public class DeviceTestViewModel : NotificationObject
    {
        #region Private Fields
        /// <summary>
        /// Persists each closed TestItem through AddTestResult and supplies the history loaded into
        /// Tests at construction.
        /// </summary>
        private readonly TestResultManager _resultManager;
        /// <summary>
        /// One driver is shared by every step; its IsConnected flag lets ConnectExpectDeployed skip
        /// reconnecting and keeps ReconnectToReader prompting.
        /// </summary>
        private readonly NoKeyUnitDriver _driver;
        /// <summary>
        /// Source of the deployment, update and factory-reset blobs, each read with the configured
        /// test password.
        /// </summary>
        private readonly SecureDataStorage _dataStorage;
        private TestItem _currentTestItem;
        #endregion
        #region Public Properties
        /// <summary>
        /// List with all test results
        /// </summary>
        public ObservableCollection<TestItem> Tests { get; private set; }
        /// <summary>
        /// Method to execute when the reader is passing all tests
        /// </summary>
        public DelegateCommand TestPassedCommand { get; private set; }
        /// <summary>
        /// Method to execute when reader is not passing all tests
        /// </summary>
        public DelegateCommand TestFailedCommand { get; private set; }
        /// <summary>
        /// Exposes the currently connected test item
        /// </summary>
        public TestItem CurrentTestItem
        {
            get { return _currentTestItem; }
            set
            {
                // Assigning the item already held is ignored, so no change notifications fire.
                if (_currentTestItem == value) { return; }
                _currentTestItem = value;
                RaisePropertyChanged(() => CurrentTestItem);
                // IsTestActive is computed from CurrentTestItem and has no setter, so it must be
                // announced whenever the item changes.
                RaisePropertyChanged(() => IsTestActive);
            }
        }
        /// <summary>
        /// Tells if any test is active at the moment
        /// </summary>
        public bool IsTestActive { get { return CurrentTestItem != null; } }
        #endregion Public Properties 
        /// <summary>
        /// Creates a new instance of the <see cref="DeviceTestViewModel"/> class.
        /// </summary>
        public DeviceTestViewModel(NoKeyUnitDriver driver, SecureDataStorage dataStorage, ApplicationConfiguration.IApplicationConfiguration applicationConfiguration, LoggingContract.ILogger logger)
        {
            _driver = driver;
            _dataStorage = dataStorage;

            _resultManager = new TestResultManager(applicationConfiguration, logger);

            // Both commands are built without a can-execute predicate, so they run whenever
            // invoked, yet their handlers dereference CurrentTestItem and so need a test in
            // progress.
            TestPassedCommand = new DelegateCommand(ManualTestPassed);
            TestFailedCommand = new DelegateCommand(ManualTestFailed);
            // Seeds the list from stored results; each later test is appended by
            // VerifySaveAndCloseTest.
            Tests = new ObservableCollection<TestItem>(_resultManager.Load10LatestResult());
        }

        
        #region Internal Methods
        /// <summary>
        /// Handles when a reader among many gets connected.
        /// </summary>
        internal void ReaderArrived(UsbHidDeviceInfo usbDevice)
        {
            // A matching DevicePath means the reader under test was plugged back in, as the
            // reconnect dialogs ask for. The reader is only reconnected and checked, and the
            // current item carries on without a new deployment; the check's result is not used
            // here.
            if (CurrentTestItem != null && CurrentTestItem.DevicePath.Equals(usbDevice.DevicePath))
            { 
                // This device have already been tested
                ConnectExpectDeployed(usbDevice);
                return;
            }

            // The unfinished item is stored with whatever statuses it has, rather than being
            // dropped.
            if (CurrentTestItem != null)
            {
                // New device but there is a device already connected
                VerifySaveAndCloseTest();
            }
            
            // Items are identified by device path, which the first check in this method compares.
            CurrentTestItem = new TestItem(usbDevice.DevicePath);
            bool isDeployed = ConnectAndDeployReader(usbDevice);
            // ConnectAndDeployReader clears CurrentTestItem after resetting an already deployed
            // reader, so the item may be gone. Example: the reader is already deployed and the
            // operator answers No, so isDeployed is true and DeploymentStatus becomes Passed
            // without a redeploy.
            if (CurrentTestItem != null)
            {
                CurrentTestItem.DeploymentStatus = isDeployed ? TestStatus.Passed : TestStatus.Failed;
            }
           
        }

        internal void ReaderRemoved()
        {
            // Only a passed item is dropped on removal, and AddTestResult is not called for it.
            // Any other item stays current, so the next arrival either resumes it (same path) or
            // stores it (different path).
            if (CurrentTestItem != null && CurrentTestItem.Passed)
            {
                // Test passed, remove close device warning
                CurrentTestItem = null;
            }
        }

        internal void VerifySaveAndCloseTest()
        {
            if (CurrentTestItem == null) { return; }
            // Every closed item is stored and listed, whatever its outcome.
            _resultManager.AddTestResult(CurrentTestItem);
            Tests.Add(CurrentTestItem);
            if (!CurrentTestItem.Passed)
            {
                // The warning covers a reader whose deployment passed but whose reset did not, for
                // example DeploymentStatus Passed with ResetStatus Failed.
                if (CurrentTestItem.DeploymentStatus == TestStatus.Passed &&
                    CurrentTestItem.ResetStatus != TestStatus.Passed)
                {
                    HandleTestError("VARNING! Enheten är inte i levererbart skick.");
                }
            }
            else
            {
                MessageBox.Show("Läsare OK", "Testresultat", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            // Clearing the item ends the test and makes IsTestActive false.
            CurrentTestItem = null;
        }
        #endregion

        #region Private Steps
        /// <summary>
        /// Connects to the reader and verifies that it is deployed
        /// </summary>
        /// <param name="device">
        /// Which device to connect
        /// </param>
        /// <returns>
        /// True if the device is connected and deployed
        /// </returns>
        private bool ConnectExpectDeployed(UsbHidDeviceInfo device)
        {
            try

            {
                if (device == null)
                {
                    HandleTestError("Ingen NoKey-enhet ansluten");
                    return false;
                }
                // An existing connection counts as success without reading the status again.
                if (_driver.IsConnected)
                {
                    return true;
                }
                if (!_driver.Connect(device))
                {
                    HandleTestError("Anslutningen till nokey-enheten misslyckades");
                    return false;
                }

                ReaderStatus readerStatus = _driver.GetStatus();
                if (readerStatus == null)
                {
                    HandleTestError("Enhetens status kunde inte läsas ut");
                    return false;
                }

                // Reconnection is accepted only for a reader that reports itself deployed.
                if (!readerStatus.IsDeployed)
                {
                    HandleTestError("För att fortsätta testet krävs det att läsaren är driftsatt.");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception becomes a test error and a false result; ConnectAndDeployReader
                // has no such handler.
                HandleTestError("Ett ohanterat fel har inträffat. Exception=" + ex);
            }
            return false;
        }

        /// <summary>
        /// Connects and deploys the connected reader
        /// </summary>
        /// <param name="device">
        /// Which device to connect
        /// </param>
        /// <returns>
        /// True if the device was deployed successfully
        /// </returns>
        private bool ConnectAndDeployReader(UsbHidDeviceInfo device)
        {
            if (device == null)
            {
                HandleTestError("Ingen NoKey-enhet ansluten");
                return false;
            }
            // Unlike ConnectExpectDeployed, this connects without checking IsConnected first.
            if (!_driver.Connect(device))
            {
                HandleTestError("Anslutningen till nokey-enheten misslyckades");
                return false;
            }

            ReaderStatus readerStatus = _driver.GetStatus();
            if (readerStatus == null)
            {
                HandleTestError("Enhetens status kunde inte läsas ut");
                return false;
            }

            // An already deployed reader is not redeployed: Yes factory-resets it and discards the
            // item, while No keeps the item and reports success.
            if (readerStatus.IsDeployed)
            {
                if (
                    MessageBox.Show(
                        "Läsaren är driftsatt. Klicka OK för att återställa enheten och ta sedan ur USB-kabeln. \n\nStarta nytt test genom att sätta i USB-kablen",
                        "Driftsatt enhet", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    if (!FactoryReset())
                    {
                        MessageBox.Show(
                            "Fabriksåterställningen misslyckades. Enheten behöver flashas om.",
                            "Driftsatt enhet", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    // The item is dropped without being stored, so the next insertion starts a
                    // fresh test, and ReaderArrived finds no item to update.
                    CurrentTestItem = null;
                    return false;
                }
                return true;
            }

            // Both blobs are read before anything is written, so a missing blob stops the test
            // with the device unchanged.
            byte[] deploymentDataBlob = _dataStorage.GetData(GetPasswordForTest(), 1, OdmFileType.DeploymentBlob);
            byte[] updateDataBlob = _dataStorage.GetData(GetPasswordForTest(), 1, OdmFileType.UpdateBlob);
            if (deploymentDataBlob == null || updateDataBlob == null)
            {
                HandleTestError("Installationen korrupt - saknar driftsättnings blob. Kontakta Utvecklingsavdelningen");
                return false;
            }

            // The steps run in the order identity, clock, configuration, application start; a
            // failure stops the sequence and leaves the earlier steps applied on the device.
            if (!_driver.DeployDevice(deploymentDataBlob))
            {
                HandleTestError("Misslyckades med att sätta enheten identitet");
                return false;
            }

            // Subtracting TimeSpan.Zero leaves the local current time unchanged.
            RealTimeClockData realTimeClockData = new RealTimeClockData(DateTime.Now.Subtract(TimeSpan.Zero));
            if (!_driver.SetSystemTime(realTimeClockData))
            {
                HandleTestError("Misslyckades med att sätta tiden för enheten");
                return false;
            }

            if (!_driver.UpdateDevice(updateDataBlob))
            {
                HandleTestError("Misslyckades med att sätta konfigurationen för enheten");
                return false;
            }

            if (!_driver.StartApplication())
            {
                HandleTestError("Misslyckades med att starta applikationen i enheten");
                return false;
            }
            // ReaderArrived also sets this status from the return value.
            CurrentTestItem.DeploymentStatus = TestStatus.Passed;
            return true;
        }

        /// <summary>
        /// Makes a factory reset on the connected device
        /// </summary>
        /// <returns>
        /// True if factory reset was successful, otherwise false
        /// </returns>
        private bool FactoryReset()
        {
            // Callers use the result differently: DoAutomaticTestAndFactoryReset stores it in
            // ResetStatus, ManualTestFailed ignores it, and ConnectAndDeployReader shows a reflash
            // dialog on false.
            byte[] factoryResetDataBlob = _dataStorage.GetData(GetPasswordForTest(), 1, OdmFileType.FactoryResetBlob);
            if (factoryResetDataBlob == null)
            {
                HandleTestError("Installationen korrupt - saknar factoryresetblob. Kontakta utvecklingsavdelningen.");
                return false;
            }

            if (!_driver.FactoryReset(factoryResetDataBlob))
            {
                HandleTestError("Systemåterställningen misslyckades. Enheten kan INTE skickas till kund i detta skick");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wait until the user has pressed the test passed button.
        /// and then start with the automatic tests
        /// </summary>
        private void ManualTestPassed()
        {
            CurrentTestItem.ManualTestStatus = TestStatus.Passed;
            DoAutomaticTestAndFactoryReset();
        }

        private void DoAutomaticTestAndFactoryReset()
        {
            // True means the operator cancelled and the item is already stored and closed, so
            // nothing more may touch it.
            if (ReconnectToReader())
            {
                return;
            }
            DoAutomaticTests();
            // The reset runs whether or not the automatic checks passed.
            bool resetStatus = FactoryReset();
            CurrentTestItem.ResetStatus = resetStatus ? TestStatus.Passed : TestStatus.Failed;
            VerifySaveAndCloseTest();
        }

        private bool ReconnectToReader()
        {
            // The result is inverted: true means aborted. The loop never connects by itself; it
            // re-checks IsConnected after each OK, and in this class only the paths started by
            // ReaderArrived call Connect.
            while (!_driver.IsConnected)
            {
                if (MessageBox.Show("Enheten ej ansluten. \n\nTa ur och sätt i USB-kabeln. Tryck sedan OK.",
                        "Återanslutning", MessageBoxButton.OKCancel, MessageBoxImage.Hand) == MessageBoxResult.Cancel)
                {
                    HandleTestError("Test avbrutet av användaren");
                    VerifySaveAndCloseTest();
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Performs automatic tests on the connected device.
        /// - Check status
        /// </summary>
        private void DoAutomaticTests()
        {
            // Without a connection the method returns at once and leaves AutomaticTestStatus as it
            // was.
            if (!_driver.IsConnected) return;

            ReaderStatus readerStatus = _driver.GetStatus();
            if (readerStatus == null)
            {
                HandleTestError("Enhetens status kunde inte läsas ut");
                CurrentTestItem.AutomaticTestStatus = TestStatus.Failed;
                return;
            }
            // Each failed flag only appends a message, and the operator sees a single summary
            // dialog below.
            if (!readerStatus.FirmwareValid)
            {
                CurrentTestItem.TestErrors.Add("Firmware saknas är korrupt.\n\nFirmwareValid=false");
            }

            if (!readerStatus.IsFirmwareChecksumOk)
            {
                CurrentTestItem.TestErrors.Add("Firmware är korrupt.\n\nIsFirmwareChecksumOk=false");
            }

            if (!readerStatus.IsTimeValid)
            {
                CurrentTestItem.TestErrors.Add("Enheten har tappat tiden\n\nIsTimeValid=false");
            }

            if (!readerStatus.IsDeployed)
            {
                CurrentTestItem.TestErrors.Add("Enheten är inte driftsatt vilket den måste vara.\n\nIsDeployed=false");
            }

            // The count includes errors added by earlier steps, so those also fail the automatic
            // test.
            if (CurrentTestItem.TestErrors.Count > 0)
            {
                // HandleTestError adds this summary to TestErrors too. Example: if only
                // IsTimeValid is false, one error is added and the status becomes Failed.
                HandleTestError("Automatiskt test misslyckades\n\nTitta i loggen för att se de exakta felen.");
                CurrentTestItem.AutomaticTestStatus = TestStatus.Failed;
            }
            else
            {
                CurrentTestItem.AutomaticTestStatus = TestStatus.Passed;
            }
        }

        /// <summary>
        /// Wait until the user has pressed the test failed button.
        /// and perform factory reset 
        /// </summary>
        private void ManualTestFailed()
        {
            CurrentTestItem.ManualTestStatus = TestStatus.Failed;
            // The error is added before reconnecting, so it is kept even if the operator cancels.
            CurrentTestItem.TestErrors.Add("Det manuella testet är inte godkänt");
            if (ReconnectToReader()) return;
            // The reset result is not stored in ResetStatus; a failure still shows its own dialog
            // through HandleTestError.
            FactoryReset();
            VerifySaveAndCloseTest();
        }

        /// <summary>
        /// When a test has failed, this method handles the errors.
        /// 
        /// Adds the error to the current test item and displays the error message.
        /// </summary>
        /// <param name="error"> Errormessage to display </param>
        private void HandleTestError(string error)
        {
            // Needs a current item; the modal dialog holds up the calling step until it is
            // acknowledged.
            CurrentTestItem.TestErrors.Add(error);
            MessageBox.Show(error, "Test misslyckades", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        #endregion
        private static System.Security.SecureString GetPasswordForTest()
        {
            // The stored data is opened with the setting TestDataPassword.
            var secureString = new System.Security.SecureString();
            // Builds a new SecureString on every call; AppSettings returns null for a missing key,
            // which makes foreach throw.
            foreach (char c in System.Configuration.ConfigurationManager.AppSettings["TestDataPassword"]) secureString.AppendChar(c);
            return secureString;
        }
    }
}
