/*
 * Carries a camera id, its video system id and an action, with the action stored as CommandNumber.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.DataAccessContract.RaCliCommand
{
    /// <summary>
    /// A command for a camera of a video system.
    /// </summary>
    [DataContract]
    public class CameraCommand : AbstractRaCliCommand
    {
        public enum CommandType
        {
            ACTIVATE,
            DEACTIVATE,
            SHOW,
            HIDE
        }

        public CameraCommand(int id, int videoSystemId, CommandType type)
        {
            Id = id;
            VideoSystemId = videoSystemId;
            // The enum has no explicit values, so ACTIVATE sends 0 and HIDE sends 3; reordering
            // the members changes what is sent.
            CommandNumber = (int)type;
        }

        [DataMember] public int Id { get; set; }
        [DataMember] public int VideoSystemId { get; set; }
    }
}
