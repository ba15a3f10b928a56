
namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// A setting whose access level the editor lets the user set (AccessLevel is carried by every BoolPropertyModel).
    /// </summary>
    public class BoolWithAccessLevelPropertyModel : BoolPropertyModel
    {
    }
}
