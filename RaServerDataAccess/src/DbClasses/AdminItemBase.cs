/*
 * Holds one row's values for DbObjectMapper, which fills and writes the properties by name, with
 * id as the key.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    using System;

    public class AdminItemBase : IDbBase
    {
        /// <summary>
        /// pk Identity column
        /// </summary>
        public int id { get; set; }

        public int ref_id { get; set; }

        public int code { get; set; }

        /// <summary>
        /// A null column for updated or ignore has no default in DbObjectMapper, so the read fails.
        /// </summary>
        public DateTime updated { get; set; }

        public int type { get; set; }

        public bool ignore { get; set; }

        public string RaStamp { get; set; }

        public string GetPrimaryKey()
        {
            return "id";
        }
    }
}
