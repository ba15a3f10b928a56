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
            return ImageSerializer.FromByteArray(source);
        }
    }
}
