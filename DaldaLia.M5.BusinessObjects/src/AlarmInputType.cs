namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A type of alarm input.
    /// </summary>
    public class AlarmInputType : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
