/*
 * Declares the WCF operations for the admin bin: searching and batch updates, listing criteria and
 * items, cleaning and deleting, setting the ignored state, and card and user actions such as
 * removing, restoring and blocking cards. Every operation takes an AdminBinRequest and returns an
 * AdminBinResponse, so the request shape stays the same and the caller chooses the action by
 * operation name.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    /// <summary>
    /// None of these operations is marked one-way, so each call waits for a reply message or a
    /// fault.
    /// </summary>
    [ServiceContract]
    public interface IAdminBinService
    {
        [OperationContract]
        AdminBinResponse SearchWithCriteria(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse BatchSearchAndUpdateAdminBin(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse CleanAdminBin(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse GetAdminBinCriterias(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse GetAdminBinItems(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse SetIgnoredState(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse UpdateAdminBin(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse DeleteAdminItems(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse RemoveCards(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse RestoreCards(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse RemoveUsers(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse BatchProcessExtraArgs(AdminBinRequest request);

        [OperationContract]
        AdminBinResponse BlockCard(AdminBinRequest request);
    }
}
