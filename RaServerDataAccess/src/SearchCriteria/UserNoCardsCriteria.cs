/*
 * Reads one page of users from SP_19_Users_No_Card and converts the rows to business objects. It
 * emits one AdminItem per distinct user id, with the HasNoCard action and the User type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.RaServerDataAccess.Converters;

namespace DaldaLia.M5.RaServerDataAccess.SearchCriteria
{
    public class UserNoCardsCriteria : AbstractSearchCriteria
    {
        public override List<AdminItem> Execute()
        {
            var repository = (AdminBinDao)DataAccess;
            if (repository == null) throw new DataException("Could not open repository!");

            // One timestamp shared by every item.
            var now = DateTime.Now;
            // Records the user ids already emitted; the stored value is never read.
            var lookup = new Dictionary<int, int>();

            var result = new List<AdminItem>();

            var startRow = int.Parse(Parameters["#STARTROW"]);
            var pageSize = int.Parse(Parameters["#PAGESIZE"]);

            var items = repository.GetDb().ReadObjectsByParams<DbClasses.AdminBinBase>(Connection, "SP_19_Users_No_Card",
                new List<object> { startRow, pageSize });

            var usersWithoutCards = AdminBinConverter.ToBusiness(items);
            // The Where filter runs lazily, one element at a time, so an id added to lookup inside
            // the loop already excludes later rows with that id. For example, ids 5, 7, 5 give two
            // items, for 5 and 7, keeping the first row for 5.
            foreach (var user in usersWithoutCards.Where(u => !lookup.ContainsKey(u.id)))
            {
                result.Add(new AdminItem
                {
                    id = -1,
                    ref_id = user.id,
                    code = (int)AdminItem.Action.HasNoCard,
                    type = (int)AdminItemType.User,
                    updated = now,
                    LastName = user.LastName,
                    FirstName = user.FirstName,
                    CardName = user.CardName,
                    DepartmentName = user.DepartmentName,
                    GroupName = user.GroupName
                });

                lookup.Add(user.id, 1);
            }

            return result;
        }

        public override string GetFlag()
        {
            return "u";
        }

        public override string GetDescription()
        {
            return "This criteria returns all users that don't have any cards.";
        }
    }
}
