using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DaldaLia.M5.RcardModel
{
    /// <summary>
    /// Base of the client models; each mirrors a service transfer object member for member.
    /// </summary>
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public string ChangedTimeStamp { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
