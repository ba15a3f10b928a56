
namespace DaldaLia.M5.RcardModel
{
    public class BoolPropertyModel : PropertyItemModel
    {
        public bool IsActivated { get; set; }
    }
}
