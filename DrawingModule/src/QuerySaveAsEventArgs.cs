/*
 * Save-prompt event data; Response stays Save unless a handler changes it.
 */
using System;
namespace DaldaLia.M5.Desktop
{
    class QuerySaveAsEventArgs : EventArgs
    {
        public QuerySaveAsEventArgs()
        {
            Response = SaveAsResponse.Save;
        }

        public SaveAsResponse Response { get; set; }
    }
}
