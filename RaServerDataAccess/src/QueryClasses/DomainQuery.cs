/*
 * Two nullable criteria, Number and Name, for SP_20_DynamicGet, with the parameters listed in that
 * order.
 */
namespace DaldaLia.M5.RaServerDataAccess.QueryClasses
{
    internal class DomainQuery : IBaseQuery
    {
        public int? Number { get; set; }

        public string Name { get; set; }

        public string[] ParamOrder()
        {
            return new[] { "Number", "Name" };
        }

        public string GetProcedureName()
        {
            return "SP_20_DynamicGet";
        }
    }
}
