/*
 * Holds thirteen query criteria, each nullable so any can be left unset. Through IBaseQuery it
 * reports the procedure to run and the sequence its parameters take.
 */
namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    internal class AlarmAreaQuery : IBaseQuery
    {
        public int? Number { get; set; }

        public string Name { get; set; }

        public int? Type { get; set; }

        public int? FkConNr { get; set; }

        public int? Owner { get; set; }

        public int? RaSystem { get; set; }

        public int? AllocStatus { get; set; }

        public int? BookMaxObjects { get; set; }

        public int? BookMaxPeriods { get; set; }

        public int? BookPrimary { get; set; }

        public int? BookMaxDays { get; set; }

        public int? FkFolder { get; set; }

        public int? AlarmEx { get; set; }

        public string GetProcedureName()
        {
            return "SP_21_DynamicGet";
        }

        public string[] ParamOrder()
        {
            // Each entry spells a property name exactly, in declaration order, and its position in
            // this array is that parameter's position in the sequence. A property added to the
            // class appears here only if its name is added as well.
            return new[]
                       {
                           "Number",
                           "Name",
                           "Type",
                           "FkConNr",
                           "Owner",
                           "RaSystem",
                           "AllocStatus",
                           "BookMaxObjects",
                           "BookMaxPeriods",
                           "BookPrimary",
                           "BookMaxDays",
                           "FkFolder",
                           "AlarmEx"
                       };
        }
    }
}
