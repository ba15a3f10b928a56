namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// The server's version and the logged-on operator's rights, as '¤'-separated text.
    /// </summary>
    public class ServerInfo : BusinessObject
    {
        public string ServerInfoString { get; set; }
    }
}
