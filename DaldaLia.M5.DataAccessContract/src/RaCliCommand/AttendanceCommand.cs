using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A command for an attendance area: set its counter (LCount), stop counting or anti-passback for DwTime, or
    /// reset the area or one card (PkCard) in it.
    /// </summary>
    [DataContract]
    public class AttendanceCommand : AbstractRaCliCommand
    {
        public enum CommandType
        {
            ADJUST_COUNTER = 0,
            STOP_COUNTER = 1,
            STOP_APB = 2,
            RESET = 3,
            RESET_CARD = 4
        }

        public AttendanceCommand(int areaId, CommandType type)
        {
            Id = areaId;
            CommandNumber = (int)type;
        }

        [DataMember] public int Id { get; set; }
        [DataMember] public int LCount { get; set; } = -1;
        [DataMember] public int PkCard { get; set; } = -1;
        [DataMember] public int DwTime { get; set; } = -1;
    }
}
