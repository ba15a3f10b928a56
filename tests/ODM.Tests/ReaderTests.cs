/*
 * Drives NoKeyUnitDriver over the USB HID controller against a StandInReader set as the current
 * device. The first-generation test covers clock, deploy, update, start, identify after reconnect,
 * log upload and factory reset. The second-generation test covers the extended status and commands
 * that name a slot. A third test shows firmware loading accepts only the reader's own unit type,
 * and a fourth uses a driver with no device. Plug sets the static StandInReader.Current before the
 * controller searches, so each test plugs its reader before using the driver, and Reconnect starts
 * a new session on the same reader.
 */
using System;
using System.Linq;
using DaldaLia.M5.ODM.USB;
using DaldaLia.M5.ODM.USB.MessageData;
using DaldaLia.M5.ODM.USB.USBController;
using NoKeyReaderStandIn;
using SystemResources;
using Xunit;

namespace ODM.Tests
{
    /// <summary>
    /// The ODM's driver against the reader stand-in, reached through the USB HID controller as a plugged-in reader.
    /// One class, so that the one reader on the cable is not shared by tests running at once.
    /// </summary>
    public class ReaderTests
    {
        /// <summary>
        /// Each blob uses its own seed, so no blob can pass for another; byte i is seed * 31 + i,
        /// so Identity starts 31, 32, 33.
        /// </summary>
        private static readonly byte[] Identity = StoreHelper.Blob(1, 40);
        private static readonly byte[] Deployment = StoreHelper.Blob(2, 70);
        private static readonly byte[] Settings = StoreHelper.Blob(3, 100);
        private static readonly byte[] LogRequest = StoreHelper.Blob(4, 16);
        private static readonly byte[] Reset = StoreHelper.Blob(5, 33);
        private static readonly byte[] Key = StoreHelper.Blob(6, 16);

        private static NoKeyUnitDriver Plug(StandInReader reader)
        {
            // The controller finds its device through this static, so it has to be set before
            // RefreshConnectedDevice runs.
            StandInReader.Current = reader;
            var controller = new UsbHidDeviceController(StoreHelper.Logger);
            UsbHidDeviceInfo arrived = null;
            // The handler captures the device reported on arrival; if the event does not fire,
            // arrived stays null and the checks below fail.
            controller.ConnectedDeviceChanged += (sender, e) => arrived = controller.ConnectedUsbHidDevice;
            controller.RefreshConnectedDevice(true);
            Assert.True(controller.IsConnected);
            Assert.StartsWith("stand-in:", arrived.DevicePath);
            var driver = new NoKeyUnitDriver(StoreHelper.Logger);
            Assert.True(driver.Connect(arrived));
            return driver;
        }

        private static void Reconnect(NoKeyUnitDriver driver)
        {
            driver.Disconnect();
            // A new controller finds the same StandInReader again, so the reader's stored state
            // carries over into the new session.
            Assert.True(driver.Connect(new UsbHidDeviceController(StoreHelper.Logger).RefreshAndGet()));
        }

        [Fact]
        public void A_first_generation_reader_is_deployed_updated_with_its_log_read_its_clock_set_and_reset()
        {
            var reader = new StandInReader { Key = Key, Iv = new byte[16] };
            var driver = Plug(reader);
            var status = driver.GetStatus();
            Assert.False(status.UseStatusExt1);
            Assert.False(status.IsDeployed);
            // A fresh reader starts undeployed at address 1 and uses the plain status rather than
            // the extended one.
            Assert.Equal((ushort)1, status.Address);

            // The clock is set one hour behind, which is why the time difference is expected
            // between 59 and 61 minutes.
            Assert.True(driver.SetSystemTime(new RealTimeClockData(DateTime.Now.Subtract(TimeSpan.FromHours(1)))));
            Assert.True(driver.DeployDevice(Deployment));
            Assert.True(driver.UpdateDevice(Settings));
            Assert.True(driver.StartApplication());
            // After StartApplication the reader holds exactly the deployment and settings blobs
            // that were sent.
            Assert.Equal(Deployment, reader.DeploymentData);
            Assert.Equal(Settings, reader.UpdateData);
            status = driver.GetStatus();
            Assert.True(status.IsDeployed && status.IsTimeValid && status.FirmwareValid && status.IsFirmwareChecksumOk);
            Assert.InRange(status.LocalDateTimeDiff.TotalMinutes, 59, 61);

            // A deployed reader takes nothing from a new session before it is identified.
            Reconnect(driver);
            // Before Identify the reader aborts the command, and the exception names the message
            // type it refused.
            var aborted = Assert.Throws<CommunicationAbortedException>(() => driver.SetSystemTime(new RealTimeClockData(DateTime.Now)));
            Assert.Equal(MessageType.SetRealTimeClock, aborted.AbortedMessageType);
            Reconnect(driver);
            // Identify is sent first in a new session, after which the settings update is accepted
            // again.
            Assert.True(driver.Identify(Identity));
            Assert.True(driver.UpdateDevice(Settings));
            int logLength;
            // Five events of 8 bytes: a 14-byte header and blocks of 10 + 22 and 10 + 18 bytes; encrypted, the header
            // takes 32 bytes and the blocks 64.
            var log = driver.UploadLogData(LogRequest, out logLength);
            Assert.Equal(14 + 32 + 28, logLength);
            Assert.Equal(32 + 64, log.Length);
            // A second upload with the same request is expected to return an empty array and a
            // length of 0.
            Assert.Empty(driver.UploadLogData(LogRequest, out logLength));
            Assert.Equal(0, logLength);

            var clock = new DateTime(2030, 5, 1, 12, 0, 0);
            Assert.True(driver.SetSystemTime(new RealTimeClockData(clock, true)));
            // The device time read back must be between zero and five seconds after the clock that
            // was set.
            Assert.InRange((driver.GetStatus().DeviceDateTime - clock).TotalSeconds, 0, 5);

            Assert.True(driver.FactoryReset(Reset));
            Assert.False(driver.GetStatus().IsDeployed);
            // Factory reset clears both the deployed flag in the status and the reader's stored
            // deployment blob.
            Assert.Null(reader.DeploymentData);
        }

        [Fact]
        public void A_second_generation_reader_takes_its_identity_slot_at_deployment_and_waits_for_the_application()
        {
            // Address 17 is expected back as the unit number in the extended status.
            var reader = new StandInReader { SecondGeneration = true, Address = 17, Key = Key, Iv = new byte[16] };
            var driver = Plug(reader);
            Assert.True(driver.GetStatus().UseStatusExt1);
            var ext1 = driver.GetStatusExt1();
            Assert.Equal(1, ext1.ProtocolVersion);
            Assert.Equal(135, ext1.UnitType);
            Assert.Equal((ushort)17, ext1.UnitNumber);
            Assert.True(ext1.IsFactoryResetCompleted);
            var properties = driver.GetDeviceProperties(0);
            Assert.Equal(1, properties.DeviceCount);
            Assert.Equal((ushort)130, properties.FirmwareVersion);
            Assert.True(properties.IsFirmwareOk);

            // Deploying to slot 1 fails until that slot has been identified.
            Assert.False(driver.DeployDeviceGen2(Deployment, 1));
            Assert.True(driver.IdentifyGen2(Identity, 1));
            Assert.True(driver.SetSystemTime(new RealTimeClockData(DateTime.Now)));
            Assert.True(driver.DeployDeviceGen2(Deployment, 1));
            Assert.True(driver.UpdateDeviceGen2(Settings, 1));
            // Second-generation deployment stays pending until StartApplication, then reports
            // completed.
            Assert.True(driver.GetStatusExt1().IsDeployPending);
            Assert.True(driver.StartApplication());
            Assert.True(driver.GetStatusExt1().IsDeployCompleted);
            Assert.True(driver.GetDeviceRtcTime().IsTimeValid);

            Reconnect(driver);
            // After a reconnect, an identify is refused if it names slot 0 or sends the settings
            // blob. An update sent before identify is refused, as is one to slot 0 after it.
            Assert.False(driver.IdentifyGen2(Identity, 0));
            Assert.False(driver.IdentifyGen2(Settings, 1));
            Assert.False(driver.UpdateDeviceGen2(Settings, 1));
            Assert.True(driver.IdentifyGen2(Identity, 1));
            Assert.False(driver.UpdateDeviceGen2(Settings, 0));
            int logLength;
            var log = driver.UploadLogDataGen2(LogRequest, out logLength, 1);
            // Only the shape of the log is checked: more than the 14-byte header, and encrypted
            // data in whole 16-byte blocks.
            Assert.True(logLength > 14);
            Assert.Equal(0, log.Length % 16);

            Assert.True(driver.FactoryResetGen2(Reset, 1));
            // Like deployment, the second-generation reset stays pending until StartApplication.
            Assert.True(driver.GetStatusExt1().IsFactoryResetPending);
            Assert.True(driver.StartApplication());
            Assert.True(driver.GetStatusExt1().IsFactoryResetCompleted);
        }

        [Fact]
        public void Firmware_of_the_reader_type_is_loaded_and_other_firmware_leaves_the_reader_without_one()
        {
            var reader = new StandInReader();
            var driver = Plug(reader);

            // 0x80 is the unit type the default StandInReader is expected to accept; its version
            // bytes 31 and 1 are read back as 131.
            Assert.True(driver.UpdateFirmware(Firmware(0x80)));
            Assert.True(driver.StartApplication());
            var status = driver.GetStatus();
            Assert.Equal((ushort)131, status.FirmwareVersion);
            Assert.True(status.FirmwareValid);

            // Firmware for another unit type is refused, and the reader then reports no valid
            // firmware and a bad checksum instead of keeping the earlier image.
            Assert.False(driver.UpdateFirmware(Firmware(0x87)));
            status = driver.GetStatus();
            Assert.False(status.FirmwareValid);
            Assert.False(status.IsFirmwareChecksumOk);
        }

        [Fact]
        public void Without_a_reader_nothing_connects_and_nothing_is_read()
        {
            var driver = new NoKeyUnitDriver(StoreHelper.Logger);
            // Connect with null returns false rather than throwing, and the driver then gives a
            // null status and refuses to start.
            Assert.False(driver.Connect(null));
            Assert.False(driver.IsConnected);
            Assert.Null(driver.GetStatus());
            Assert.False(driver.StartApplication());
        }

        /// <summary>
        /// A .bff file: 32-byte header (unit type, software version 31 + 1 * 100, CRC-32 of the image) and a 100-byte image.
        /// </summary>
        private static byte[] Firmware(byte unitType)
        {
            var image = StoreHelper.Blob(7, 100);
            // The 32 header bytes come first and the image after them, so the CRC written at
            // offset 28 covers the image alone.
            var file = new byte[32].Concat(image).ToArray();
            file[7] = unitType;
            file[10] = 31;
            file[11] = 1;
            Array.Copy(BitConverter.GetBytes(Crc32.CalculateCrc(image)), 0, file, 28, 4);
            return file;
        }
    }

    internal static class ControllerExtensions
    {
        /// <summary>
        /// Refreshes with false and returns whatever device the controller now sees, which can be
        /// null.
        /// </summary>
        public static UsbHidDeviceInfo RefreshAndGet(this UsbHidDeviceController controller)
        {
            controller.RefreshConnectedDevice(false);
            return controller.ConnectedUsbHidDevice;
        }
    }
}
