/*
 * Eleven nullable criteria for SP_14_DynamicGet. Unlike the other query classes shown, it is
 * public.
 */
namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    public class UnitQuery : IBaseQuery
    {
        public int? PkUnitNumber { get; set; }

        public int? ConNumber { get; set; }

        public int? BusType { get; set; }

        public int? Parent { get; set; }

        /// <summary>
        /// The only criterion held as text rather than as a nullable int.
        /// </summary>
        public string Type { get; set; }

        public int? Version { get; set; }

        public int? State { get; set; }

        public int? RaSystem { get; set; }

        public int? AllocStatus { get; set; }

        public int? FkPhoneUnit { get; set; }

        public int? IAlarmRefsOK { get; set; }

        public string GetProcedureName()
        {
            return "SP_14_DynamicGet";
        }

        public string[] ParamOrder()
        {
            // Names match the properties in declaration order, including the IAlarmRefsOK
            // capitalisation. The trailing comma adds no element.
            return new[]
                       {
                           "PkUnitNumber",
                           "ConNumber",
                           "BusType",
                           "Parent",
                           "Type",
                           "Version",
                           "State",
                           "RaSystem",
                           "AllocStatus",
                           "FkPhoneUnit",
                           "IAlarmRefsOK",
                       };
        }
    }
}
