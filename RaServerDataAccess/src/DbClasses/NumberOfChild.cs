/*
 * Holds one integer column, NumberOfChilds, read by DbObjectMapper.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class NumberOfChild
    {
        public int NumberOfChilds { get; set; }

    }
}
