namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// An extra event pushed by the service (ExtraEventRaised callback); the arguments are a comma list.
    /// </summary>
    public class ExtraEvent
    {
        public ExtraEvent(int eventType, string eventArguments)
        {
            EventType = eventType;
            EventArguments = eventArguments;
        }

        public int EventType { get; }
        public string EventArguments { get; }
    }
}
