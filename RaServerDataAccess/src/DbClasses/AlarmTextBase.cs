/*
 * Holds one row mapped by DbObjectMapper, with integer references and two text columns. A null
 * text column reads as an empty string and a null number as zero. PkAlarmActionTextRef is never
 * written back.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class AlarmTextBase : IDbBase
    {
        public int PkAlarmActionTextRef { get; set; }

        public int FkSource { get; set; }

        public int SourceTableNumber { get; set; }

        public int ActionTextType { get; set; }

        public int Type { get; set; }

        public int FkConnection { get; set; }

        public int FkZone { get; set; }

        public int FkUnit { get; set; }

        public int UnitIONumber { get; set; }

        public string Name { get; set; }

        public string ActionMessage { get; set; }

        public string GetPrimaryKey()
        {
            return "PkAlarmActionTextRef";
        }
    }
}
