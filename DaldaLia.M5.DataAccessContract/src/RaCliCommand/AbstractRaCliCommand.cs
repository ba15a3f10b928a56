using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A control command for RaServer, sent by the clients through the service's ControlUnit operation.
    /// </summary>
    [DataContract]
    public abstract class AbstractRaCliCommand
    {
    }
}
