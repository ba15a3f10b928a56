/*
 * A database row for a drawing item icon, whose image is held as raw bytes.
 */
namespace DaldaLia.M5.RaServerDataAccess.DbClasses
{
    public class DrawingItemIconBase : IDbBase
    {
        public int PkDrawingItemIcon { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public byte[] Icon { get; set; }

        public bool ReadOnly { get; set; }

        public ConfigurationOptionList Options { get; set; }

        public string RaStamp { get; set; }

        public string GetPrimaryKey()
        {
            // The returned text is exactly the key property's name.
            return "PkDrawingItemIcon";
        }
    }
}
