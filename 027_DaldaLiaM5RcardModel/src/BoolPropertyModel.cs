
namespace DaldaLia.M5.RcardModel
{
    public class BoolPropertyModel : PropertyItemModel
    {
        private bool _isActivated;

        public bool IsActivated { get { return _isActivated; } set { Set(ref _isActivated, value); } }
    }
}
