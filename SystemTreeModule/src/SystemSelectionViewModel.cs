/*
 * Builds the top level of the system-selection tree and supplies drag data for it. The constructor
 * shows the wait cursor and adds one DomainViewModel per domain from the provider. SelectedItem is
 * written by the view on each selection change. The DragSource passes the current view model to
 * GetDragEffect and GetData, which turn that selection into a Copy effect and the node's model
 * object. Dispose clears every reference when the view unloads.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DaldaLia.M5.Desktop.ViewModels;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.Desktop
{
    public class SystemSelectionViewModel : IDisposable
    {
        private IWaitCursor _waitCursor;

        public SystemSelectionViewModel(IProvider provider, IWaitCursor waitCursor)
        {
            _waitCursor = waitCursor;

            SystemTree = new ObservableCollection<DomainViewModel>();

            // bussiness objekt "táhnoucí" se (myší) při drag & dropu
            DragSource = new DragSource<SystemSelectionViewModel>(GetDragEffect, GetData);

            // Each DomainViewModel gets the same cursor, so deeper levels can show it while they
            // load.
            _waitCursor.Show();
            foreach (DomainModel domainModel in provider.GetAllDomains())
            {
                SystemTree.Add(new DomainViewModel(provider, domainModel, _waitCursor));
            }
        }

        public object SelectedItem { get; set; }
        public ObservableCollection<DomainViewModel> SystemTree { get; private set; }
        public IDragSource DragSource { get; private set; }
        
        /// <summary>
        /// Construct object to drag.
        /// </summary>
        private static object GetData(SystemSelectionViewModel viewModel, Point mouseLocation)
        {
            return viewModel == null ? null : GetDataFromSelectedTreeItem(viewModel.SelectedItem);
        }

        private static DragDropEffects GetDragEffect(SystemSelectionViewModel viewModel)
        {
            // A non-null selection enables Copy, whether or not it is a TreeViewItemViewModel; a
            // null selection gives None, so no drag starts.
            return viewModel.SelectedItem == null ? DragDropEffects.None : DragDropEffects.Copy;
        }

        private static object GetDataFromSelectedTreeItem(object selectedItem)
        {
            // Selections that are not TreeViewItemViewModel, including null, give null instead of
            // throwing on the cast.
            return selectedItem is TreeViewItemViewModel ? ((TreeViewItemViewModel)selectedItem).GetModelObject() : null;
        }
      
        public void Dispose()
        {
            _waitCursor = null;
            SelectedItem = null;
            SystemTree = null;
            DragSource = null;
        }
    }
}
