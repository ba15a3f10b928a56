/*
 * Exercises two helpers. ImageSerializer encodes a bitmap as PNG bytes, decodes them back with the
 * same size and pixels, and returns null for null input. M5Converter pulls unit, extension and
 * input numbers out of packed integers, with the expected fields fixed by the literals below.
 */
using System.Drawing;
using DaldaLia.M5.ImageToolkit;
using M5ServerTypes.Utilities;
using Xunit;

namespace Foundation.Tests
{
    public class ImageAndTypesTests
    {
        [Fact]
        public void ImageSerializerRoundTripsThroughPng()
        {
            byte[] bytes;
            using (var bitmap = new Bitmap(3, 2))
            {
                bitmap.SetPixel(1, 1, Color.Red);
                bytes = ImageSerializer.ToByteArray(bitmap);
            }
            // The first four bytes are the PNG signature, so the serializer is shown to write PNG
            // rather than some other format.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });

            using (var image = (Bitmap)ImageSerializer.FromByteArray(bytes))
            {
                Assert.Equal(new Size(3, 2), image.Size);
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(1, 1).ToArgb());
            }
            Assert.Null(ImageSerializer.FromByteArray(null));
        }

        [Fact]
        public void M5ConverterDecodesRaServerNumbers()
        {
            // For 0x00012345 the expected unit number 0x23 is its second-lowest byte; for
            // 0x01234567 the unit number 0x67 is its lowest byte and the extension 0x1234 the bits
            // above the lowest twelve.
            Assert.Equal(0x23, M5Converter.ParamToUnitNumber(0x00012345));
            Assert.Equal(0x1234000 + 0x123, M5Converter.ParamToLocalUnitId(0x00012345, 0x01234567));
            Assert.Equal(0x45, M5Converter.ParamExToInputIoNumber(0x12345));
            Assert.Equal(0x67, M5Converter.UnitIdToUnitNumber(0x01234567));
            Assert.Equal(0x1234, M5Converter.UnitIdToExtensionNumber(0x01234567));
        }
    }
}
