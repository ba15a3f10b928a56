namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// Buffers the asynchronous server events for the web clients.
    /// </summary>
    public interface IEventBufferDao
    {
    }
}
