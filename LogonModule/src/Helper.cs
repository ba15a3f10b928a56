/*
 * Makes an ObservableCollection re-announce each item by removing it and inserting it at the same
 * index, so bound lists redraw items whose properties changed.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace DaldaLia.M5.Desktop
{
    internal static class Helper
    {
        public static void Refresh<T>(this ObservableCollection<T> collection)
        {
            if (collection == null || collection.Count == 0) return;

            foreach (var item in collection.ToList())
            {
                var index = collection.IndexOf(item);
                collection.Remove(item);
                collection.Insert(index, item);
            }
        }
    }
}
