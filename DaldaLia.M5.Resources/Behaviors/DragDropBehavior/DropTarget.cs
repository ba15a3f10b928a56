using System;
using System.Windows;

namespace DaldaLia.M5.Resources.Behaviors.DragDropBehavior
{
    /// <summary>
    /// Where dragged objects may be dropped: the effect offered for the object, and what a drop does with it
    /// (the drop point in screen coordinates).
    /// </summary>
    public interface IDropTarget
    {
        DragDropEffects GetDropEffects(object data);
        void Drop(object data, Point dropLocation);
    }

    /// <summary>
    /// A drop target for objects of type T; any other object is refused.
    /// </summary>
    public class DropTarget<T> : IDropTarget
    {
        private readonly Func<T, DragDropEffects> _getEffect;
        private readonly Action<T, Point> _drop;

        public DropTarget(Func<T, DragDropEffects> getEffect, Action<T, Point> drop)
        {
            _getEffect = getEffect;
            _drop = drop;
        }

        public DragDropEffects GetDropEffects(object data)
        {
            return data is T model ? _getEffect(model) : DragDropEffects.None;
        }

        public void Drop(object data, Point dropLocation)
        {
            if (data is T model)
                _drop(model, dropLocation);
        }
    }
}
