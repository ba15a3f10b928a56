namespace DaldaLia.M5.BusinessObjects.Video
{
    /// <summary>
    /// A video system (recorder) and how to reach it.
    /// </summary>
    public class VideoSystem : BusinessObject
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public int PortNumber { get; set; }
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public string ConfigurationOptions { get; set; }
    }
}
