
/*
 * Camera data; the properties are automatic, so setting one raises no PropertyChanged event,
 * unlike the settings.
 */
namespace DaldaLia.M5.RcardModel
{
    public class CameraModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CameraId { get; set; }
        public bool IsEnabled { get; set; }
        public int VideoSystemId { get; set; }
        /// <summary>'¤'-separated key=value pairs.</summary>
        public string Options { get; set; }
        public string URL { get; set; }
    }
}
