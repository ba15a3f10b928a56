using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.MessageBase
{
    /// <summary>
    /// Outcome flag on responses. Error is 0, so an unset value reads as Error.
    /// </summary>
    [DataContract]
    public enum MessageResponseType
    {
        [EnumMember]
        Error = 0,

        [EnumMember]
        Success = 1
    }
}
