/*
 * Request message carrying users, cards, user groups and departments, each as one transfer object
 * and as an array, on top of the shared request fields.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AdminBinMultiRequest : MessageBase.RequestBase
    {
        /// <summary>
        /// Every member here is IsRequired, so the DataContractSerializer rejects an incoming
        /// message that lacks any of these elements. An element sent as nil still counts as
        /// present.
        /// </summary>
        [DataMember(IsRequired = true)]
        public UsersTransferObject Users;
        [DataMember(IsRequired = true)]
        public UsersTransferObject[] UsersSet;
        [DataMember(IsRequired = true)]
        public CardsTransferObject Cards;
        [DataMember(IsRequired = true)]
        public CardsTransferObject[] CardsSet;
        [DataMember(IsRequired = true)]
        public UserGroupTransferObject UserGroups;
        [DataMember(IsRequired = true)]
        public UserGroupTransferObject[] UserGroupsSet;
        [DataMember(IsRequired = true)]
        public DepartmentTransferObject Departments;
        [DataMember(IsRequired = true)]
        public DepartmentTransferObject[] DepartmentsSet;
    }
}
