/*
 * Seven nullable criteria paired with SP_43_DynamicGet. The procedure name and the parameter
 * sequence come from the two IBaseQuery methods.
 */
namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    internal class AlarmSystemQuery : IBaseQuery
    {
        public int? PkNumber { get; set; }
        public string Name { get; set; }
        public int? FkCon { get; set; }
        public int? RaSystem { get; set; }
        public int? SendOptions { get; set; }
        public int? FkResistorLevel { get; set; }
        public int? Disconnected { get; set; }

        public string GetProcedureName()
        {
            return "SP_43_DynamicGet";
        }

        public string[] ParamOrder()
        {
            // Entries follow the property declarations one for one; the trailing comma adds no
            // element.
            return new[]
            {
                "PkNumber",
                "Name",
                "FkCon",
                "RaSystem",
                "SendOptions",
                "FkResistorLevel",
                "Disconnected",
            };
        }
    }
}
