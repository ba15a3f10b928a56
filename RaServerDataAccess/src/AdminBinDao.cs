/*
 * Manages an admin bin of card and user entries through an IRepository and named stored
 * procedures. At construction it finds the criteria classes in the SearchCriteria namespace and
 * keeps one instance of each, keyed by its flag. The SearchWithCriteria overloads turn
 * command-line style arguments into these criteria, run them and return matching AdminItem rows,
 * which BatchSearchWithCriteria then inserts into the bin through UpdateAdminBin.
 * BatchProcessExtraArgsByPaging reads the bin page by page and applies remove, restore or block
 * actions, each of which also deletes the bin entry it handled. The data methods that touch the
 * repository directly throw DataException when no repository is set or the connection is closed;
 * later failures become false or an empty list, mostly after logging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Mono.Options;
using DaldaLia.M5.BusinessObjects;
using DaldaLia.M5.DataAccessContract;
using DaldaLia.M5.LoggingContract;
using DaldaLia.M5.RaServerDataAccess.Converters;
using DaldaLia.M5.RaServerDataAccess.DbClasses;
using DaldaLia.M5.RaServerDataAccess.Helpers;
using DaldaLia.M5.RaServerDataAccess.Storage;

namespace DaldaLia.M5.RaServerDataAccess {
    public class AdminBinDao : IAdminBinDao {
        /// <summary>
        /// Maps each criteria's GetFlag() value to one shared instance. ProcessInput writes
        /// parameters into these instances and never clears them, so a value set by one call stays
        /// until a later call overwrites it.
        /// </summary>
        private readonly IDictionary<string, AbstractSearchCriteria> _classMap = new Dictionary<string, AbstractSearchCriteria>();
        private readonly IRepository _repository;
        private readonly ILogger _log;
        /// <summary>
        /// Set only by UpdateAdminBin when an insert fails for a reason other than a unique key.
        /// Only the constructor resets it to null, so it keeps an old error across later successful
        /// calls.
        /// </summary>
        public Exception CurrentException { get; private set; }


        /// <summary>
        /// The criteria map is loaded once here, so the set of criteria is fixed for the life of
        /// this instance.
        /// </summary>
        public AdminBinDao(ILogger log, IRepository repository)
        {
            CurrentException = null;
            _log = log;
            _repository = repository;
            LoadCriteriaMap();
        }

        /// <summary>
        /// Assembly.Load and GetTypes run outside the try, so a failure there propagates out of the
        /// constructor. Only the instantiation and map filling are guarded.
        /// </summary>
        private void LoadCriteriaMap()
        {
            _classMap.Clear();
            // Picks public, non-abstract types in the SearchCriteria namespace. Each is created
            // through its parameterless constructor and cast to AbstractSearchCriteria.
            var searchCriteriaList = (from t in Assembly.Load("RaServerDataAccess").GetTypes().ToList()
                                      where t.Namespace == "DaldaLia.M5.RaServerDataAccess.SearchCriteria" && t.IsVisible && !t.IsAbstract
                                      select t).ToList();
            try {
                var searchCriterias = from sc in searchCriteriaList
                                      select (AbstractSearchCriteria) Activator.CreateInstance(sc);

                foreach (AbstractSearchCriteria sc in searchCriterias) {
                    // Dictionary.Add throws if two criteria return the same flag. The catch below
                    // then empties the whole map rather than keeping a partial one.
                    _classMap.Add(sc.GetFlag(), sc);
                }
            }
            catch (Exception ex) {
                // After a failure, no criteria are loaded: the help text lists only the fixed
                // commands, and every criteria search returns nothing.
                _classMap.Clear();
                Console.Error.WriteLine("Could not load criterias.");
                Console.Error.WriteLine("MSG: " + ex.Message);
            }
        }

        public string GetHelpString()
        {
            string result = "COMMANDS:\n\n";
            result += "-remallusers\tRemove all users in admin bin.\n\n\n";
            result += "-remallcards\tRemove all cards in admin bin.\n\n\n";
            result += "-resallcards\tRestore all cards in admin bin.\n\n\n";
            result += "-blockallcards\tBlocks all cards that are not marked as blocked in admin bin.\n\n\n";
            result += "SEARCH CRITERIAS:\n\n";
            // Appends one entry per loaded criteria flag, with its description, after the four
            // fixed commands.
            result = _classMap.Keys.Aggregate(result, (current, k) => current + ("-" + k + "\t" + _classMap[k].GetDescription() + "\n\n\n"));
            return result;
        }


        /// <summary>
        /// Searches with the given criteria arguments and copies the hits into the admin bin.
        /// </summary>
        public int BatchSearchWithCriteria(IRaSystemConnection connection, string[] args, int startRow,
            int pageSize, bool multiRequest)
        {
            List<AdminItem> list = SearchWithCriteria(connection, args, startRow, pageSize);
            if (!multiRequest) {
                // startRow never changes, so the loop ends only when a search returns no items. A
                // criteria whose Execute throws also yields an empty list and ends the loop.
                // UpdateAdminBin's result is ignored.
                while (list.Count != 0) {
                    UpdateAdminBin(connection, list);
                    list = SearchWithCriteria(connection, args, startRow, pageSize);
                }
            }
            else {
                UpdateAdminBin(connection, list);
            }
            // Without multiRequest this is always 0, because the loop exits only on an empty list.
            // With multiRequest it is the size of the single page inserted.
            return list.Count;
        }

        /// <summary>
        /// Parses the four bin commands from args and applies them to the items in the bin. It
        /// returns "hits", the number of actions attempted (successful or not), and "left", the
        /// size of the last page read.
        /// </summary>
        public Dictionary<string, int> BatchProcessExtraArgsByPaging(IRaSystemConnection connection, IEnumerable<string> args,
           bool ignore, int startRow,
           int pageSize, bool multiRequest)
        {
            var result = 0;
            var countOfItems = 0;
            var options = new OptionSet();
            var res = new Dictionary<string, int>();
            var argDict = new Dictionary<string, string> ();
            options.Add("remallusers", v => argDict.Add("remallusers", "remallusers"));
            options.Add("remallcards", v => argDict.Add("remallcards", "remallcards"));
            options.Add("resallcards", v => argDict.Add("resallcards", "resallcards"));
            options.Add("blockallcards", v => argDict.Add("blockallcards", "blockallcards"));
            // Arguments matching none of the four flags, criteria flags included, are left in the
            // list Parse returns, which is discarded.
            options.Parse(args);
            // With no recognised command the bin is not read at all.
            if (argDict.Count == 0) {
                res.Add("hits", 0);
                res.Add("left", 0);
                return res;
            }

            // The helper returns a materialised list, so the loops below iterate a snapshot while
            // entries are deleted from the bin.
            IEnumerable<AdminItem> paResult = GetAdminItemsByPagingHelper(connection, ignore, startRow, pageSize);
            IList<AdminItem> items = paResult as IList<AdminItem> ?? paResult.ToList();
            countOfItems = items.Count;

            // The bin is re-read after each pass until a page comes back empty. Remove, block and
            // restore all delete the bin entry they act on; an entry that no flag handles, or whose
            // action fails, stays in the bin, so the next page starts one row further for each.
            if (!multiRequest) {
                while (items.Count != 0) {
                    foreach (var item in items) {
                        var handled = false;
                        switch (item.type) {
                            case (int)AdminItemType.Card:
                                // For a card only one action runs, with precedence remove, then
                                // restore, then block. result counts the attempt even when the
                                // action returns false.
                                if (argDict.ContainsKey("remallcards")) { handled = RemoveCard(connection, item.ref_id); result++; }
                                else if (argDict.ContainsKey("resallcards")) { handled = UnBlockCard(connection, item.ref_id, item.id); result++; }
                                else if (argDict.ContainsKey("blockallcards")) { handled = BlockCard(connection, item.ref_id, item.id); result++; }
                                break;
                            case (int)AdminItemType.User:
                                if (argDict.ContainsKey("remallusers")) { handled = RemoveUser(connection, item.ref_id); result++; }
                                break;
                        }
                        // Example with pageSize 3, startRow 0 and only remallcards: a page of
                        // card, user, card removes both cards, and the unhandled user raises
                        // startRow to 1. The next read then starts past the user, which is now row
                        // 0.
                        if (!handled) startRow++;
                    }

                    // The helper's result is a List, so the cast succeeds and the fallback is not
                    // used. Because the loop exits on an empty page, "left" is 0 on return in this
                    // mode.
                    items = GetAdminItemsByPagingHelper(connection, ignore, startRow, pageSize) as IList<AdminItem> ?? items.ToList();
                    countOfItems = items.Count;

                }

            }
            else {
                // Only the single page already read is processed, and the actions' return values
                // are ignored. "left" reports how many items that page held.
                foreach (var item in items) {
                    switch (item.type) {
                        case (int)AdminItemType.Card:
                            if (argDict.ContainsKey("remallcards")) { RemoveCard(connection, item.ref_id); result++; }
                            else if (argDict.ContainsKey("resallcards")) { UnBlockCard(connection, item.ref_id, item.id); result++; }
                            else if (argDict.ContainsKey("blockallcards")) { BlockCard(connection, item.ref_id, item.id); result++; }
                            break;
                        case (int)AdminItemType.User:
                            if (argDict.ContainsKey("remallusers")) { RemoveUser(connection, item.ref_id); result++; }
                            break;
                    }
                }
            }
            res.Add("hits", result); res.Add("left", countOfItems);
            return res;
        }


        /// <summary>
        /// Turns arguments into the loaded criteria objects they name, writing each option value
        /// into that criteria's Parameters.
        /// </summary>
        private IEnumerable<AbstractSearchCriteria> ProcessInput(IEnumerable<string> args) {
            var searchCriterias = new List<AbstractSearchCriteria>();

            var optionMap = new Dictionary<string, string>();
            var options = new OptionSet();

            // Registers every loaded criteria flag as an option, and records only the first
            // occurrence of each flag.
            foreach (string op in _classMap.Keys) {
                string op1 = op;
                // The trailing ":" makes the value optional in Mono.Options. op1 is a
                // per-iteration copy used by the lambda.
                options.Add(op + ":", opArg => {
                    if (!optionMap.ContainsKey(op1)) {
                        optionMap.Add(op1, opArg);
                    }
                });
            }

            try {
                // If parsing throws, no criteria are returned at all, even for flags that parsed
                // correctly.
                options.Parse(args);
            } catch {
                return searchCriterias;
            }

            foreach (string o in optionMap.Keys) {
                try {
                    // A flag given without a value still selects its criteria, with whatever
                    // Parameters it already holds.
                    if (optionMap[o] != null && optionMap[o].Length != 0) {
                        // An option value has the form "key1:v1,key2:v2" and sets Parameters
                        // key1=v1 and key2=v2. Empty entries from doubled commas are dropped.
                        var parameters = optionMap[o].Split(new [] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parameters.Length != 0) {
                            // For "a:b:c" only a=b is stored. An entry without a value, such as
                            // "a" or ":v", has no pair[1] and throws.
                            foreach (var pair in parameters.Select(parameter => parameter.Split(new [] { ':' }, StringSplitOptions.RemoveEmptyEntries))) {
                                if (_classMap[o].Parameters.ContainsKey(pair[0])) {
                                    _classMap[o].Parameters.Remove(pair[0]);
                                }
                                // Replaces any earlier value for the key, so the last entry with a
                                // given key wins.
                                _classMap[o].Parameters.Add(pair[0], pair[1]);
                            }
                        }
                    }
                } catch {
                    // A malformed entry drops the whole criteria from the result, but pairs before
                    // it were already written into the shared instance.
                    continue;
                }
                searchCriterias.Add(_classMap[o]);
            }

            foreach (var v in searchCriterias.Select(v => v.ToString())) {
                // Prints the text after the last dot of each criteria's ToString().
                Console.WriteLine("Loaded criteria: " + v.Substring(v.LastIndexOf('.') + 1));
            }

            return searchCriterias;
        }

        /// <summary>
        /// Concatenates the results of every selected criteria; an item matched by two criteria
        /// appears twice.
        /// </summary>
        public List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args) {
            var result = new List<AdminItem>();

            IEnumerable<AbstractSearchCriteria> searchCriterias = ProcessInput(args);
            foreach (var sc in searchCriterias) {
                result.AddRange(SearchWithCriteria(connection, sc));
            }

            return result.ToList();
        }

        public List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args,
            int startRow, int pageSize) {
            var result = new List<AdminItem>();
            IEnumerable<AbstractSearchCriteria> searchCriterias = ProcessInput(args);

            foreach (var sc in searchCriterias) {
                // Remove returns false when a key is absent, so this resets both paging values
                // without throwing. Every criteria gets the same start row and page size.
                sc.Parameters.Remove("#STARTROW");
                sc.Parameters.Remove("#PAGESIZE");
                sc.Parameters.Add("#STARTROW", startRow.ToString());
                sc.Parameters.Add("#PAGESIZE", pageSize.ToString());
                result.AddRange(SearchWithCriteria(connection, sc));
            }

            return result.ToList();
        }

        /// <summary>
        /// Runs one criteria against the connection, handing it this DAO through AddDataAccess
        /// before Execute.
        /// </summary>
        public List<AdminItem> SearchWithCriteria(IRaSystemConnection connection,
            AbstractSearchCriteria sc) {

            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }

            try {
                sc.AddDataAccess(connection, this);
                return sc.Execute();
            }
            catch {
                // Any failure inside the criteria looks the same as a search with no matches.
                return new List<AdminItem>();
            }
        }

        /// <summary>
        /// Gives code in this assembly the repository this DAO was built with.
        /// </summary>
        internal IRepository GetDb() {
            return _repository;
        }

        /// <summary>
        /// viewAll is passed to the paging procedure as its ignore argument, 1 or 0. Any read
        /// failure returns an empty list.
        /// </summary>
        public List<AdminItem> GetAllAdminBinObjectsByPaging(IRaSystemConnection connection, bool viewAll, int startRow, int pageSize) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                return GetAdminItemsByPagingHelper(connection, viewAll, startRow, pageSize).ToList();
            }
            catch {
                return new List<AdminItem>();
            }
        }

        /// <summary>
        /// Sets the ignore flag and the update time (local DateTime.Now) on the bin entries read
        /// for rowId, writing each back under its own id.
        /// </summary>
        public bool SetIgnoredState(IRaSystemConnection connection, int rowId, bool ignoreState) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                IEnumerable<AdminItem> items = GetAdminItemsHelper(connection, "SP_87_Get_Item_By_Index", rowId);
                foreach (AdminItem item in items) {
                    item.ignore = ignoreState;
                    item.updated = DateTime.Now;
                    _repository.UpdateObject<AdminItemBase>(connection, "SP_87_Get_Item_By_Index", AdminItemConverter.ToBase(item), item.id);
                }
                // Also returns true when no entry matched rowId.
                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        public bool DeleteAdminItems(IRaSystemConnection connection, List<AdminItem> adminItems) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                // Deletes one entry at a time, so a failure leaves the earlier entries deleted and
                // returns false.
                foreach (AdminItem item in adminItems) {
                    DeleteAdminBinItemHelper(connection, item.id);
                }
                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        public bool RemoveCard(IRaSystemConnection connection, int cardId) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                // Single throws when no card or several cards match, and the catch turns that into
                // false.
                Cards card = GetCardsHelper(connection, "SP_2_Get_Card_By_Index", cardId).Single(r => r.PkCardCounter == cardId);
                if (card == null) { return false; }
                // The bin entries pointing at the card are read before the card is deleted. If a
                // later entry delete fails, the card is already gone and the method returns false.
                IEnumerable<AdminItem> aiItems = GetAdminItemsByNonPagingHelper(connection, cardId, (int)AdminItemType.Card);

                _repository.DeleteObjectById(connection, "SP_2_Get_Card_By_Index", card.PkCardCounter);

                foreach (AdminItem item in aiItems) {
                    DeleteAdminBinItemHelper(connection, item.id);
                }

                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Marks the card blocked, then deletes only the bin entry adminRowId, not other entries
        /// pointing at the same card.
        /// </summary>
        public bool BlockCard(IRaSystemConnection connection, int cardId, int adminRowId) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                Cards card = GetCardsHelper(connection, "SP_2_Get_Card_By_Index", cardId).Single(r => r.PkCardCounter == cardId);
                if (card == null) { return false; }

                card.Blocked = 1;

                _repository.UpdateObject<CardsBase>(connection, "SP_2_Get_Card_By_Index", CardsConverter.ToBase(card), card.PkCardCounter);

                DeleteAdminBinItemHelper(connection, adminRowId);
                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Used for the restore command: clears Blocked and deletes only the bin entry adminRowId.
        /// </summary>
        public bool UnBlockCard(IRaSystemConnection connection, int cardId, int adminRowId) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                Cards card = GetCardsHelper(connection, "SP_2_Get_Card_By_Index", cardId).Single(r => r.PkCardCounter == cardId);
                if (card == null) { return false; }

                card.Blocked = 0;

                _repository.UpdateObject<CardsBase>(connection, "SP_2_Get_Card_By_Index", CardsConverter.ToBase(card), card.PkCardCounter);

                DeleteAdminBinItemHelper(connection, adminRowId);
                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes a user, the cards read for that user, and the bin entries pointing at the user,
        /// in that order.
        /// </summary>
        public bool RemoveUser(IRaSystemConnection connection, int userId) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            try {
                Users user = GetUsersHelper(connection, "SP_16_All_Data_From_User_By_Index", userId).Single(r => r.PkUserNumber == userId);
                if (user == null) { return false; }

                // Both lists are read before the first delete, so the deletes below work from the
                // state before the user was removed.
                IEnumerable<Cards> cards = GetCardsHelper(connection, "SP_2_Get_Cards_By_User", userId);
                IEnumerable<AdminItem> aiItems = GetAdminItemsByNonPagingHelper(connection, userId, (int)AdminItemType.User);

                _repository.DeleteObjectById(connection, "SP_16_All_Data_From_User_By_Index", user.PkUserNumber);

                foreach (Cards card in cards) {
                    _repository.DeleteObjectById(connection, "SP_2_Get_Card_By_Index", card.PkCardCounter);
                }

                foreach (AdminItem item in aiItems) {
                    DeleteAdminBinItemHelper(connection, item.id);
                }

                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        public bool UpdateAdminBin(IRaSystemConnection connection, List<AdminItem> updateList) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            // An empty list returns true without touching the repository.
            if (updateList.Count == 0) { return true; }
            try {
                foreach (AdminItem adminItem in updateList) {
                    try {
                        // Each item is created with id -1. Items before a failing one stay
                        // inserted.
                        _repository.CreateObject<AdminItemBase>(connection, "SP_87_Get_Item_By_Index", AdminItemConverter.ToBase(adminItem), -1);
                    }
                    catch (Exception e) {
                        // A unique-key error means the item is in the bin already: it is skipped
                        // and the items after it are still inserted. Any other error is kept in
                        // CurrentException and returns false.
                        if (e.ToString().ToLower().IndexOf("unique key", StringComparison.Ordinal) != -1) {
                            continue;
                        }
                        else {
                            CurrentException = e;
                            return false;
                        }
                    }
                }
                return true;

            }
            catch (Exception e) {
                _log.Error(e);
                _log.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Deletes every bin entry returned by the two procedures below. If the first part fails,
        /// the second is not run.
        /// </summary>
        public bool CleanAdminBin(IRaSystemConnection connection) {
            if (_repository == null || connection == null || !connection.IsConnected) {
                throw new DataException("Could not open connection!");
            }
            IEnumerable<AdminItem> aiItems;
            try {
                aiItems = GetAdminItemsHelper(connection, "SP_87_Users_Not_In_Users_Table");
                foreach (AdminItem adminItem in aiItems) {
                    DeleteAdminBinItemHelper(connection, adminItem.id);
                }

                aiItems = GetAdminItemsHelper(connection, "SP_87_Cards_Not_In_Cards_Table");
                foreach (AdminItem adminItem in aiItems) {
                    DeleteAdminBinItemHelper(connection, adminItem.id);
                }
                return true;
            }
            catch (Exception e) {
                _log.Fatal(AdminBinHelpers.GetCurrentMethod() + "(): " + e);
                _log.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Every bin deletion in this class goes through here, by entry id.
        /// </summary>
        private void DeleteAdminBinItemHelper(IRaSystemConnection connection, int itemId) {
            _repository.DeleteObjectById(connection, "SP_87_Get_Item_By_Index", itemId);
        }

        /// <summary>
        /// Passes startRow, pageSize and ignore (as 1 or 0) to the paging procedure in that order,
        /// and converts rows with AdminBinConverter.
        /// </summary>
        private IEnumerable<AdminItem> GetAdminItemsByPagingHelper(IRaSystemConnection connection, bool ignore,
            int startRow, int pageSize) {
            return AdminBinConverter.ToBusiness(
                _repository.ReadObjectsByParams<AdminBinBase>(connection,
                    "SP_87_Get_All_Items",
                    new List<object>() { startRow, pageSize, ignore ? 1 : 0 })
                ).ToList();
        }

        /// <summary>
        /// Reads all bin entries with the given reference id and item type, without paging.
        /// </summary>
        private IEnumerable<AdminItem> GetAdminItemsByNonPagingHelper(IRaSystemConnection connection, int refId,
            int objectType) {
            return AdminItemConverter.ToBusiness(
                _repository.ReadObjectsByParams<AdminItemBase>(connection,
                    "SP_87_Get_All_Items_By_Refid_Type",
                    new List<object> { refId, objectType })
                ).ToList();
        }

        /// <summary>
        /// ToList runs the query at once, so callers get a fixed list that later deletes do not
        /// change.
        /// </summary>
        private IEnumerable<AdminItem> GetAdminItemsHelper(IRaSystemConnection connection, string sp) {
            return AdminItemConverter.ToBusiness(
                _repository.ReadObjects<AdminItemBase>(connection, sp))
                .ToList();
        }

        private IEnumerable<AdminItem> GetAdminItemsHelper(IRaSystemConnection connection, string sp, int adminId) {
            return AdminItemConverter.ToBusiness(
                _repository.ReadObjectsById<AdminItemBase>(connection, sp, adminId))
                .ToList();
        }

        private IEnumerable<Cards> GetCardsHelper(IRaSystemConnection connection, string sp, int id) {
            return CardsConverter.ToBusiness(
                _repository.ReadObjectsById<CardsBase>(connection, sp, id))
                .ToList();
        }

        private IEnumerable<Users> GetUsersHelper(IRaSystemConnection connection, string sp, int id) {
            return UsersConverter.ToBusiness(
                _repository.ReadObjectsById<UsersBase>(connection, sp, id))
                .ToList();
        }
    }
}
