/*
 * Converts between System.Drawing images and byte arrays for AutoMapper, with one converter for
 * each direction, both handing the work to ImageSerializer.
 */
using AutoMapper;
using DaldaLia.M5.ImageToolkit;
using System.Drawing;

namespace DaldaLia.M5.RcardService.Service {
    public class ImageTypeConverter : ITypeConverter<Image, byte[]> {
        /// <summary>
        /// The destination argument is not read; the result comes only from
        /// ImageSerializer.ToByteArray.
        /// </summary>
        public byte[] Convert(Image source, byte[] destination, ResolutionContext context) {
            return ImageSerializer.ToByteArray(source);
        }
    }

    public class ByteTypeConverter : ITypeConverter<byte[], Image> {
        public Image Convert(byte[] source, Image destination, ResolutionContext context) {
            // It is the reverse of ImageTypeConverter.
            return ImageSerializer.FromByteArray(source);
        }
    }
}
