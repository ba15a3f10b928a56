using System.Runtime.Serialization;
using M5ServerTypes;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A command for an alarm section, i.e. a unit's input (IoId): include, omit, test, or sign the alarm Id with
    /// the operator's password and a text.
    /// </summary>
    [DataContract]
    public class AlarmSectionCommand : AbstractRaCliCommand
    {
        public AlarmSectionCommand(int unitId, int port, Types.AlarmSectionControl control)
        {
            UnitId = unitId;
            IoId = port;
            CommandNumber = (int)control;
        }

        [DataMember] public int Id { get; set; } = -1;
        [DataMember] public int UnitId { get; set; }
        [DataMember] public int IoId { get; set; }
        [DataMember] public int ExtraParam { get; set; }
        [DataMember] public int Auto { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string SignText { get; set; }
    }

    /// <summary>
    /// A command for an alarm zone: the low byte of CommandNumber is the command, the next byte its parameter.
    /// </summary>
    [DataContract]
    public class AlarmZoneCommand : AbstractRaCliCommand
    {
        [DataMember] public int Id { get; set; } = -1;
    }
}
