/*
 * Loads the drawings from a provider once, at construction, into an observable list and offers the
 * selected drawing as drag data, so a view can start a copy drag from its current selection.
 * Dispose releases the references the view model holds.
 */
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.Desktop
{
    public class DrawingsSelectionViewModel : NotificationObject, IDisposable
    {
        IDrawingProvider _drawingProvider;

        public ObservableCollection<DrawingModel> Drawings { get; private set; }

        public DrawingModel SelectedDrawing { get; set; }
        public IDragSource DragSource { get; set; }

        public DrawingsSelectionViewModel(IDrawingProvider drawingProvider)
        {
            _drawingProvider = drawingProvider;
            // The collection copies the provider's sequence at this point, so later changes on the
            // provider side do not appear here.
            Drawings = new ObservableCollection<DrawingModel>(_drawingProvider.GetDrawings());
            DragSource = new DragSource<DrawingsSelectionViewModel>(GetDragEffects, GetDragData);
        }

        private object GetDragData(DrawingsSelectionViewModel viewModel, Point mouseLocation)
        {
            if(viewModel == null)
                return null;
            return viewModel.SelectedDrawing;
        }

        /// <summary>
        /// With nothing selected the drag is refused; otherwise only copying is offered.
        /// </summary>
        private DragDropEffects GetDragEffects(DrawingsSelectionViewModel viewModel)
        {
            if (viewModel.SelectedDrawing == null)
                return DragDropEffects.None;
            return DragDropEffects.Copy;
        }

        public void Dispose()
        {
            // After this call Drawings and DragSource are null, so anything still reading them
            // must handle null.
            _drawingProvider = null;
            Drawings = null;
            SelectedDrawing = null;
            DragSource = null;
        }
    }
}
