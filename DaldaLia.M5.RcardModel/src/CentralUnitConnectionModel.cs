
/*
 * Plain data holder; its automatic properties raise no change events.
 */
namespace DaldaLia.M5.RcardModel
{
    public class CentralUnitConnectionModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
