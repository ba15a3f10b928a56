/*
 * Holds one row mapped by DbObjectMapper, with Options kept as a raw string. On write, Options
 * therefore replaces the stored value whole instead of being merged, and Number is not written.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class IAlarmInputTypesBase : IDbBase
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public int FkConnection { get; set; }

        public int Type { get; set; }

        public string Options { get; set; }

        public int IAlarmTypeON { get; set; }

        public int IAlarmTypeOFF { get; set; }

        public int RaSystem { get; set; }

        public int FkResistorLevel { get; set; }

        public string GetPrimaryKey()
        {
            return "Number";
        }
    }
}
