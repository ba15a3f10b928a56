/*
 * Prism module that plugs the two system trees into shell regions. Unity injects the container and
 * region manager. Initialize registers a factory per region name, so the container builds the
 * view, and its view model through the constructor parameter, when that region asks for content.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace DaldaLia.M5.Desktop
{
    public class SystemTreeModule : IModule
    {
        #region Fields

        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        #endregion

        #region Constructors

        public SystemTreeModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        #endregion

        #region Public Methods.

        public void Initialize()
        {
            // registrace view do regionu v shellu
            _regionManager.RegisterViewWithRegion("SystemDevicesSelectionRegion", () => _container.Resolve<SystemSelectionView>());
            // The region names must match the names the shell declares; otherwise the views are
            // never shown.
            _regionManager.RegisterViewWithRegion("AlarmSystemsSelectionRegion", () => _container.Resolve<AlarmSystemTreeControl>());
        }        

        #endregion
    }
}
