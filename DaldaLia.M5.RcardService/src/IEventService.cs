using System.ServiceModel;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// The event part of IRcardService: it has no operations of its own; its events reach the clients through
    /// IEventServiceCallback.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IEventServiceCallback))]
    public interface IEventService
    {
    }
}
