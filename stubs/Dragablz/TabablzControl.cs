// Replaces Dragablz's TabablzControl, InterTabController, IInterTabClient, INewTabHost<T>, NewTabHost<T> and
// TabEmptiedResponse. Tabs are not torn off here: the controller and client are only held for the program's code.
using System.Windows;
using System.Windows.Controls;

namespace Dragablz
{
    public enum TabEmptiedResponse
    {
        DoNothing,
        CloseWindowOrLayoutBranch
    }

    /// <summary>
    /// Makes the window that takes a torn-off tab, and says what happens to a window whose last tab left.
    /// </summary>
    public interface IInterTabClient
    {
        INewTabHost<Window> GetNewHost(IInterTabClient interTabClient, object partition, TabablzControl source);
        TabEmptiedResponse TabEmptiedHandler(TabablzControl tabControl, Window window);
    }

    public interface INewTabHost<out TElement> where TElement : FrameworkElement
    {
        TElement Container { get; }
        TabablzControl TabablzControl { get; }
    }

    public class NewTabHost<TElement> : INewTabHost<TElement> where TElement : FrameworkElement
    {
        public NewTabHost(TElement container, TabablzControl tabablzControl)
        {
            Container = container;
            TabablzControl = tabablzControl;
        }

        public TElement Container { get; private set; }
        public TabablzControl TabablzControl { get; private set; }
    }

    public class InterTabController : FrameworkElement
    {
        public static readonly DependencyProperty InterTabClientProperty = DependencyProperty.Register(
            "InterTabClient", typeof(IInterTabClient), typeof(InterTabController), new PropertyMetadata(null));

        public IInterTabClient InterTabClient
        {
            get { return (IInterTabClient)GetValue(InterTabClientProperty); }
            set { SetValue(InterTabClientProperty, value); }
        }
    }

    public class TabablzControl : TabControl
    {
        public static readonly DependencyProperty InterTabControllerProperty = DependencyProperty.Register(
            "InterTabController", typeof(InterTabController), typeof(TabablzControl), new PropertyMetadata(null));

        public InterTabController InterTabController
        {
            get { return (InterTabController)GetValue(InterTabControllerProperty); }
            set { SetValue(InterTabControllerProperty, value); }
        }
    }
}
