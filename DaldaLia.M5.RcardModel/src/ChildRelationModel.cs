
/*
 * Plain data holder; its automatic property raises no change event.
 */
namespace DaldaLia.M5.RcardModel
{
    public class ChildRelationModel : BaseModel
    {
        public bool HasChildren { get; set; }
    }
}
