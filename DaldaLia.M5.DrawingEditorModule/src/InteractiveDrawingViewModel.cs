/*
 * Holds one drawing and two observable lists of its item view models: all items and the selected
 * ones. Both lists start empty and are filled by callers. They are created once and never
 * replaced, so bindings to them stay valid. The covariant item interface lets items of every
 * concrete kind share one list.
 */
using System.Collections.ObjectModel;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.DrawingEditorModule
{
    /// <summary>
    /// A drawing shown in operation (an R-Control tab): the drawing and the view models of its items.
    /// </summary>
    public class InteractiveDrawingViewModel
    {
        public InteractiveDrawingViewModel(DrawingModel drawing)
        {
            Drawing = drawing;
            Items = new ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>>();
            SelectedItems = new ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>>();
        }

        public DrawingModel Drawing { get; private set; }

        public ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> Items { get; private set; }

        public ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> SelectedItems { get; private set; }

        public override string ToString()
        {
            return Drawing.Name;
        }
    }
}
