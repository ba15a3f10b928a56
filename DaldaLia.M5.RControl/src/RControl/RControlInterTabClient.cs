/*
 * Dragablz inter-tab client. When a tab is torn out, GetNewHost creates a new RControlHostWindow
 * sharing the same view model, and that window's tab container routes further drags back through
 * this client. When a window loses its last tab, the main RcontrolView stays open, while any other
 * window closes.
 */
using System.Windows;
using Dragablz;

namespace DaldaLia.M5.RControl
{
    public class RControlInterTabClient : IInterTabClient
    {
        private readonly RcontrolViewModel _rvm;
        public RControlInterTabClient(RcontrolViewModel rvm)
        {
            _rvm = rvm;
        }

        public INewTabHost<Window> GetNewHost(IInterTabClient interTabClient, object partition, TabablzControl source)
        {
            var hostWindow = new RControlHostWindow(_rvm)
            {
                TabsContainer = { InterTabController = new InterTabController { InterTabClient = this } }
            };
            return new NewTabHost<RControlHostWindow>(hostWindow, hostWindow.TabsContainer);
        }

        public TabEmptiedResponse TabEmptiedHandler(TabablzControl tabControl, Window window)
        {
            return window is RcontrolView ? TabEmptiedResponse.DoNothing : TabEmptiedResponse.CloseWindowOrLayoutBranch;
        }
    }
}
