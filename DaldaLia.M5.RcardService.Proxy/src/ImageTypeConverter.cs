/*
 * AutoMapper converter that turns an Image into a byte array through ImageSerializer, the reverse
 * of ByteTypeConverter.
 */
using AutoMapper;
using DaldaLia.M5.ImageToolkit;
using System.Drawing;

namespace DaldaLia.M5.RcardService.Proxy
{
    public class ImageTypeConverter : ITypeConverter<Image, byte[]>
    {
        public byte[] Convert(Image source, byte[] destination, ResolutionContext context)
        {
            return ImageSerializer.ToByteArray(source);
        }
    }
}
