/*
 * Fixed identity of this video system, also exported through MEF. GenericVideoSystem joins
 * Manufacturer and ProductName with a space to form its display name.
 */
using System.ComponentModel.Composition;
using DaldaLia.M5.VideoSystems.VideoSystemContract;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    [Export(typeof(IVideoSystemFactoryMetadata))]
    public class GenericVideoSystemFactoryMetadata : IVideoSystemFactoryMetadata
    {
        public string Manufacturer { get { return "Generic JPEG"; } }

        public string ProductName { get { return "IP Camera"; } }

        public string InternalId { get { return "Generic_JPEG_Version_1"; } }
    }
}
