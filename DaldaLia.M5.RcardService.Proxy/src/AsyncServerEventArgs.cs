using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// The result of a piece of server work (ServerAscWorkResultEventRaised callback).
    /// </summary>
    public class AsyncServerEventArgs : EventArgs
    {
        public int Id { get; set; }
        public int Param { get; set; }
        public int Error { get; set; }
        public string TextInfo { get; set; }
    }
}
