/*
 * Holds one row of integer references and a raw Options string, mapped by DbObjectMapper. A null
 * Options column reads as an empty string, and PkNumber is not written.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class IAlarmRefsBase : IDbBase
    {
        public int PkNumber { get; set; }

        public int Type { get; set; }

        public int FkZone { get; set; }

        public int FkUnit { get; set; }

        public int UnitIONumber { get; set; }

        public int FkInOutType { get; set; }

        public int AlarmAddress { get; set; }

        public string Options { get; set; }

        public string GetPrimaryKey()
        {
            return "PkNumber";
        }
    }
}
