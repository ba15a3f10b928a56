/*
 * MEF-exported entry point. Every CreateVideoSystem call returns a separate, unconnected
 * GenericVideoSystem, and Metadata returns a new metadata object on each read.
 */
using System.ComponentModel.Composition;
using DaldaLia.M5.VideoSystems.VideoSystemContract;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    [Export(typeof(IVideoSystemFactory))]
    public class GenericVideoSystemFactory : IVideoSystemFactory
    {
        public IVideoSystem CreateVideoSystem()
        {
            return new GenericVideoSystem();
        }

        public IVideoSystemFactoryMetadata Metadata
        {
            get
            {
                return new GenericVideoSystemFactoryMetadata();
            }
        }
    }
}
