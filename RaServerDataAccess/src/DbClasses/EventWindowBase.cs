/*
 * Holds one row of mostly integer settings mapped by DbObjectMapper. A null number reads as zero
 * and a null name as empty, and PkEventWindow is skipped on write.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class EventWindowBase : IDbBase
    {
        public int PkEventWindow { get; set; }

        public string EventWindowName { get; set; }

        public int EventWindowType { get; set; }

        public int Behavior { get; set; }

        public int AndOr { get; set; }

        public int PkEventWindowAdminRef { get; set; }

        public int BitMask { get; set; }

        public int ShowAsTab { get; set; }

        public string GetPrimaryKey()
        {
            return "PkEventWindow";
        }
    }
}
