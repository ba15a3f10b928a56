// Replaces Prism 4's Region with its ContentControl / Selector / ItemsControl adapters and its navigation service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Unity;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The views shown in one host control: a ContentControl shows the active view, an ItemsControl all of them (a
    /// Selector selects the active one).
    /// </summary>
    public class Region : IRegion, IRegionNavigationService
    {
        private readonly FrameworkElement _host;
        private readonly IUnityContainer _container;
        private readonly List<object> _views = new List<object>();

        public Region(string name, FrameworkElement host, IUnityContainer container)
        {
            if (!(host is ContentControl) && !(host is ItemsControl))
                throw new InvalidOperationException("A region host must be a ContentControl or an ItemsControl: " + name);
            Name = name;
            _host = host;
            _container = container;
        }

        public string Name { get; private set; }

        public object Context { get; set; }

        IRegion IRegionNavigationService.Region => this;

        public IEnumerable<object> Views => _views;

        public object ActiveView { get; private set; }

        /// <summary>
        /// Adds the view; the first view of the region becomes active.
        /// </summary>
        public void Add(object view)
        {
            if (_views.Contains(view)) return;
            _views.Add(view);
            if (_host is ItemsControl itemsControl)
                itemsControl.Items.Add(view);
            if (ActiveView == null)
                Activate(view);
        }

        public void Remove(object view)
        {
            _views.Remove(view);
            if (_host is ItemsControl itemsControl)
                itemsControl.Items.Remove(view);
            if (ActiveView == view)
            {
                ActiveView = null;
                if (_host is ContentControl contentControl)
                    contentControl.Content = null;
            }
        }

        /// <summary>
        /// Shows the view; the view shown before leaves the region unless it keeps itself alive.
        /// </summary>
        public void Activate(object view)
        {
            var previous = ActiveView;
            ActiveView = view;
            if (_host is ContentControl contentControl)
                contentControl.Content = view;
            else if (_host is Selector selector)
                selector.SelectedItem = view;
            if (previous != null && previous != view && !KeepAlive(previous))
                Remove(previous);
        }

        /// <summary>
        /// Shows the view named by the URI (its type name, or the name it is registered under as object in the
        /// container), reusing a view of the region that accepts to be the target. The active view (and its
        /// DataContext) may refuse through IConfirmNavigationRequest; it is told OnNavigatedFrom before the target
        /// is built, the target OnNavigatedTo once it is shown.
        /// </summary>
        public void RequestNavigate(Uri source)
        {
            var context = new NavigationContext(this, source);
            var targetName = source.OriginalString.Split('?')[0];
            var confirmers = Participants<IConfirmNavigationRequest>(ActiveView).ToList();
            Confirm(confirmers, 0, context, () => Navigate(context, targetName));
        }

        private void Confirm(IList<IConfirmNavigationRequest> confirmers, int index, NavigationContext context, Action navigate)
        {
            if (index == confirmers.Count)
            {
                navigate();
                return;
            }
            confirmers[index].ConfirmNavigationRequest(context, canNavigate =>
            {
                if (canNavigate) Confirm(confirmers, index + 1, context, navigate);
            });
        }

        private void Navigate(NavigationContext context, string targetName)
        {
            foreach (var aware in Participants<INavigationAware>(ActiveView))
                aware.OnNavigatedFrom(context);

            var view = _views.FirstOrDefault(v => (v.GetType().Name == targetName || v.GetType().FullName == targetName)
                && Participants<INavigationAware>(v).All(aware => aware.IsNavigationTarget(context)));
            if (view == null)
            {
                view = _container.Resolve<object>(targetName);
                Add(view);
            }
            Activate(view);

            foreach (var aware in Participants<INavigationAware>(view))
                aware.OnNavigatedTo(context);
        }

        private static bool KeepAlive(object view)
        {
            return Participants<IRegionMemberLifetime>(view).All(lifetime => lifetime.KeepAlive);
        }

        /// <summary>
        /// The view and then its DataContext, those of them that implement T.
        /// </summary>
        private static IEnumerable<T> Participants<T>(object view) where T : class
        {
            if (view is T viewItself)
                yield return viewItself;
            if ((view as FrameworkElement)?.DataContext is T dataContext && !ReferenceEquals(dataContext, view))
                yield return dataContext;
        }
    }
}
