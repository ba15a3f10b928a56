using System.ComponentModel;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// A setting of a drawing item; Description, Comment and Group are text ids.
    /// </summary>
    public class PropertyItemModel : INotifyPropertyChanged
    {
        public int Description { get; set; }
        public int Comment { get; set; }
        public int Group { get; set; }
        public string ChangedTimeStamp { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
