/*
 * Code-behind for the drawings grid. It builds the DataGrid columns in code: a name column, an
 * R-Control column, and one R-Touch column for each target unit of the view model. It rebuilds
 * these columns whenever that unit list changes. The view model raises events to ask for delete
 * confirmation and to report errors, and the view answers them with dialogs. Mouse handlers turn
 * the current cell into the view model's SelectedRelation, start the edit command on double-click,
 * and open a detail popup on mouse-up over a relation cell.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Unity;
using DaldaLia.HelpServices;
using DaldaLia.M5.Desktop.MessageBoxPopup;
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.Desktop
{
    public partial class DrawingsView : UserControl
    {
        private readonly IUnityContainer _container;
        private readonly ILanguageService _languageService;
        private readonly IHelpService _helpService;
        private readonly IDialogService _dialogService;
        private readonly DrawingsViewModel _viewModel;

        /// <summary>
        /// Static copy of the language service from the most recently constructed view, reachable
        /// without an instance.
        /// </summary>
        public static ILanguageService LanguageService { get; private set; }

        /// <summary>
        /// Events are subscribed before InitializeComponent. Column building must come after it,
        /// because it uses the dataGrid element created there.
        /// </summary>
        public DrawingsView(DrawingsViewModel viewModel, IDialogService dialogService, IUnityContainer container, ILanguageService languageService, IHelpService helpService)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
            _viewModel.TargetUnits.CollectionChanged += TargetUnitsOnCollectionChanged;
            _viewModel.QueryOkToDeleteDrawing += ViewModelQueryOkToDeleteDrawing;
            _viewModel.ErrorOccured += ViewModelErrorOccured;
            _dialogService = dialogService;
            _container = container;
            _languageService = languageService;
            LanguageService = languageService;
            _helpService = helpService;

            InitializeComponent();
            CreateDataGridHeaders();

            // A class-level binding for ApplicationCommands.Help, so the Help command, by default
            // F1, opens the help topic from any instance.
            CommandManager.RegisterClassCommandBinding(typeof(DrawingsView), new CommandBinding(ApplicationCommands.Help, ShowHelp));

            // Skips the focus hookup when the designer is hosting the control.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Loaded += (sender, e) => { dataGrid.Focus(); };
            }
        }

        private void ShowHelp(object sender, ExecutedRoutedEventArgs e)
        {
            _helpService.ShowHelpTopic(11500L);
        }

        /// <summary>
        /// Shows the view model's error text under a localized title, with Continue as the only
        /// button.
        /// </summary>
        private void ViewModelErrorOccured(object sender, ErrorMessageEventArgs e)
        {
            var title = _languageService.GetText(DrawingsViewTextTranslations.ErrorMessage);

            _dialogService.ShowMessageBox(DialogRoot, title, e.Message, DialogBoxButton.Continue);
        }

        /// <summary>
        /// The relation columns are positional and follow TargetUnits one for one, so any change to
        /// that collection rebuilds the whole column set.
        /// </summary>
        private void TargetUnitsOnCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs
                notifyCollectionChangedEventArgs)
        {
            CreateDataGridHeaders();
        }

        /// <summary>
        /// e.Ok is true only when the user picks Ok; Cancel or any other result answers no to the
        /// delete.
        /// </summary>
        private void ViewModelQueryOkToDeleteDrawing(object sender, OkToDeleteEventArgs e)
        {
            var title = _languageService.GetText(DrawingsViewTextTranslations.DeleteDrawing);
            var text = _languageService.GetText(DrawingsViewTextTranslations.AreYouSure);

            var messageBoxResult = _dialogService.ShowMessageBox(DialogRoot, title, text, DialogBoxButton.OkCancel);

            e.Ok = messageBoxResult == MessageBoxPopup.MessageBoxResult.Ok;
        }

        /// <summary>
        /// The layout is fixed: column 0 is the name, column 1 is R-Control, and column 2 onward
        /// holds one per target unit. The handlers below depend on that offset of 2.
        /// </summary>
        private void CreateDataGridHeaders()
        {
            dataGrid.Columns.Clear();

            // Add a text column for the drawing name.
            dataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = _languageService.GetText(58664),
                Binding = new Binding(nameof(DrawingViewModel.Name)),
                SortMemberPath = nameof(DrawingViewModel.Name),
                IsReadOnly = true,
                MinWidth = 150
            });
            dataGrid.CurrentCellChanged += DataGridCurrentCellChanged;

            // Add a template column for the R-Control relation.
            dataGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = "R-Control",
                HeaderStyle = Resources["UnitRelationHeaderStyle"] as Style,
                CellTemplate = CreateRControlRelationCellTemplate()
            });

            // Add a template column for each R-Touch relation.
            var relationIndex = 0;
            // relationIndex pairs each unit with the same index in every row's
            // DrawingUnitRelations, so the order of TargetUnits must match that list.
            foreach (var unit in _viewModel.TargetUnits)
            {
                // Yields paths such as "DrawingUnitRelations[0]" for the first unit and
                // "DrawingUnitRelations[1]" for the second.
                var bindingExpression = $"{nameof(DrawingViewModel.DrawingUnitRelations)}[{relationIndex}]";

                var columnTemplate = new DataGridTemplateColumn
                {
                    Header = unit.Name,
                    HeaderStyle = Resources["UnitRelationHeaderStyle"] as Style,
                    CellTemplate = CreateRTouchRelationCellTemplate(bindingExpression)
                };

                dataGrid.Columns.Add(columnTemplate);

                relationIndex++;
            }

            // Set initial sorting on first column.
            var column = dataGrid.Columns.First();
            column.SortDirection = ListSortDirection.Ascending;
            // Sorts rows by the first column, the name, ascending. The arrow shows through
            // SortDirection and the real ordering comes from SortDescriptions.
            dataGrid.Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, ListSortDirection.Ascending));
        }

        /// <summary>
        /// FrameworkElementFactory builds the cell's visual tree in code. Each cell's
        /// DrawingRcontrolRelationView gets the row's Instance as its DataContext through a one-way
        /// binding.
        /// </summary>
        private static DataTemplate CreateRControlRelationCellTemplate()
        {
            // Binding<DrawingRcontrolRelationView>(Instance)
            var relationRControlTemplate = new FrameworkElementFactory(typeof(DrawingRcontrolRelationView));
            var relationRControlDataTemplateBinding = new Binding(nameof(DrawingViewModel.Instance))
            {
                Mode = BindingMode.OneWay
            };
            relationRControlTemplate.SetValue(DataContextProperty, relationRControlDataTemplateBinding);

            return new DataTemplate
            {
                VisualTree = relationRControlTemplate
            };
        }

        /// <summary>
        /// Same pattern as the R-Control template, but each cell's DataContext is the indexed
        /// relation picked by bindingExpression.
        /// </summary>
        private static DataTemplate CreateRTouchRelationCellTemplate(string bindingExpression)
        {
            // Binding<DrawingUnitRelationView>(bindingExpression)
            var relationUnitControlTemplate = new FrameworkElementFactory(typeof(DrawingUnitRelationView));
            var relationUnitDataTemplateBinding = new Binding(bindingExpression)
            {
                Mode = BindingMode.OneWay
            };

            relationUnitControlTemplate.SetValue(DataContextProperty, relationUnitDataTemplateBinding);

            return new DataTemplate
            {
                VisualTree = relationUnitControlTemplate
            };
        }

        /// <summary>
        /// Reloads the drawings through the view model's refresh command each time this routed
        /// event arrives.
        /// </summary>
        private void RelationUpdatedHandler(object sender, RoutedEventArgs e)
        {
            _viewModel.RefreshDrawingsCommand.Execute();
        }

        /// <summary>
        /// Double-click edits only from relation columns (display index 2 and up) and only while a
        /// row is selected. Name and R-Control cells are ignored.
        /// </summary>
        private void DataGridPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }

            // Edit only Relation Cells
            if (dataGrid.CurrentCell.Column == null || dataGrid.CurrentCell.Column.DisplayIndex <= 1)
            {
                return;
            }

            if (dataGrid.SelectedItem != null)
            {
                _viewModel.EditDrawingCommand.Execute();
            }
        }

        /// <summary>
        /// Resolves the library popup from the container and shows it modally. The drawing list is
        /// reloaded once that call returns.
        /// </summary>
        private void ManageIconLibraryButtonClick(object sender, RoutedEventArgs e)
        {
            var view = _container.Resolve<DrawingIconsLibraryPopupUserControl>();

            _dialogService.ShowModalPopup(DialogRoot, view, _languageService.GetText(DrawingsViewTextTranslations.ManageIconLibrary));

            _viewModel.RefreshDrawingsCommand.Execute();
        }

        /// <summary>
        /// Keeps SelectedRelation in step with the current cell. Column 0 or 1 clears it. Relation
        /// columns map through DisplayIndex - 2, so display index 4 selects
        /// DrawingUnitRelations[2].
        /// </summary>
        private void DataGridCurrentCellChanged(object sender, EventArgs e)
        {
            var dataGridColumn = dataGrid.CurrentColumn;
            var recordUnderCursor = dataGrid.CurrentCell.Item as DrawingViewModel;

            // No R-Touch or R-Control
            if (dataGridColumn == null || dataGridColumn.DisplayIndex <= 1)
            {
                if (recordUnderCursor != null)
                {
                    _viewModel.SelectedRelation = null;
                }

                return;
            }

            // With no row item under the cursor, SelectedRelation is left unchanged.
            if (recordUnderCursor == null)
            {
                return;
            }

            // R-Touch or R-Control
            _viewModel.SelectedRelation = recordUnderCursor.DrawingUnitRelations[dataGridColumn.DisplayIndex - 2];
        }

        /// <summary>
        /// For a right-click, this first walks up the visual tree from the clicked element to its
        /// DataGridCell, focuses that cell, then walks on to the row and selects its item. That way
        /// a right-click selects like a left-click.
        /// </summary>
        private void DataGridMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                // Move selection on right mouse button - Focus current cell.
                var dependencyObject = (DependencyObject)e.OriginalSource;
                while (dependencyObject != null && !(dependencyObject is DataGridCell))
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

                // A click outside any cell, such as on a header or empty area, stops here, before
                // the popup check.
                if ((dependencyObject as DataGridCell) == null)
                    return;

                (dependencyObject as DataGridCell)?.Focus();

                while (dependencyObject != null && !(dependencyObject is DataGridRow))
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

                var row = dependencyObject as DataGridRow;
                dataGrid.SelectedItem = row.DataContext;
            }

            // The popup opens only when a relation is selected and the element directly under the
            // pointer is a Grid.
            var hit = dataGrid.InputHitTest(e.GetPosition(dataGrid));
            var hitControl = hit as UIElement;

            if (_viewModel.SelectedRelation == null || !(hitControl is Grid))
                return;

            ShowDetailedViewInPopup();
        }

        /// <summary>
        /// StaysOpen = false lets the popup close on an outside click, and MousePoint places it at
        /// the pointer.
        /// </summary>
        private void ShowDetailedViewInPopup()
        {
            var popup = new Popup
            {
                StaysOpen = false,
                Placement = PlacementMode.MousePoint
            };

            // The detail view shares this view's DataContext. Its Relation property is bound to
            // SelectedRelation, so it follows later selection changes. Its Closed event also
            // closes the popup.
            var relView =
                new DrawingUnitRelationDetailedView(_languageService)
                {
                    DataContext = DataContext
                };
            relView.SetBinding(DrawingUnitRelationDetailedView.RelationProperty,
                new Binding(nameof(DrawingsViewModel.SelectedRelation)));
            relView.Closed += (s, args) => { popup.IsOpen = false; };

            // Popup Styling
            var border = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1),
                Child = relView
            };

            popup.Child = border;
            popup.IsOpen = true;
        }
    }
}
