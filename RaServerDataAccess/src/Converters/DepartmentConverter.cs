/*
 * Copies department records between DepartmentBase and the business Department, one object or a
 * list at a time. Both directions assign each of the six properties under the same name, so values
 * round-trip unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;

namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class DepartmentConverter
    {
        /// <summary>
        /// RaSecurityField, RaSecurityGroups and RaStamp travel with the department data, so a
        /// Department sent back through ToBase keeps them as they were read.
        /// </summary>
        public static DaldaLia.M5.BusinessObjects.Department ToBusiness(DepartmentBase baseObj)
        {
            return new Department
                {
                    DepartmentData = baseObj.DepartmentData,
                    DepartmentName = baseObj.DepartmentName,
                    PkDepartmentNumber = baseObj.PkDepartmentNumber,
                    RaSecurityField = baseObj.RaSecurityField,
                    RaSecurityGroups = baseObj.RaSecurityGroups,
                    RaStamp = baseObj.RaStamp
                };
        }

        /// <summary>
        /// Converts in list order. A null list throws from Select, and an empty list yields an
        /// empty list.
        /// </summary>
        public static List<DaldaLia.M5.BusinessObjects.Department> ToBusiness(List<DepartmentBase> baseObj)
        {
            return baseObj.Select(ToBusiness).ToList();
        }

        public static DepartmentBase ToBase(DaldaLia.M5.BusinessObjects.Department bo)
        {
            return new DepartmentBase
                {
                    DepartmentData = bo.DepartmentData,
                    DepartmentName = bo.DepartmentName,
                    PkDepartmentNumber = bo.PkDepartmentNumber,
                    RaSecurityField = bo.RaSecurityField,
                    RaSecurityGroups = bo.RaSecurityGroups,
                    RaStamp = bo.RaStamp
                };
        }

        public static List<DepartmentBase> ToBase(List<DaldaLia.M5.BusinessObjects.Department> items)
        {
            return items.Select(ToBase).ToList();
        }
    }
}
