using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The attendance-area module of the Drawings catalog: the list of attendance areas to drag onto a drawing, in
    /// the editor's region "AttendanceAreasSelectionRegion" (the region name is ours, after the other lists').
    /// </summary>
    public class AttendanceAreaModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public AttendanceAreaModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("AttendanceAreasSelectionRegion", () => _container.Resolve<AttendanceAreaSelectionView>());
        }
    }
}
