using System.Linq;
using DaldaLia.M5.Desktop;
using DaldaLia.M5.Desktop.ViewModels;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.OutputWindowLogging;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using Moq;
using SystemResources;
using Xunit;

namespace Desktop.Tests
{
    /// <summary>
    /// 034: the device and alarm-system trees, loaded from the service node by node as they are expanded: the rules
    /// that the stand-in data does not reach (the walk down both trees on the service is in RcardService.Tests).
    /// </summary>
    public class SystemTreeTests
    {
        private readonly Mock<IProvider> _provider = new Mock<IProvider>();
        private readonly IWaitCursor _waitCursor = Mock.Of<IWaitCursor>();

        public SystemTreeTests()
        {
            _provider.Setup(p => p.GetChildRelation(It.IsAny<BaseModel>(), It.IsAny<ChildRelationObjectTypes>()))
                .Returns(new ChildRelationModel { HasChildren = true });
        }

        private static TreeViewItemViewModel Expand(TreeViewItemViewModel node, int child)
        {
            var found = node.Children[child];
            found.IsExpanded = true;
            return found;
        }

        [Fact]
        public void DeviceTreeLoadsLazilySubCentralUnitsFirstAndTerminalBusUnits()
        {
            var domain = new DomainModel { Id = 1, Name = "Domain" };
            var connection = new CentralUnitConnectionModel { Id = 2, Name = "Connection" };
            var centralUnit = new CentralUnitModel { Id = 3, Name = "Central" };
            var subUnit = new CentralUnitModel { Id = 4, Name = "Sub" };
            var unit = new UnitLiteModel { Id = 5, Name = "Door" };
            var busUnit = new TerminalBusUnitModel { Name = "Reader" };
            _provider.Setup(p => p.GetChildRelation(subUnit, ChildRelationObjectTypes.CentralUnitUnit)).Returns(new ChildRelationModel());
            _provider.Setup(p => p.GetCentralUnitConnections(domain)).Returns(new[] { connection });
            _provider.Setup(p => p.GetCentralUnits(2)).Returns(new[] { centralUnit });
            _provider.Setup(p => p.GetCentralUnits(centralUnit)).Returns(new[] { subUnit });
            _provider.Setup(p => p.GetUnits(3)).Returns(new[] { unit });
            _provider.Setup(p => p.GetTerminalBusUnits(5)).Returns(new[] { busUnit });

            TreeViewItemViewModel root = new DomainViewModel(_provider.Object, domain, _waitCursor);
            // Nothing below the root is asked for before it is expanded.
            _provider.Verify(p => p.GetCentralUnitConnections(It.IsAny<DomainModel>()), Times.Never());
            root.IsExpanded = true;
            var central = Expand(Expand(root, 0), 0);
            // Sub-central units come before the units; one without children loads nothing.
            Assert.Equal(new object[] { subUnit, unit }, central.Children.Select(c => c.GetModelObject()));
            Assert.Empty(Expand(central, 0).Children);
            Assert.Same(busUnit, Expand(central, 1).Children.Single().GetModelObject());
        }

        [Fact]
        public void AlarmTreeListsOnlySystemsAndAreasAndOnlyTheSystemsOwnInputs()
        {
            var domain = new DomainModel { Name = "Domain" };
            var system = new AlarmSystemModel { Name = "System", ConnectionId = 7 };
            var area = new AlarmAreaModel { Id = 10, Name = "Area" };
            var domainArea = new AlarmAreaModel { Id = 11, Name = "Loose area" };
            AlarmSectionModel Section(int address, int connectionId) =>
                new AlarmSectionModel { Name = "S" + address + "/" + connectionId, AlarmAddress = address, CentralUnitConnectionId = connectionId };
            var sections = new[] { Section(3, 7), Section(0, 8), Section(4, 8), Section(0, 7) };
            _provider.Setup(p => p.GetChildren(domain, ChildRelationObjectTypes.DbIoInfo | ChildRelationObjectTypes.AlarmAreaInfo))
                .Returns(new BaseModel[] { system, domainArea, new DomainModel() });
            _provider.Setup(p => p.GetChildren(system, ChildRelationObjectTypes.AlarmArea)).Returns(new[] { area });
            _provider.Setup(p => p.GetChildren(It.IsAny<AlarmAreaModel>(), ChildRelationObjectTypes.AlarmSectionInfo)).Returns(sections);
            var languageService = new LanguageService(new OutputWindowLogger());

            TreeViewItemViewModel root = new AlarmDomainViewModel(_provider.Object, domain, _waitCursor, languageService, new OutputWindowLogger());
            root.IsExpanded = true;
            // Only alarm systems and areas become nodes.
            Assert.Equal(new object[] { system, domainArea }, root.Children.Select(c => c.GetModelObject()));

            var systemNode = Expand(root, 0);

            // Inputs at address 0 go into one folder, placed first; inputs of another connection are left out.
            var areaNode = Expand(systemNode, 1);
            var folder = (FolderViewModel)areaNode.Children[0];
            Assert.Equal(new object[] { folder, sections[0] }, areaNode.Children.Select(c => c.GetModelObject() ?? c));
            folder.IsExpanded = true;
            Assert.Same(sections[3], folder.Children.Single().GetModelObject());

            // An area straight under the domain has no system, so none of its inputs apply.
            Assert.Empty(Expand(root, 1).Children.Where(c => c.GetModelObject() != null));
        }
    }
}
