using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// A setting of a drawing item; Description, Comment and Group are text ids. A change of a setting's value is
    /// notified, so that an edit made on several selected items at once reaches each of them.
    /// </summary>
    public class PropertyItemModel : INotifyPropertyChanged
    {
        public int Description { get; set; }
        public int Comment { get; set; }
        public int Group { get; set; }
        public string ChangedTimeStamp { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
