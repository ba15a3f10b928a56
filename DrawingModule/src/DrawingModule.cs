/*
 * Registers the drawing views with the Unity container and attaches views to two regions. Once
 * Initialize runs, the views can be reached by region navigation by name, and they are created
 * when their regions appear.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace DaldaLia.M5.Desktop
{
    public class DrawingModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public DrawingModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }
        
        public void Initialize()
        {            
            // These name registrations let a navigation request such as "DrawingsView" resolve to
            // a view instance.
            _container.RegisterType<object, EditDrawingView>("EditDrawingView");
            _container.RegisterType<object, DrawingsView>("DrawingsView");
            _regionManager.RegisterViewWithRegion("DrawingsRegion",() =>
            {
                return _container.Resolve<DrawingsView>();
            });
            _regionManager.RegisterViewWithRegion("DrawingsSelectionRegion", () =>
            {
                return _container.Resolve<DrawingsSelectionView>();
            });
        }
    }
}
