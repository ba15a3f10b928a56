/*
 * Holds one row of a type, a name and generic fields, mapped by DbObjectMapper. Field1 is binary
 * and reads as null, the other string fields read as empty and Field7 as zero. AutoPrimaryKey is
 * never written.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class StateWindowBase : IDbBase
    {
        public int AutoPrimaryKey { get; set; }

        public int Type { get; set; }

        public string Name { get; set; }

        public byte[] Field1 { get; set; }

        public string Field2 { get; set; }

        public string Field3 { get; set; }

        public string Field4 { get; set; }

        public string Field5 { get; set; }

        public string RaStamp { get; set; }

        public string Field6 { get; set; }

        public int RaSystem { get; set; }

        public int Field7 { get; set; }

        public string GetPrimaryKey()
        {
            return "AutoPrimaryKey";
        }
    }
}
