/*
 * Icon data kept both as an Image and as bytes. The two are set separately, with nothing here
 * keeping them in step.
 */
using System.Drawing;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemIconModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Image ItemIcon { get; set; }
        public byte[] ItemIconByte { get; set; }
        public bool ReadOnly { get; set; }
    }
}
