using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.MessageBase
{
    /// <summary>
    /// Outcome flag on responses. Failure is 0, so an unset value reads as Failure.
    /// </summary>
    [DataContract]
    public enum MessageResponseType
    {
        [EnumMember]
        Failure = 0,

        [EnumMember]
        Success = 1
    }
}
