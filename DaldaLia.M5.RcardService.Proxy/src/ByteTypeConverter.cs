using AutoMapper;
using DaldaLia.M5.ImageToolkit;
using System.Drawing;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// AutoMapper converter that turns bytes back into an Image through ImageSerializer.
    /// </summary>
    public class ByteTypeConverter : ITypeConverter<byte[], Image>
    {
        public Image Convert(byte[] source, Image destination, ResolutionContext context)
        {
            // The service's mapper sends a missing image (e.g. a linked drawing's) as an empty array: no image.
            return source?.Length == 0 ? null : ImageSerializer.FromByteArray(source);
        }
    }
}
