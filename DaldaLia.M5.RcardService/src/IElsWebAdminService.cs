/*
 * Declares two web admin searches, one for cards and one for message units, both using the generic
 * default request and response.
 */
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IElsWebAdminService
    {
        [OperationContract]
        DefaultResponse ElsWebAdmin_SearchCard(DefaultRequest request);

        [OperationContract]
        DefaultResponse ElsWebAdmin_SearchMessageUnit(DefaultRequest request);
    }
}
