/*
 * Holds a drawing icon's id, raw image bytes, description, name and read-only flag as a
 * BusinessObject; each constructor sets only some of these and leaves the rest at their defaults.
 */
namespace DaldaLia.M5.BusinessObjects.Drawings
{
    public class DrawingItemIcon : BusinessObject
    {       
        public int Id { get; set; }
        public string Description { get; set; }
        public byte[] ItemIcon { get; set; }
        public string Name { get; set; }
        public bool ReadOnly { get; set; }

        public DrawingItemIcon() { }

        /// <summary>
        /// Sets only Id, so ItemIcon, Description and Name stay null and ReadOnly stays false until
        /// assigned.
        /// </summary>
        public DrawingItemIcon(int iconId)
        {
            this.Id = iconId;
        }
        /// <summary>
        /// Name and ReadOnly are left unset here; the icon array reference is stored as passed.
        /// </summary>
        public DrawingItemIcon(int id, byte[] icon, string description)
        {
            this.Id = id;
            this.ItemIcon = icon;
            this.Description = description;
        }
    }
}
