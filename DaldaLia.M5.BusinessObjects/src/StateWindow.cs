/*
 * Stores one state window's row as plain properties with no behaviour: a key, a type, a system
 * number, a name and the columns Field1 to Field7, of which Field1 holds raw bytes.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// A state window.
    /// </summary>
    public class StateWindow : BusinessObject
    {
        public int AutoPrimaryKey { get; set; }
        public int Type { get; set; }
        public int RaSystem { get; set; }
        public int Field7 { get; set; }
        public string Name { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public byte[] Field1 { get; set; }
    }
}
