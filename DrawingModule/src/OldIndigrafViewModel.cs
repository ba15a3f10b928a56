/*
 * Holds an observable collection of objects, created empty in the constructor, for a view to bind
 * to; nothing here adds entries.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.ViewModel;

namespace DaldaLia.M5.Desktop
{
    public class OldIndigrafViewModel : NotificationObject
    {
        public ObservableCollection<object> StateWindows { get; private set; }
        public OldIndigrafViewModel()
        {
            StateWindows = new ObservableCollection<object>();
        }
    }
}
