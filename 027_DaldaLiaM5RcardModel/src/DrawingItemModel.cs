
namespace DaldaLia.M5.RcardModel
{
    public class DrawingItemModel : BaseModel
    {
        public int Id { get; set; }
        public int DrawingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
