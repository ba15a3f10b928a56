using System;
using System.Linq;
using DaldaLia.M5.ODM.USB.MessageData;
using DaldaLia.M5.ODM.USB.USBController;
using DaldaLia.M5.OutputWindowLogging;
using NoKeyReaderStandIn;
using Xunit;

namespace RcardService.Tests
{
    public partial class RcardServiceTests
    {
        /// <summary>
        /// The ODM's driver deploys the stand-in reader with the service's data, reads its log and hands it to the
        /// service as the ODM's upload does; the service decodes it with the domain's key and passes the events on.
        /// </summary>
        [Fact]
        public void AReadersLogReadAfterItsDeploymentIsUploadedAndDecodedByTheService()
        {
            LogOn();
            var unit = _provider.GetOfflineUnits(1).Single();
            var data = _provider.GetOfflineUnitBinaryData(1, unit.Id, true);
            var reader = new StandInReader
            {
                Address = ushort.Parse(unit.Address),
                Key = Enumerable.Range(1, 16).Select(b => (byte)b).ToArray(),
                Iv = Enumerable.Range(0, 16).Select(b => (byte)b).ToArray()
            };
            StandInReader.Current = reader;
            var controller = new UsbHidDeviceController(new OutputWindowLogger());
            controller.RefreshConnectedDevice(false);
            var driver = new NoKeyUnitDriver(new OutputWindowLogger());
            Assert.True(driver.Connect(controller.ConnectedUsbHidDevice));
            Assert.True(driver.SetSystemTime(new RealTimeClockData(DateTime.Now)));
            Assert.True(driver.DeployDevice(data.DeploymentData));
            Assert.True(driver.UpdateDevice(data.UpdateData));
            Assert.True(driver.StartApplication());
            int logLength;
            var log = driver.UploadLogData(data.LogDataRequest, out logLength);

            _provider.SetOfflineUnitData(unit.Id, reader.Address, log, logLength, data.SyncStamp, "K", 1, 130, 2);
            Assert.Contains($"Demo: SyncOfflineUnitEventsBlob {unit.Id} {4 * 8} {data.SyncStamp}", StandIn.Commands);

            // A log that is not the unit's is refused, and the refusal reaches the caller.
            log[40] ^= 0x01;
            Assert.ThrowsAny<Exception>(() => _provider.SetOfflineUnitData(unit.Id, reader.Address, log, logLength, data.SyncStamp, "K", 1, 130, 2));
        }
    }
}
