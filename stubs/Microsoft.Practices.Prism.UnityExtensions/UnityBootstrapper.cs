// Replaces Prism 4's Microsoft.Practices.Prism.UnityExtensions.UnityBootstrapper, on the served Unity 5 container.
using System;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    /// <summary>
    /// Starts a program in Prism's order: module catalog, container, shell, then the modules.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        protected IUnityContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        protected IModuleCatalog ModuleCatalog { get; private set; }

        /// <summary>
        /// The modules are initialised even when CreateShell gave no shell.
        /// </summary>
        public void Run()
        {
            ModuleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog();
            Container = new UnityContainer();
            ConfigureContainer();
            // The region manager exists before the shell, so the regions that the shell's XAML names are kept.
            Container.Resolve<IRegionManager>();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
            InitializeModules();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance(ModuleCatalog);
            RegisterTypeIfMissing(typeof(IRegionManager), typeof(RegionManager), true);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Builds each module through the container, in catalog order, and initialises it.
        /// </summary>
        protected virtual void InitializeModules()
        {
            foreach (var module in ModuleCatalog.Modules)
                ((IModule)Container.Resolve(module.ModuleType)).Initialize();
        }

        /// <summary>
        /// Registers fromType to toType unless fromType is registered already. A singleton is registered under
        /// toType itself with fromType mapped to it, so resolving either gives the one instance, as with the
        /// Unity 2 that Prism 4 used (Unity 5 would otherwise build a new toType for each direct resolve).
        /// </summary>
        protected void RegisterTypeIfMissing(Type fromType, Type toType, bool registerAsSingleton)
        {
            if (Container.IsRegistered(fromType))
                return;
            if (!registerAsSingleton)
            {
                Container.RegisterType(fromType, toType);
                return;
            }
            if (!Container.IsRegistered(toType))
                Container.RegisterType(toType, new ContainerControlledLifetimeManager());
            if (fromType != toType)
                Container.RegisterType(fromType, toType);
        }
    }
}
