
namespace DaldaLia.M5.RcardModel
{
    public class BoolWithTimeSpanPropertyModel : BoolPropertyModel
    {
        /// <summary>Seconds.</summary>
        public int TimeSpan { get; set; }
        public bool UserCanShortenTimeSpan { get; set; }
    }
}
