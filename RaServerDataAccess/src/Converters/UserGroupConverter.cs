/*
 * Converts user groups between UserGroupBase rows and UserGroup business objects by copying six
 * same-named properties in each direction, for single objects or lists.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class UserGroupConverter
    {
        /// <summary>
        /// RaStamp is copied as an ordinary property here, not through a BusinessObject cast. All
        /// values, the security fields among them, pass through unchanged, and a null argument
        /// throws NullReferenceException.
        /// </summary>
        public static UserGroup ToBusiness(UserGroupBase baseObj)
        {
            return new UserGroup
            {
                GroupData = baseObj.GroupData,
                GroupName = baseObj.GroupName,
                PkGroupNumber = baseObj.PkGroupNumber,
                RaSecurityField = baseObj.RaSecurityField,
                RaStamp = baseObj.RaStamp,
                RaSecurityGroups = baseObj.RaSecurityGroups
            };
        }

        public static List<UserGroup> ToBusiness(List<UserGroupBase> baseObj)
        {
            return baseObj.Select(ToBusiness).ToList();
        }

        public static UserGroupBase ToBase(UserGroup bo)
        {
            return new UserGroupBase
            {
                GroupData = bo.GroupData,
                GroupName = bo.GroupName,
                PkGroupNumber = bo.PkGroupNumber,
                RaSecurityField = bo.RaSecurityField,
                RaStamp = bo.RaStamp,
                RaSecurityGroups = bo.RaSecurityGroups
            };
        }

        /// <summary>
        /// Each element goes through ToBase, so a single null element throws NullReferenceException
        /// and no list is returned.
        /// </summary>
        public static List<UserGroupBase> ToBase(List<UserGroup> items)
        {
            return items.Select(ToBase).ToList();
        }
    }
}
