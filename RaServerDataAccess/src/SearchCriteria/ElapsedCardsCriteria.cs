/*
 * Reads one page from SP_19_User_Card_EventTime_BreakDate for a break date a set number of days
 * before now. Each returned row becomes an AdminItem with the Elapsed action and the Card type.
 * The days value comes from Parameters, with a default set in the constructor.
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
    public class ElapsedCardsCriteria : AbstractSearchCriteria
    {
        public ElapsedCardsCriteria()
        {
            // Stored as text and parsed in Execute, so any replacement value must also be integer
            // text.
            Parameters.Add("days", "180");
        }

        public override List<AdminItem> Execute()
        {
            var repository = (AdminBinDao)DataAccess;
            if (repository == null) throw new DataException("Could not open repository!");

            int runDays;
            // Only this parse is guarded. Any failure reading days gives an empty list instead of
            // an exception, while the paging parses below still throw.
            try
            {
                runDays = int.Parse(Parameters["days"]);
            }
            catch
            {
                // There was a problem converting
                return new List<AdminItem>();
            }

            // Zero or negative days also give an empty list, before any query runs.
            if (runDays < 1) return new List<AdminItem>();

            var now = DateTime.Now;
            var days = new TimeSpan(runDays, 0, 0, 0);
            var breakDate = now.Subtract(days);
            // The time part is fixed at 000000, so the break point is the start of that calendar
            // day, not the current time of day. For example, with days 30 the string is the
            // yyyyMMdd of 30 days ago followed by six zeros.
            var date = breakDate.ToString("yyyyMMdd") + "000000";

            var startRow = int.Parse(Parameters["#STARTROW"]);
            var pageSize = int.Parse(Parameters["#PAGESIZE"]);

            var items = repository.GetDb().ReadObjectsByParams<DbClasses.AdminBinBase>(Connection, "SP_19_User_Card_EventTime_BreakDate",
                new List<object> { date, startRow, pageSize });

            var result = AdminBinConverter.ToBusiness(items.AsParallel().AsOrdered().ToList())
           .Select(e => new AdminItem
           {
               id = -1,
               ref_id = e.id,
               code = (int)AdminItem.Action.Elapsed,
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
            return "e";
        }

        public override string GetDescription()
        {
            return "This criteria returns all users that haven't used their card(s) within X days back in time.\n"
                + "\tEXAMPLE: -" + GetFlag() + "=days:30 to set a break date 30 days back in time from now.";
        }
    }
}
