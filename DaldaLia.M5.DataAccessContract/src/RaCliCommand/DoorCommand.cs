using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A door control command (open, block, unlock...) for a door unit, for Time seconds, with a display text.
    /// </summary>
    [DataContract]
    public class DoorCommand : AbstractRaCliCommand
    {
        public DoorCommand(int unitId, Types.DoorControl command)
        {
            UnitId = unitId;
            CommandNumber = (int)command;
        }

        [DataMember] public int UnitId { get; set; }
        [DataMember] public int Time { get; set; }
        [DataMember] public string Message { get; set; }
    }

    /// <summary>
    /// A door control command given in a user's name.
    /// </summary>
    [DataContract]
    public class DoorCommandUser : AbstractRaCliCommand
    {
        [DataMember] public int UnitId { get; set; } = -1;
        [DataMember] public int Time { get; set; }
        [DataMember] public int PkUser { get; set; }
        [DataMember] public string ClientInfo { get; set; }
    }
}
