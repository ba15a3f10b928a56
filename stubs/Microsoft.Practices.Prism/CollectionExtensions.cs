// Replaces Prism 4's Microsoft.Practices.Prism.CollectionExtensions (AddRange on collections).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, so an observable collection raises one change per item.
        /// </summary>
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
            return collection;
        }
    }
}
