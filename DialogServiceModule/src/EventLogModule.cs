using Microsoft.Practices.Prism.Modularity;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The event-log module of the programs' catalogs. Nothing in the tree names a view or region of it, so, as
    /// the dialog-service and logon modules, it registers nothing.
    /// </summary>
    public class EventLogModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
