using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DaldaLia.M5.Resources
{
    /// <summary>
    /// An observable collection that worker threads read while the UI thread changes it: changes run under one
    /// lock, and enumerating (LINQ, foreach) walks a copy taken under that lock.
    /// </summary>
    public class ConcurrentObservableCollection<T> : ObservableCollection<T>, IEnumerable<T>
    {
        private readonly object _lock = new object();

        protected override void InsertItem(int index, T item)
        {
            lock (_lock) base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            lock (_lock) base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            lock (_lock) base.SetItem(index, item);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (_lock) base.MoveItem(oldIndex, newIndex);
        }

        protected override void ClearItems()
        {
            lock (_lock) base.ClearItems();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            lock (_lock) return new List<T>(Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }
    }
}
