/*
 * A ListBox that wraps each item in a ListBoxExItem container and defines an attached bool,
 * IsItemSelectable, that defaults to true. Items that are already ListBoxExItem instances serve as
 * their own containers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.DrawingEditorModule.ListBoxEx
{

    [TemplatePart(Name = "ListBoxExSelectionCanvas", Type = typeof(Canvas))]
    // The base class we are extending is 'ListBox',
    // so we can rebase the items which are individually selectable.
    public class ListBoxEx : ListBox
    {
        #region Class properties

        #region IsItemSelectable DP

        /// <summary>
        /// Attached, so any element can carry it; it defaults to true when unset.
        /// </summary>
        public static DependencyProperty IsItemSelectableProperty = DependencyProperty.RegisterAttached(
            "IsItemSelectable",
            typeof(bool),
            typeof(ListBoxEx),
            new FrameworkPropertyMetadata(true)
        );

        /// <summary>
        /// Throws on null; otherwise parses the stored value's string form back to a bool.
        /// </summary>
        public static bool GetIsItemSelectable(DependencyObject obj)
        {

            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            object val = obj.GetValue(IsItemSelectableProperty);

            if (val == null)
            {
                return false;
            }

            return Boolean.Parse(val.ToString());
        }

        public static void SetIsItemSelectable(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            obj.SetValue(IsItemSelectableProperty, value);
        }

        #endregion
        #endregion

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxExItem();
        }

        /// <summary>
        /// Any other item is wrapped in a container from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListBoxExItem;
        }
    }
}
