// Replaces Prism 4's region navigation types (Microsoft.Practices.Prism.Regions): IRegion, IRegionNavigationService,
// NavigationContext, INavigationAware, IConfirmNavigationRequest, IRegionMemberLifetime.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }

        /// <summary>
        /// Data the views of the region share, e.g. handed from the view navigated from to the one navigated to.
        /// </summary>
        object Context { get; set; }
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, Uri uri)
        {
            NavigationService = navigationService;
            Uri = uri;
        }

        public IRegionNavigationService NavigationService { get; private set; }

        public Uri Uri { get; private set; }
    }

    /// <summary>
    /// Implemented by a view or its DataContext to take part in navigation.
    /// </summary>
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        /// <summary>
        /// True when this view, already in the region, is to be shown again rather than a new one built.
        /// </summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        /// <summary>
        /// Calls the callback with true to let navigation go on, with false to stay.
        /// </summary>
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public interface IRegionMemberLifetime
    {
        /// <summary>
        /// False: the view leaves the region when another is shown in its place.
        /// </summary>
        bool KeepAlive { get; }
    }
}
