using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using SystemResources;

namespace RaEntityFrameworkContext.Fenvatia.Models
{
    /// <summary>
    /// Base of every Fenvatia entity: its RaServer table number (sent with each change), its key and its security
    /// groups. Entities travel to clients in DefaultResponse.EntityObjects.
    /// </summary>
    [DataContract]
    [KnownType(nameof(Entities))]
    public abstract class DbBase
    {
        protected DbBase(RaTable raTableNumber)
        {
            RaTableNumber = raTableNumber;
        }

        [NotMapped]
        [DataMember]
        public RaTable RaTableNumber { get; private set; }

        public abstract int Id { get; set; }

        [NotMapped]
        public virtual byte[] RaSecurityGroups { get; set; }

        /// <summary>
        /// The entities of this part, which travel as DbBase (DefaultRequest/DefaultResponse).
        /// </summary>
        private static IEnumerable<Type> Entities()
        {
            return typeof(DbBase).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(DbBase)));
        }
    }
}
