/*
 * Carries one video system: id, name, numeric type, network address and port, and a configuration
 * options string, all required on deserialization.
 */
using System.Runtime.Serialization;

namespace DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems
{
    [DataContract]
    public class VideoSystemTransferObject : TransferObject
    {
        [DataMember(IsRequired = true)]
        public int Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public int Type { get; set; }

        /// <summary>
        /// IpAddress is a string, so its format is left to whoever fills it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string IpAddress { get; set; }

        [DataMember(IsRequired = true)]
        public int PortNumber { get; set; }

        [DataMember(IsRequired = true)]
        public string ConfigurationOptions { get; set; }
    }
}
