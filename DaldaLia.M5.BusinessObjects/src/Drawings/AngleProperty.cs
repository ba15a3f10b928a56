namespace DaldaLia.M5.BusinessObjects.Drawings
{
    /// <summary>
    /// The direction of a drawing item's icon, in degrees.
    /// </summary>
    public class AngleProperty
    {
        public int Angle { get; set; }
        public string ChangedTimeStamp { get; set; }
    }
}
