/*
 * Builds one page of admin items from SP_19_Blocked_Cards. It converts the rows to business
 * objects and maps each one to an AdminItem with the Blocked action and the Card type.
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
    public class BlockedCardsCriteria : AbstractSearchCriteria
    {
        public override List<AdminItem> Execute()
        {
            // A direct cast throws InvalidCastException when DataAccess is another type, so the null
            // check only covers DataAccess being null.
            var repository = (AdminBinDao)DataAccess;
            if (repository == null) throw new DataException("Could not open repository!");

            // Taken once, so every item in the page shares the same updated time.
            var now = DateTime.Now;

            // Both paging values must be present as integer text, or int.Parse throws. They go to
            // the procedure as start row, then page size.
            var startRow = int.Parse(Parameters["#STARTROW"]);
            var pageSize = int.Parse(Parameters["#PAGESIZE"]);

            var items = repository.GetDb().ReadObjectsByParams<DbClasses.AdminBinBase>(Connection, "SP_19_Blocked_Cards",
                new List<object> { startRow, pageSize });

            // AsOrdered keeps the rows in the order the repository returned them through the
            // parallel step. Each item gets id -1 and carries the row's id in ref_id; for example,
            // a row with id 42 becomes an item with id -1 and ref_id 42.
            var result = AdminBinConverter.ToBusiness(items.AsParallel().AsOrdered().ToList())
            .Select(e =>
                new AdminItem
                {
                    id = -1,
                    ref_id = e.id,
                    code = (int)AdminItem.Action.Blocked,
                    type = (int)AdminItemType.Card,
                    updated = now,

                    LastName = e.LastName,
                    FirstName = e.FirstName,
                    CardName = e.CardName,

                    DepartmentName = e.DepartmentName,
                    GroupName = e.GroupName
                });

            return result.ToList();
        }

        public override string GetFlag()
        {
            return "b";
        }

        public override string GetDescription()
        {
            return "This criteria returns all cards that have been blocked.";
        }
    }
}
