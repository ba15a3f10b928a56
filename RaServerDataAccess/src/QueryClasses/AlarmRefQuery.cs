/*
 * Carries eight nullable criteria for SP_42_DynamicGet and lists their names through IBaseQuery in
 * a fixed sequence.
 */
namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    internal class AlarmRefQuery : IBaseQuery
    {
        public string[] ParamOrder()
        {
            // The names match the properties below one for one, in the same order. Keep both sides
            // in step when changing either.
            return new[]
            {
                "PkNumber",
                "Type",
                "FkZone",
                "FkUnit",
                "UnitIONumber",
                "FkInOutType",
                "AlarmAddress",
                "ConnectionId",
            };
        }

        public string GetProcedureName()
        {
            return "SP_42_DynamicGet";
        }

        public int? PkNumber { get; set; }
        public int? Type { get; set; }
        public int? FkZone { get; set; }
        public int? FkUnit { get; set; }
        public int? UnitIONumber { get; set; }
        public int? FkInOutType { get; set; }
        public int? AlarmAddress { get; set; }
        public int? ConnectionId { get; set; }
    }
}
