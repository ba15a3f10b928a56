/*
 * Response mirroring AdminBinMultiRequest: the same four pairs of single object and array for
 * users, cards, user groups and departments, plus the status, correlation and version fields
 * inherited from ResponseBase.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AdminBinMultiResponse : ResponseBase
    {
        /// <summary>
        /// Unlike the request, these members are optional, so a response may leave out any of them.
        /// </summary>
        [DataMember]
        public UsersTransferObject Users;
        [DataMember]
        public UsersTransferObject[] UsersSet;
        [DataMember]
        public CardsTransferObject Cards;
        [DataMember]
        public CardsTransferObject[] CardsSet;
        [DataMember]
        public UserGroupTransferObject UserGroups;
        [DataMember]
        public UserGroupTransferObject[] UserGroupsSet;
        [DataMember]
        public DepartmentTransferObject Departments;
        [DataMember]
        public DepartmentTransferObject[] DepartmentsSet;
    }
}
