using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Progress of a piece of server work (ServerWorkInfoEventRaised callback).
    /// </summary>
    public class WorkInfoEventArgs : EventArgs
    {
        public int Id { get; set; }
        public int WorkType { get; set; }
        public int Error { get; set; }
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int Param3 { get; set; }
        public int Param4 { get; set; }
        public string TextInfo { get; set; }
    }
}
