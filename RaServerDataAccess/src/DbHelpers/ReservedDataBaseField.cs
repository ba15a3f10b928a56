using System.Collections.ObjectModel;

namespace DaldaLia.M5.RaServerDataAccess.DbHelpers
{
    /// <summary>
    /// Column names that the data layer handles apart from ordinary object fields.
    /// </summary>
    internal static class ReservedDataBaseField
    {
        internal static string RaStamp = "RaStamp";
        internal static string Id = "id";
        internal static string RaSecurityGroups = "RaSecurityGroups";
        internal static string RaSecurityField = "RaSecurityField";

        /// <summary>
        /// The list holds four names. These fields are internal static and not readonly, so
        /// reassigning one after startup does not change this list.
        /// </summary>
        internal static ReadOnlyCollection<string> AllReservedFields = new ReadOnlyCollection<string>(new[] { RaStamp, Id, RaSecurityGroups, RaSecurityField });
    }
}
