/*
 * Declares the operations on admin bin items: searching by command-line style arguments or by an
 * AbstractSearchCriteria, paging through results, marking items ignored, updating, deleting and
 * cleaning the bin, and acting on the cards and users items refer to. Every method except
 * GetHelpString takes the IRaSystemConnection to run against.
 */
using DaldaLia.M5.BusinessObjects;
using System;
using System.Collections.Generic;

namespace DaldaLia.M5.DataAccessContract
{
    public interface IAdminBinDao
    {
        Exception CurrentException { get; }
        string GetHelpString();
        /// <summary>
        /// Returns an int rather than a list, unlike SearchWithCriteria; startRow and pageSize
        /// select the page.
        /// </summary>
        int BatchSearchWithCriteria(IRaSystemConnection connection, string[] args, int startRow, int pageSize, bool multiRequest);
        Dictionary<string, int> BatchProcessExtraArgsByPaging(IRaSystemConnection connection, IEnumerable<string> args, bool ignore, int startRow, int pageSize, bool multiRequest);
        List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args);
        List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, string[] args, int startRow, int pageSize);
        /// <summary>
        /// The criteria object carries its own Connection and DataAccess, set through
        /// AddDataAccess, separately from the connection argument here.
        /// </summary>
        List<AdminItem> SearchWithCriteria(IRaSystemConnection connection, AbstractSearchCriteria sc);
        List<AdminItem> GetAllAdminBinObjectsByPaging(IRaSystemConnection connection, bool viewAll, int startRow, int pageSize);
        bool SetIgnoredState(IRaSystemConnection connection, int rowId, bool ignoreState);
        bool DeleteAdminItems(IRaSystemConnection connection, List<AdminItem> adminItems);
        bool RemoveCard(IRaSystemConnection connection, int cardId);
        bool BlockCard(IRaSystemConnection connection, int cardId, int adminRowId);
        bool UnBlockCard(IRaSystemConnection connection, int cardId, int adminRowId);
        bool RemoveUser(IRaSystemConnection connection, int userId);
        bool UpdateAdminBin(IRaSystemConnection connection, List<AdminItem> updateList);
        bool CleanAdminBin(IRaSystemConnection connection);
    }
}
