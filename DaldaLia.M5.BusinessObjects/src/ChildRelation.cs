namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Whether an object has children.
    /// </summary>
    public class ChildRelation : BusinessObject
    {
        public bool HasChildren { get; set; }
    }
}
