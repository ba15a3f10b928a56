/*
 * Stands in for several selected drawing items at once so one property editor can edit them
 * together. The constructor keeps the items of type DrawingItemModel and builds copies of the
 * properties they all share. It subscribes to each copy's PropertyChanged. When the editor changes
 * a copy, the handler writes the changed value by reflection into the matching property of every
 * selected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.Desktop
{
    internal class MultiSelectDrawingItem : DrawingItemModel
    {
        private readonly ObservableCollection<PropertyItemModel> _commonProperties;
        private readonly List<DrawingItemModel> _selectedDrawingItems;

        public MultiSelectDrawingItem(IEnumerable selectedItems)
        {
            // Entries that are not DrawingItemModel are dropped without notice.
            _selectedDrawingItems = new List<DrawingItemModel>(selectedItems.OfType<DrawingItemModel>());
            _commonProperties = FindCommonProperties(_selectedDrawingItems);
        }

        public override ObservableCollection<PropertyItemModel> AllProperties
        {
            get { return _commonProperties; }
        }

        public List<DrawingItemModel> SelectedDrawingItems
        {
            get { return _selectedDrawingItems; }
        }

        private ObservableCollection<PropertyItemModel> FindCommonProperties(ICollection<DrawingItemModel> drawingItems)
        {
            var commonProperties = new ObservableCollection<PropertyItemModel>();
            // An empty selection yields no common properties and no subscriptions.
            if (drawingItems.Count == 0)
                return commonProperties;

            // Candidates come from the first item; a property is kept only if every item has one
            // of the same type, description, group and comment.
            foreach (var property in drawingItems.First().AllProperties)
            {
                if (IsCommonProperty(property, drawingItems))
                {
                    var commonProperty = CreateCommonProperty(property);
                    commonProperty.PropertyChanged += MultiSelectPropertyChanged;
                    commonProperties.Add(commonProperty);
                }
            }
            return commonProperties;
        }

        /// <summary>
        /// The first item is checked too and matches itself, so a candidate survives only if every
        /// item, including its source, has a property of the same shape.
        /// </summary>
        private static bool IsCommonProperty(PropertyItemModel property, IEnumerable<DrawingItemModel> drawingItems)
        {
            foreach (var otherBo in drawingItems)
            {
                if (!otherBo.AllProperties.Any(otherProperty => PropertiesAreSame(property, otherProperty)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Two properties match when they have the same runtime type and equal Description, Group
        /// and Comment; their current values are not compared, so items with different values still
        /// share a property.
        /// </summary>
        private static bool PropertiesAreSame(PropertyItemModel property1, PropertyItemModel property2)
        {
            if (property1 == null || property2 == null)
                return false;

            if (property1.GetType() != property2.GetType())
                return false;

            if (!property1.Description.Equals(property2.Description)) return false;
            if (!property1.Group.Equals(property2.Group)) return false;
            if (!property1.Comment.Equals(property2.Comment)) return false;

            return true;
        }

        /// <summary>
        /// Creates a fresh instance of the same runtime type, which needs a public parameterless
        /// constructor, and copies every public property value onto it; reference-typed values end
        /// up shared between source and copy.
        /// </summary>
        private static PropertyItemModel CreateCommonProperty(PropertyItemModel sourceProperty)
        {
            var targetProperty = (PropertyItemModel)Activator.CreateInstance(sourceProperty.GetType());
            foreach (var propertyInfo in sourceProperty.GetType().GetProperties())
            {
                propertyInfo.SetValue(targetProperty, propertyInfo.GetValue(sourceProperty, null), null);
            }
            return targetProperty;
        }

        /// <summary>
        /// The sender is one of the common copies, since only they are subscribed here; each change
        /// is pushed to all selected items, including the one the copy came from.
        /// </summary>
        private void MultiSelectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var drawingItem in _selectedDrawingItems)
            {
                CopyPropertyData((PropertyItemModel)sender, drawingItem, e.PropertyName);
            }
        }

        private static void CopyPropertyData(PropertyItemModel sourceProperty, DrawingItemModel targetDrawingItem, string propertyName)
        {
            // Only the single property named in the event is copied; e.PropertyName must name a
            // public property of the copy.
            var propertyInfo = sourceProperty.GetType().GetProperty(propertyName);
            var sourcePropertyData = propertyInfo.GetValue(sourceProperty, null);
            // Matches the same way as the common check, so every selected item has a match.
            var targetProperty = targetDrawingItem.AllProperties.First(property =>
                PropertiesAreSame(sourceProperty, property));
            propertyInfo.SetValue(targetProperty, sourcePropertyData, null);
        }
    }
}
