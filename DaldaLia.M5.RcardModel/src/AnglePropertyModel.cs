
/*
 * Direction setting of a drawing item; Set raises PropertyChanged only when the angle changes.
 */
namespace DaldaLia.M5.RcardModel
{
    public class AnglePropertyModel : PropertyItemModel
    {
        private int _angle;

        /// <summary>Degrees.</summary>
        public int Angle { get { return _angle; } set { Set(ref _angle, value); } }
    }
}
