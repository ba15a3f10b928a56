/*
 * Registers the camera selection view with the "CamerasSelectionRegion" region. The factory
 * resolves a new view from the Unity container when the region asks for it, so the container
 * supplies the view model that the view's constructor takes.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace DaldaLia.M5.Desktop
{
    public class CamerasModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public CamerasModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("CamerasSelectionRegion", () => _container.Resolve<CameraSelectionView>());
        }
    }
}
