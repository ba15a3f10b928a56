namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A type of alarm output.
    /// </summary>
    public class AlarmOutputType : BusinessObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
