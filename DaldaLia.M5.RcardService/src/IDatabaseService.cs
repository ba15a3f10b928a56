/*
 * Declares generic database operations in which the entity kind is passed as a type string next to
 * the request. Save and Delete take no type string.
 */
using System;
using System.ServiceModel;
using DaldaLia.M5.RcardService.Messages;

namespace DaldaLia.M5.RcardService
{
    [ServiceContract]
    public interface IDatabaseService
    {
        /// <summary>
        /// Obsolete only warns callers at compile time, so ReadMany and Read remain callable
        /// members of the contract beside Select and SelectOne.
        /// </summary>
        [Obsolete("Use Select-method instead")]
        [OperationContract]
        DefaultResponse ReadMany(DefaultRequest request, string type);

        [Obsolete("Use SelectOne-method instead")]
        [OperationContract]
        DefaultResponse Read(DefaultRequest request, string type);

        [OperationContract]
        DefaultResponse Select(DefaultRequest request, string type);

        [OperationContract]
        DefaultResponse SelectOne(DefaultRequest request, string type);

        [OperationContract]
        DefaultResponse Save(DefaultRequest request);

        [OperationContract]
        DefaultResponse Delete(DefaultRequest request);

        [OperationContract]
        DefaultResponse Count(DefaultRequest request, string type);
    }
}
