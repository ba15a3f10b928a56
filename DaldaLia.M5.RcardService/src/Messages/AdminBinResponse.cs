/*
 * Response returning one admin item or an array of them, a help string and two integer batch
 * counters, besides the ResponseBase fields.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects;
using DaldaLia.M5.RcardService.MessageBase;

namespace DaldaLia.M5.RcardService.Messages
{
    [DataContract]
    public class AdminBinResponse : ResponseBase
    {
        [DataMember]
        public AdminItemTransferObject AdminItemObjectToSet;
        [DataMember]
        public AdminItemTransferObject[] AdminItemObjectsToSet;
        [DataMember]
        public string HelpString;
        [DataMember]
        public int BatchResult;
        [DataMember]
        public int BatchHitsResult;
    }
}
