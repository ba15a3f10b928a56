using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// A change of a record that RaServer signals to its clients: table, record, operator, what happened and the
    /// changed values by column.
    /// </summary>
    public class M5DbMessage
    {
        public enum EventType
        {
            Update,
            Delete,
            Inserted,
            WorkProgress
        }

        public string SystemName { get; set; }
        public int OperatorPrimaryKey { get; set; }
        public int TableNr { get; set; }
        public int PostPrimaryKey { get; set; }
        public EventType Event { get; set; }
        public Dictionary<string, object> Changes { get; set; } = new Dictionary<string, object>();
    }
}
