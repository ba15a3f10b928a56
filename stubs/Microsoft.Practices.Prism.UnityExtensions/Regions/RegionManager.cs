// Replaces Prism 4's IRegionManager / RegionManager (RegisterViewWithRegion, RequestNavigate, the attached RegionName).
using System;
using System.Collections.Generic;
using System.Windows;
using Unity;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        /// <summary>
        /// The view that the delegate builds is shown in the region once the region exists.
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        /// <summary>
        /// Does nothing when no region of that name exists.
        /// </summary>
        void RequestNavigate(string regionName, Uri source);
    }

    /// <summary>
    /// Keeps the regions that XAML declares with RegionManager.RegionName and the views registered for them. The
    /// program's one region manager (made by the bootstrapper) receives the regions, also those declared before it.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static RegionManager _current;
        private static readonly List<FrameworkElement> PendingHosts = new List<FrameworkElement>();

        private readonly IUnityContainer _container;
        private readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();
        private readonly Dictionary<string, List<Func<object>>> _registeredViews = new Dictionary<string, List<Func<object>>>();

        public RegionManager(IUnityContainer container)
        {
            _container = container;
            _current = this;
            foreach (var host in PendingHosts)
                CreateRegion(GetRegionName(host), host);
            PendingHosts.Clear();
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public IRegion this[string regionName] => _regions.TryGetValue(regionName, out var region) ? region : null;

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!_registeredViews.TryGetValue(regionName, out var factories))
                _registeredViews[regionName] = factories = new List<Func<object>>();
            factories.Add(getContentDelegate);
            if (_regions.TryGetValue(regionName, out var region))
                region.Add(getContentDelegate());
            return this;
        }

        public void RequestNavigate(string regionName, Uri source)
        {
            if (_regions.TryGetValue(regionName, out var region))
                region.RequestNavigate(source);
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var host = (FrameworkElement)element;
            if (_current == null)
                PendingHosts.Add(host);
            else
                _current.CreateRegion((string)e.NewValue, host);
        }

        /// <summary>
        /// A host declared again under a name (a view built anew) takes the name over, with new views from the
        /// registered delegates.
        /// </summary>
        private void CreateRegion(string regionName, FrameworkElement host)
        {
            var region = new Region(regionName, host, _container);
            _regions[regionName] = region;
            if (_registeredViews.TryGetValue(regionName, out var factories))
                foreach (var factory in factories)
                    region.Add(factory());
        }
    }
}
