/*
 * Copies admin records field by field between the database class AdminBinBase and the business
 * object AdminItem, in both directions, and the list overloads run the single-item method on each
 * element in order. The base Name becomes CardName on the business side and back. Only the listed
 * fields are copied, so other AdminItem members such as updated or RaStamp keep their defaults.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public class AdminBinConverter
    {
        public static AdminItem ToBusiness(AdminBinBase aibase)
        {
            var adminItem = new AdminItem()
            {
                id = aibase.id,
                CardName = aibase.Name,
                DepartmentName = aibase.DepartmentName,
                GroupName  = aibase.GroupName,
                LastName = aibase.LastName,
                FirstName = aibase.FirstName,
                code = aibase.Code,
                type = aibase.Type,
                ref_id = aibase.ref_id,
                ignore = aibase.ignore
            };

            return adminItem;
        }

        /// <summary>
        /// Keeps list order and length; a null list makes Select throw ArgumentNullException, and a
        /// null element fails inside ToBusiness when its id is read.
        /// </summary>
        public static List<AdminItem> ToBusiness(List<AdminBinBase> adminItemBase)
        {
            return adminItemBase.Select(ToBusiness).ToList();
        }

        public static AdminBinBase ToBase(AdminItem adminItem)
        {
            var abase = new AdminBinBase()
            {
                id = adminItem.id,
                Name = adminItem.CardName,
                DepartmentName = adminItem.DepartmentName,
                GroupName = adminItem.GroupName,
                LastName = adminItem.LastName,
                FirstName = adminItem.FirstName,
                Code = adminItem.code,
                Type = adminItem.type,
                ignore = adminItem.ignore,
                ref_id = adminItem.ref_id
            };
            return abase;
        }

        public static List<AdminBinBase> ToBase(List<AdminItem> adminItems)
        {
            return adminItems.Select(ToBase).ToList();
        }
    }
}
