using System.Collections.ObjectModel;
using System.Drawing;
using DaldaLia.M5.ImageToolkit;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingModel : BaseModel
    {
        private string _name;
        private Image _backgroundImage;
        private byte[] _backgroundImageBytes;
        private bool _showInRcontrol;
        private int _zoomLevel;

        public DrawingModel()
        {
            Items = new ObservableCollection<DrawingItemModel>();
        }

        public int Id { get; set; }
        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }
        public string Description { get; set; }
        public bool ShowInRcontrol { get => _showInRcontrol; set { _showInRcontrol = value; OnPropertyChanged(); } }
        public bool OperationalModeRequiresPassword { get; set; }
        public Image BackgroundImage { get => _backgroundImage; set { _backgroundImage = value; BackgroundImageBytes = ImageSerializer.ToByteArray(value); OnPropertyChanged(); OnPropertyChanged(nameof(Width)); OnPropertyChanged(nameof(Height)); } }

        /// <summary>
        /// The background as the views draw it: the image's PNG bytes whenever the image is set; R-Control sets
        /// the bytes alone when it loads a background.
        /// </summary>
        public byte[] BackgroundImageBytes { get => _backgroundImageBytes; set { _backgroundImageBytes = value; OnPropertyChanged(); } }
        public int ZoomLevel { get => _zoomLevel; set { _zoomLevel = value; OnPropertyChanged(); OnPropertyChanged(nameof(ZoomMultiplicator)); } }

        /// <summary>
        /// The drawing editor (DaldaLia.M5.DrawingEditorModule) scales the drawing by this: ZoomLevel in percent as a factor.
        /// </summary>
        public double ZoomMultiplicator => ZoomLevel / 100.0;

        /// <summary>
        /// The size of the drawing is the size of its background image (0 while none is loaded).
        /// </summary>
        public int Width => BackgroundImage?.Width ?? 0;

        public int Height => BackgroundImage?.Height ?? 0;
        /// <summary>-1 or 0: a root drawing.</summary>
        public int ParentModelId { get; set; }
        public ObservableCollection<DrawingItemModel> Items { get; set; }
    }
}
