using System;
using System.Windows;

namespace DaldaLia.M5.Resources.Behaviors.DragDropBehavior
{
    /// <summary>
    /// What a view model offers to drag: the effects allowed and the object handed to the drop target.
    /// </summary>
    public interface IDragSource
    {
        DragDropEffects GetDragEffects(object dataContext);
        object GetData(object dataContext, Point mouseLocation);
    }

    /// <summary>
    /// A drag source over a view model of type T (the DataContext of the element dragged from).
    /// </summary>
    public class DragSource<T> : IDragSource
    {
        private readonly Func<T, DragDropEffects> _getEffect;
        private readonly Func<T, Point, object> _getData;

        public DragSource(Func<T, DragDropEffects> getEffect, Func<T, Point, object> getData)
        {
            _getEffect = getEffect;
            _getData = getData;
        }

        public DragDropEffects GetDragEffects(object dataContext)
        {
            return dataContext is T viewModel ? _getEffect(viewModel) : DragDropEffects.None;
        }

        public object GetData(object dataContext, Point mouseLocation)
        {
            return _getData((T)dataContext, mouseLocation);
        }
    }
}
