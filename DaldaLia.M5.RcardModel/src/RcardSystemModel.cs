
/*
 * Plain data holder; its automatic property raises no change event.
 */
namespace DaldaLia.M5.RcardModel
{
    public class RcardSystemModel : BaseModel
    {
        public string SystemName { get; set; }
    }
}
