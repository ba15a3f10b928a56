using Microsoft.Practices.Prism.Modularity;

namespace DaldaLia.M5.Desktop
{
    /// <summary>
    /// The attendance-area module of the Drawings catalog. The proxy has no call for the attendance areas and the
    /// editor no region for them, so, as the event-log module, it registers nothing.
    /// </summary>
    public class AttendanceAreaModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
