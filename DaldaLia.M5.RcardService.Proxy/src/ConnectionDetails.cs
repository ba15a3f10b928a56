namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Where the client is logged on: the server's host, the system and the operator.
    /// </summary>
    public class ConnectionDetails
    {
        public string ServerName { get; set; }
        public string RcardSystemName { get; set; }
        public string UserName { get; set; }
    }
}
