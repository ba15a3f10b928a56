/*
 * Maps admin items between the database class AdminItemBase and the business object AdminItem,
 * copying ids, code, type, the ignore and updated flags and RaStamp, with list overloads that map
 * each element in order. Card, person, department and group names are not part of this mapping and
 * keep their defaults.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class AdminItemConverter
    {
        public static AdminItem ToBusiness(AdminItemBase adminItemBase)
        {
            var alarmArea = new AdminItem()
            {
               id = adminItemBase.id,
               ref_id = adminItemBase.ref_id,
               code = adminItemBase.code,
               updated = adminItemBase.updated,
               ignore = adminItemBase.ignore,
               type = adminItemBase.type,
               RaStamp = adminItemBase.RaStamp,
            };
            // The stamp is also exposed as ChangedTimeStamp, but ToBase reads back only RaStamp,
            // so changing just ChangedTimeStamp is not written to the base object.
            alarmArea.ChangedTimeStamp = adminItemBase.RaStamp;
            return alarmArea;
        }

        public static List<AdminItem> ToBusiness(List<AdminItemBase> adminItemBase)
        {
            return adminItemBase.Select(ToBusiness).ToList();
        }

        public static AdminItemBase ToBase(AdminItem adminItem)
        {
            return new AdminItemBase()
            {
                id = adminItem.id,
                ref_id = adminItem.ref_id,
                code = adminItem.code,
                ignore = adminItem.ignore,
                type = adminItem.type,
                updated = adminItem.updated,
                RaStamp = adminItem.RaStamp,
            };
        }

        public static List<AdminItemBase> ToBase(List<AdminItem> adminItems)
        {
            return adminItems.Select(ToBase).ToList();
        }
    }
}
