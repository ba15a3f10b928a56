namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// The size of a drawing item's icon, in percent of its own size.
    /// </summary>
    public class DrawingItemIconSizeProperty
    {
        public DrawingItemIconSizeProperty()
        {
        }

        public DrawingItemIconSizeProperty(int iconSizeInPercent)
        {
            IconSizeInPercent = iconSizeInPercent;
        }

        public int IconSizeInPercent { get; set; }
        public string ChangedTimeStamp { get; set; }
    }
}
