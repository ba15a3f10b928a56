// Replaces System.Windows.Interactivity.Behavior<T>: a behaviour attached to one element of type T.
using System;
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            // Attaching again to the same element throws here, whereas the library's Behavior
            // ignores it.
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behaviour is attached already.");
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
