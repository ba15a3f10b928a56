/*
 * Converts user records between UsersBase rows and Users business objects, one at a time or as
 * lists. Both directions copy the same 37 properties, each under the same name on both types and
 * in the same alphabetical order, so the two initializers can be checked against each other line
 * by line. No value is transformed: names, contact details, photo data, the web password and the
 * Ra security and stamp fields pass through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
namespace DaldaLia.M5.RaServerDataAccess.Converters
{
    public static class UsersConverter
    {
        /// <summary>
        /// A null row throws NullReferenceException here rather than returning null. Any Users
        /// property not assigned in this initializer keeps its default value.
        /// </summary>
        public static Users ToBusiness(UsersBase usersBase)
        {
            return new Users
            {
                Address = usersBase.Address,
                CardAmount = usersBase.CardAmount,
                City = usersBase.City,
                CustomField1 = usersBase.CustomField1,
                CustomField2 = usersBase.CustomField2,
                CustomField3 = usersBase.CustomField3,
                CustomField4 = usersBase.CustomField4,
                CustomField5 = usersBase.CustomField5,
                DebFreeSum = usersBase.DebFreeSum,
                Email = usersBase.Email,
                EmploymentNumber = usersBase.EmploymentNumber,
                EmploymentText = usersBase.EmploymentText,
                Extra = usersBase.Extra,
                FirstName = usersBase.FirstName,
                FkDEBPriceList = usersBase.FkDEBPriceList,
                FkDepartment = usersBase.FkDepartment,
                FkFloor = usersBase.FkFloor,
                FkFolder = usersBase.FkFolder,
                FkUserGroup = usersBase.FkUserGroup,
                IsPOC = usersBase.IsPOC,
                LastName = usersBase.LastName,
                PathPhotoFile = usersBase.PathPhotoFile,
                Phone1 = usersBase.Phone1,
                Phone2 = usersBase.Phone2,
                Phone3 = usersBase.Phone3,
                PhoneConnectionNumber = usersBase.PhoneConnectionNumber,
                PhoneConnectionText = usersBase.PhoneConnectionText,
                Photo = usersBase.Photo,
                PkUserNumber = usersBase.PkUserNumber,
                PostalCode = usersBase.PostalCode,
                RaFkAdminNumber = usersBase.RaFkAdminNumber,
                RaPkExternal = usersBase.RaPkExternal,
                RaSecurityField = usersBase.RaSecurityField,
                RaStamp = usersBase.RaStamp,
                Type = usersBase.Type,
                WebAccess = usersBase.WebAccess,
                WebPassword = usersBase.WebPassword
            };
        }

        /// <summary>
        /// Select keeps order and count, so the result lines up index for index with the input; a
        /// null list throws ArgumentNullException.
        /// </summary>
        public static List<Users> ToBusiness(List<UsersBase> usersBase)
        {
            return usersBase.Select(ToBusiness).ToList();
        }

        /// <summary>
        /// This mirrors ToBusiness, and both initializers must stay in step. A property assigned in
        /// only one direction is lost on a round trip; for example, a new field read in ToBusiness
        /// but missing here would be written back with its default.
        /// </summary>
        public static UsersBase ToBase(Users users)
        {
            return new UsersBase
            {
                Address = users.Address,
                CardAmount = users.CardAmount,
                City = users.City,
                CustomField1 = users.CustomField1,
                CustomField2 = users.CustomField2,
                CustomField3 = users.CustomField3,
                CustomField4 = users.CustomField4,
                CustomField5 = users.CustomField5,
                DebFreeSum = users.DebFreeSum,
                Email = users.Email,
                EmploymentNumber = users.EmploymentNumber,
                EmploymentText = users.EmploymentText,
                Extra = users.Extra,
                FirstName = users.FirstName,
                FkDEBPriceList = users.FkDEBPriceList,
                FkDepartment = users.FkDepartment,
                FkFloor = users.FkFloor,
                FkFolder = users.FkFolder,
                FkUserGroup = users.FkUserGroup,
                IsPOC = users.IsPOC,
                LastName = users.LastName,
                PathPhotoFile = users.PathPhotoFile,
                Phone1 = users.Phone1,
                Phone2 = users.Phone2,
                Phone3 = users.Phone3,
                PhoneConnectionNumber = users.PhoneConnectionNumber,
                PhoneConnectionText = users.PhoneConnectionText,
                Photo = users.Photo,
                PkUserNumber = users.PkUserNumber,
                PostalCode = users.PostalCode,
                RaFkAdminNumber = users.RaFkAdminNumber,
                RaPkExternal = users.RaPkExternal,
                RaSecurityField = users.RaSecurityField,
                RaStamp = users.RaStamp,
                Type = users.Type,
                WebAccess = users.WebAccess,
                WebPassword = users.WebPassword
            };
        }

        /// <summary>
        /// A null element throws NullReferenceException inside ToBase, and no partial list is
        /// returned.
        /// </summary>
        public static List<UsersBase> ToBase(List<Users> users)
        {
            return users.Select(ToBase).ToList();
        }
    }
}
