using System;

namespace DaldaLia.M5.DataAccessContract.DataObjects
{
    /// <summary>
    /// A buffered asynchronous server event, sent to web clients as JSON (GetAsyncEvents).
    /// </summary>
    public class AsyncServerEvent
    {
        public int Id { get; set; }
        public int Error { get; set; }
        public int Param { get; set; }
        public string TextInfo { get; set; }
        public DateTime ReceivedDateTime { get; set; }
    }
}
