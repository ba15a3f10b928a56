/*
 * Fixed values 0 to 3 keep the numbers stable. An unset field reads as Create, because its value
 * is 0.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.MessageBase
{
    [DataContract]
    public enum RequestAction
    {
        [EnumMember]
        Create = 0, //INSERT

        [EnumMember]
        Read = 1, //SELECT

        [EnumMember]
        Update = 2, //UPDATE

        [EnumMember]
        Delete = 3 //DELETE
    }
}
