/*
 * Request with an optional state window id and an optional overview flag. When either element is
 * missing, its property keeps 0 or false.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class StateWindowRequest : RequestBase
    {
        [DataMember(IsRequired = false)]
        public int UpgradeStateWindowId { get; set; }

        [DataMember(IsRequired = false)]
        public bool OverviewMode { get; set; }
    }
}
