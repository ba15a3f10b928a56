/*
 * Holds one integer column, Childcount, read through DbObjectMapper's name matching.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    internal class ChildCount
    {
        public int Childcount { get; set; }
    }
}
