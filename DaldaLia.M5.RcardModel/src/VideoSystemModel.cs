
/*
 * Video system data with connection address, port and options; the properties are automatic and
 * raise no change events.
 */
namespace DaldaLia.M5.RcardModel
{
    public class VideoSystemModel : BaseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public string IpAddress { get; set; }
        public int PortNumber { get; set; }
        /// <summary>'¤'-separated key=value pairs.</summary>
        public string ConfigurationOptions { get; set; }
    }
}
