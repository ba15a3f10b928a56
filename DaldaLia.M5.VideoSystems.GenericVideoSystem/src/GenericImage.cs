/*
 * Holds one timestamped picture, either already decoded or as a JPEG stream decoded on demand. A
 * stored ImageSource is returned as is. Otherwise each read of ImageSource rewinds the stream and
 * decodes frame zero again without keeping the result. With BitmapCacheOption.None the frame reads
 * straight from the stream, so the stream must stay open and seekable while the image is in use.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    class GenericImage
    {
        private readonly Stream _imageStream;
        private ImageSource _imageSource;

        public GenericImage(DateTime timeStamp, ImageSource imageSource)
        {
            TimeStamp = timeStamp;
            ImageSource = imageSource;
        }

        public GenericImage(DateTime timeStamp, Stream imageStream)
        {
            TimeStamp = timeStamp;
            _imageStream = imageStream;
        }

        public DateTime TimeStamp { get; private set; }

        public ImageSource ImageSource
        {
            get { return _imageSource ?? GenerateImageSource(); }
            private set { _imageSource = value; }
        }

        public void ClearImage()
        {
            ImageSource = null;
        }

        private ImageSource GenerateImageSource()
        {
            ImageSource = null;
            _imageStream.Seek(0, SeekOrigin.Begin);
            var decoder = new JpegBitmapDecoder(_imageStream, BitmapCreateOptions.IgnoreImageCache,
                BitmapCacheOption.None);
            return decoder.Frames[0];
        }
    }
}
