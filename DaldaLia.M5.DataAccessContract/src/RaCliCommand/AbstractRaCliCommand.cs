using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A control command for RaServer, sent by the clients through the service's ControlUnit operation.
    /// An id of -1 is unset: the data access does not send a command that lacks one.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DoorCommand))]
    [KnownType(typeof(DoorCommandUser))]
    [KnownType(typeof(AlarmSectionCommand))]
    [KnownType(typeof(AlarmZoneCommand))]
    [KnownType(typeof(AttendanceCommand))]
    [KnownType(typeof(CameraCommand))]
    public abstract class AbstractRaCliCommand
    {
        [DataMember] public int CommandNumber { get; set; }
    }
}
