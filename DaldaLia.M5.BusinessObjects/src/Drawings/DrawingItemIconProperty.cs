/*
 * Wraps a drawing item's icon with whether the user may change it and a change stamp.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// The icon that shows a drawing item.
    /// </summary>
    public class DrawingItemIconProperty
    {
        /// <summary>
        /// Builds the icon from its id, and IsUserAllowedToChangeIcon starts false.
        /// </summary>
        public DrawingItemIconProperty(int iconId) : this(new DrawingItemIcon(iconId))
        {
        }

        public DrawingItemIconProperty(DrawingItemIcon icon)
        {
            Icon = icon;
        }

        public DrawingItemIcon Icon { get; set; }
        public bool IsUserAllowedToChangeIcon { get; set; }
        public string ChangedTimeStamp { get; set; }
    }
}
