/*
 * Holds the root level of the alarm-system tree and answers drag requests for it. The constructor
 * shows the wait cursor and wraps each domain returned by the provider in an AlarmDomainViewModel,
 * which loads the deeper levels itself. The view writes the current TreeView selection into
 * SelectedItem. The DragSource built here calls GetDragEffect and GetData, and both read that
 * property, so a drag carries the model object behind the selected node. The view calls Dispose on
 * unload, and it drops the references.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.Desktop.ViewModels;
using DaldaLia.M5.RcardService.Proxy;
using DaldaLia.M5.Resources.Behaviors.DragDropBehavior;

namespace DaldaLia.M5.Desktop
{
    public class AlarmSystemTreeViewModel : IDisposable
    {
        #region Fields

        private IWaitCursor _waitCursor;
        private ILanguageService _languageService;
        private readonly ILogger _logger;
        #endregion

        #region Constructors

        /// <summary>
        /// Naplní strom systémů
        /// </summary>
        public AlarmSystemTreeViewModel(IProvider provider, IWaitCursor waitCursor, ILanguageService languageService, ILogger logger)
        {
            _waitCursor = waitCursor;
            _languageService = languageService;
            _logger = logger;

            AlarmSystemTree = new ObservableCollection<AlarmDomainViewModel>();

            // bussiness objekt "táhnoucí" se (myší) při drag & dropu
            DragSource = new DragSource<AlarmSystemTreeViewModel>(GetDragEffect, GetData);

            // The cursor is shown before the loop because each AlarmDomainViewModel constructor
            // already asks the provider whether its domain has children.
            _waitCursor.Show();

            // ...načte seznam systémů (načtou se pouze domény a objekty poplachových systémů a oblasti)
            foreach (var domainModel in provider.GetAllDomains())
            {
                AlarmSystemTree.Add(new AlarmDomainViewModel(provider, domainModel, _waitCursor, _languageService, _logger));
            }
        }

        #endregion

        #region Properties

        public IDragSource DragSource { get; private set; }

        public object SelectedItem { get; set; }

        public ObservableCollection<AlarmDomainViewModel> AlarmSystemTree { get; set; }

        #endregion        

        #region Methods

        /// <summary>
        /// Construct object to drag.
        /// </summary>
        private static object GetData(AlarmSystemTreeViewModel viewModel, Point mouseLocation)
        {
            // A null view model yields no drag data; a null selection is handled further down.
            if (viewModel == null) return null;
            return GetDataFromSelectedTreeItem(viewModel.SelectedItem);
        }

        private static DragDropEffects GetDragEffect(AlarmSystemTreeViewModel viewModel)
        {
            // Any non-null selection allows a Copy drag, even a selection that GetData later turns
            // into null.
            if (viewModel.SelectedItem == null)
                return DragDropEffects.None;
            else
                return DragDropEffects.Copy;
        }

        /// <summary>
        /// Only nodes derived from TreeViewItemViewModel produce data, through their GetModelObject
        /// override. For example, a selected AlarmAreaViewModel gives its AlarmAreaModel, while any
        /// other object or null gives null.
        /// </summary>
        private static object GetDataFromSelectedTreeItem(object selectedItem)
        {
            if (selectedItem is TreeViewItemViewModel)
                return ((TreeViewItemViewModel)selectedItem).GetModelObject();
            return null;
        }

        public void Dispose()
        {
            // Only references are cleared; the child nodes are not disposed one by one, and the
            // readonly _logger stays set.
            AlarmSystemTree = null;
            SelectedItem = null;
            DragSource = null;

            _languageService = null;
            _waitCursor = null;
        }

        #endregion
    }
}
