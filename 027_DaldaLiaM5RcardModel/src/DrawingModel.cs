using System.Collections.ObjectModel;
using System.Drawing;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingModel : BaseModel
    {
        private string _name;
        private Image _backgroundImage;
        private bool _showInRcontrol;

        public DrawingModel()
        {
            Items = new ObservableCollection<DrawingItemModel>();
        }

        public int Id { get; set; }
        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }
        public string Description { get; set; }
        public bool ShowInRcontrol { get => _showInRcontrol; set { _showInRcontrol = value; OnPropertyChanged(); } }
        public bool OperationalModeRequiresPassword { get; set; }
        public Image BackgroundImage { get => _backgroundImage; set { _backgroundImage = value; OnPropertyChanged(); } }
        public byte[] BackgroundImageBytes { get; set; }
        public int ZoomLevel { get; set; }
        /// <summary>-1 or 0: a root drawing.</summary>
        public int ParentModelId { get; set; }
        public ObservableCollection<DrawingItemModel> Items { get; set; }
    }
}
