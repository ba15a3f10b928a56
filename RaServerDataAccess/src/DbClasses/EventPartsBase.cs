/*
 * Maps only FkParam. The key name matches no property, so ToRecordset does not skip FkParam as a
 * key.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class EventPartsBase : IDbBase
    {
        public int? FkParam { get; set; }

        public string GetPrimaryKey()
        {
            return "Number";
        }
    }
}
