/*
 * A Prism module that keeps the Unity container and region manager passed to its constructor in
 * read-only fields; its Initialize method has an empty body.
 */
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using DaldaLia.M5.LoggingContract;

namespace DaldaLia.M5.Desktop
{
    public class LogonModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public LogonModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        #region IModule Members

        public void Initialize()
        {
        }

        #endregion
    }
}
