/*
 * Holds one event window's settings as plain integers and a name, with no logic of its own;
 * callers read and write each property directly.
 */
namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// An event window of an administrator.
    /// </summary>
    public class EventWindow : BusinessObject
    {
        public int PkEventWindow { get; set; }
        public int EventWindowType { get; set; }
        public int Behavior { get; set; }
        public int AndOr { get; set; }
        public int PkEventWindowAdminRef { get; set; }
        public int BitMask { get; set; }
        public int ShowAsTab { get; set; }
        public string EventWindowName { get; set; }
    }
}
