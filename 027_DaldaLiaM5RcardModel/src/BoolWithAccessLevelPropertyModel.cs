
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithAccessLevelPropertyModel : BoolPropertyModel
    {
    }
}
