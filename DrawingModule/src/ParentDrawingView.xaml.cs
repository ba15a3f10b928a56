using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

// ReSharper disable SwitchStatementMissingSomeCases

namespace DaldaLia.M5.Desktop
{
    public partial class ParentDrawingView
    {
        private class ParentDrawingItem
        {
            public RcardModel.DrawingModel Model { get; private set; }

            public ParentDrawingItem(RcardModel.DrawingModel dm)
            {
                Model = dm;
            }

            public override string ToString()
            {
                return Model.Name;
            }
        }

        private readonly RcardModel.DrawingModel _editedDrawing;
        public RcardModel.DrawingModel ParentModel { get; private set; }

        /// <summary>
        /// parentTable omits the edited drawing, so CircularReferenceExists can add it for each
        /// candidate without a duplicate key; drawing ids must be unique or ToDictionary throws.
        /// </summary>
        public ParentDrawingView(RcardModel.DrawingModel editedDrawing, ObservableCollection<RcardModel.DrawingModel> allDrawings)
        {
            InitializeComponent();
            _editedDrawing = editedDrawing;
            ParentModel = null;
            ParentListBox.Items.Clear();

            // Create a table of parentData (mapping Id => ParentId)
            // used to verify any circular references
            var parentTable = allDrawings.Where(d => d.Id != editedDrawing.Id).ToDictionary(dm => dm.Id, dm => dm.ParentModelId);

            // Offered parents exclude the drawing itself, its current parent, and any drawing
            // whose ancestor chain already reaches the edited drawing.
            foreach (var drawing in allDrawings.Where(drawing => drawing.Id != editedDrawing.Id
                                                                 && drawing.Id != editedDrawing.ParentModelId
                                                                 && !CircularReferenceExists(drawing.Id, editedDrawing.Id, parentTable)))
            {
                ParentListBox.Items.Add(new ParentDrawingItem(drawing));
            }
            // Sorting goes through the items view by the nested path "Model.Name", so the list
            // order is alphabetical whatever order allDrawings has.
            ParentListBox.Items.SortDescriptions.Add(new SortDescription("Model.Name", ListSortDirection.Ascending));
        }

        private void ParentDrawingView_OnLoaded(object sender, RoutedEventArgs e)
        {
            InitLanguage();
        }

        /// <summary>
        /// Checks if setting the parentDrawingId as parent of editedDrawingId would cause a circular reference.        
        /// </summary>                        
        /// <param name="parentDrawingId">
        /// The id of the drawing to set as parent.          
        /// </param>
        /// <param name="editedDrawingId">
        /// The id of the drawing to set parent on.  
        /// </param>
        /// <param name="parentTable">
        /// A dictionary of the format {[DrawingId], [ParentDrawingId]}
        /// which is used to iterate through the table.
        /// </param>       
        /// <returns>
        /// True if a circular reference would be created, otherwise false.        
        /// </returns>
        private bool CircularReferenceExists(int parentDrawingId, int editedDrawingId, IDictionary<int, int> parentTable)
        {
            // Add the editedDrawing to the table temporarily (in case it still has a NULL parent)
            parentTable.Add(editedDrawingId, parentDrawingId);
            
            // The walk starts at the edited drawing, whose temporary entry points at the
            // candidate, so the first step lands on the candidate and then follows its ancestors.
            var currentDrawingId = editedDrawingId;
            var result = false;
            do
            {
                if (!parentTable.ContainsKey(currentDrawingId))
                {
                    // A parent id that is neither 0, -1 nor a key in the table ends the walk with
                    // this exception, so every parent id must name a drawing in allDrawings.
                    throw new NullReferenceException("currentDrawingId doesn't exist in parent table!");
                }
                // Reaching the edited drawing again means the chain loops. Example: edited 5,
                // candidate 7 with parent 5: 5 goes to 7, and 7's parent is 5, so the result is
                // true.
                if (parentTable[currentDrawingId] == editedDrawingId)
                {
                    result = true;
                    break;
                }
                currentDrawingId = parentTable[currentDrawingId];
            } while (currentDrawingId != -1 && currentDrawingId != 0); // 0 means no parent.
            // The temporary entry is removed before returning so the next candidate can add it
            // again; if the exception above is thrown, the entry stays in the table.
            parentTable.Remove(editedDrawingId);
            return result;
        }

        private void ParentOkButton_Click(object sender, RoutedEventArgs e)
        {
            if (ParentListBox.SelectedItem == null)
            {
                return;
            }
            var parentDrawingItem = ParentListBox.SelectedItem as ParentDrawingItem;
            if (parentDrawingItem == null)
            {
                return;
            }
            ParentModel = parentDrawingItem.Model;
            // The new parent is written straight onto the edited model here; closing the window
            // any other way leaves ParentModel null and the model unchanged.
            _editedDrawing.ParentModelId = ParentModel.Id;
            Close();
        }

        private void InitLanguage()
        {
            Title = DrawingsView.LanguageService.GetText(62027) + "...";
        }
    }
}
