using System;
using System.IO;
using System.Linq;
using ApplicationConfiguration;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Moq;
using Xunit;

namespace Desktop.Tests
{
    /// <summary>
    /// 018: the systems shown at logon, kept in SelectedRcardSystems.xml, and their configuration.
    /// </summary>
    public class LogonSettingsTests : IDisposable
    {
        private const string Service1 = "net.tcp://srv1:8090/RcardServices/RcardService";
        private const string Service2 = "net.tcp://srv2:8090/RcardServices/RcardService";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "DesktopTests" + Guid.NewGuid().ToString("N"));

        private UserSecuritySettings NewSettings()
        {
            var configuration = new Mock<IApplicationConfiguration>();
            configuration.Setup(c => c.UserSettingsDirectory).Returns(_folder);
            var settings = new UserSecuritySettings(configuration.Object);
            settings.LoadSelectedSystems();
            return settings;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedSystemsAndLastChoiceAreReadBackSelected()
        {
            var settings = NewSettings();
            Assert.Empty(settings.SelectedRcardSystems);
            settings.SelectedRcardSystems.Add(new RcardSystemInfo(Service1, "5.1.0.0", new RcardSystemModel { SystemName = "Main" }, "id1"));
            // A system whose version and identity are not known yet is still saved.
            settings.SelectedRcardSystems.Add(new RcardSystemInfo(Service2, null, new RcardSystemModel { SystemName = "Other" }, null));
            settings.ServerName = "srv1";
            settings.LastServerName = "srv1";
            settings.LastSystemName = "Main";
            settings.SaveSelectedSystem();

            var read = NewSettings();
            Assert.Equal(new[] { "srv1", "srv1", "Main" }, new[] { read.ServerName, read.LastServerName, read.LastSystemName });
            Assert.Equal(new[] { "Main|srv1|5.1.0.0|id1|True", "Other|srv2|||True" },
                read.SelectedRcardSystems.Select(s => $"{s.SystemName}|{s.ServerName}|{s.ServiceVersion}|{s.Identity}|{s.IsSelected}"));
        }

        [Fact]
        public void SearchingTheNetworkAddsTheFoundSystemsUnticked()
        {
            var settings = NewSettings();
            settings.SelectedRcardSystems.Add(new RcardSystemInfo(Service1, "5.0.0.0", new RcardSystemModel { SystemName = "Main" }, ""));
            settings.SaveSelectedSystem();
            settings = NewSettings();

            var failing = new RcardServiceModel("net.tcp://down:8090/RcardServices/RcardService");
            var service1 = new RcardServiceModel(Service1);
            var service2 = new RcardServiceModel(Service2, "srv2.example");
            var provider = new Mock<IProvider>();
            provider.Setup(p => p.FindRcardServicesOnNetwork()).Returns(new[] { failing, service1, service2 });
            provider.Setup(p => p.GetRcardSystems(failing)).Throws(new TimeoutException());
            provider.Setup(p => p.GetRcardSystems(service1)).Returns(new[] { new RcardSystemModel { SystemName = "MAIN" } });
            provider.Setup(p => p.GetRcardSystems(service2)).Returns(new[] { new RcardSystemModel { SystemName = "Second" }, new RcardSystemModel { SystemName = "Third" } });
            provider.Setup(p => p.GetServiceVersion(It.IsAny<RcardServiceModel>())).Returns(new Version(5, 2, 0, 0));
            var viewModel = new ConfigureSystemsViewModel(new OutputWindowLogger(), provider.Object, Mock.Of<IWaitCursor>(), settings, Mock.Of<ILanguageService>());

            viewModel.FindSystemsOnNetworkCommand.Execute(null);
            // (Closing the window, which saves the ticked ones, is not run here: under Mono its lambda shares a
            // compiler-made class with one that names WPF's Window.)
            // A service that fails does not stop the others; a system already listed (by address and name, in any
            // case) only gets the service's new version; new systems come unticked.
            Assert.Equal(new[] { "Main|5.2.0.0|True", "Second|5.2.0.0|False", "Third|5.2.0.0|False" },
                viewModel.RcardSystems.Select(s => $"{s.SystemName}|{s.ServiceVersion}|{s.IsSelected}"));
        }
    }
}
