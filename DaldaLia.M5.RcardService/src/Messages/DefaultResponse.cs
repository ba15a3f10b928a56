/*
 * General response that can return transfer objects, entity objects or any Data value. All three
 * are optional.
 */
#region

using System.Collections.Generic;
using System.Runtime.Serialization;
using RaEntityFrameworkContext.Fenvatia.Models;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;



#endregion

namespace DaldaLia.M5.RcardService.Messages
{
    /// <summary>
    /// KnownType registers DbResult and QueryObject, so the serializer can write and read them
    /// where a broader declared type holds them, such as the object-typed Data field.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DbResult))]
    [KnownType(typeof(QueryObject))]
    public class DefaultResponse : ResponseBase
    {
        [DataMember(IsRequired = false)]
        public TransferObject[] Objects;
        [DataMember(IsRequired = false)]
        public List<DbBase> EntityObjects;
        [DataMember(IsRequired = false)]
        public object Data;

        public DefaultResponse()
        {
        }

        public DefaultResponse(string correlationId) : base(correlationId)
        {
        }
    }
}
