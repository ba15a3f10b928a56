/*
 * A minimal user contract holding an id and names. Its members are not marked required, so missing
 * elements deserialize to zero or null.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects
{
    [DataContract]
    public class UserTransferObject : TransferObject
    {
        [DataMember]
        public long UserId { get; set; }

        #region normal fields
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }
        #endregion
    }
}
