/*
 * Converts images to PNG byte arrays and back, and passes a null input through as null in both
 * directions.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DaldaLia.M5.ImageToolkit
{
    public static class ImageSerializer
    {
        public static byte[] ToByteArray(Image image)
        {
            if (image == null) return null;

            using (var ms = new MemoryStream())
            {
                // The image is re-encoded as PNG whatever its original format, so the returned
                // bytes are PNG data.
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public static Image FromByteArray(byte[] bytes)
        {
            if (bytes == null) return null;

            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
