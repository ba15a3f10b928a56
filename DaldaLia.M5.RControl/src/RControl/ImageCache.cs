/*
 * Keeps two size-limited in-memory caches of image bytes keyed by integer id: one for drawing
 * backgrounds (limit 25) and one for drawing item icons (limit 50). Each cache pairs a
 * ConcurrentDictionary holding the bytes with a BlockingCollection of ids. The BlockingCollection
 * is backed by a FIFO queue by default, so once the count reaches the limit, the id added first is
 * taken and its bytes are dropped. Misses are loaded from the caller's IDrawingProvider, and a
 * null or empty result is replaced by a generated placeholder PNG, which is cached as well.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using DaldaLia.M5.RcardService.Proxy;

namespace DaldaLia.M5.RControl
{
    public static class ImageCache
    {

        private const int MAX_DRAWINGS = 25;
        private const int MAX_DRAWING_ICONS = 50;

        private static readonly ConcurrentDictionary<int, byte[]> DrawingCache;
        /// <summary>
        /// The eviction limit is checked against this queue's count, not the dictionary's, so both
        /// must receive each new id together.
        /// </summary>
        private static readonly BlockingCollection<int> DrawingsInCache;

        private static readonly ConcurrentDictionary<int, byte[]> DrawingItemCache;
        private static readonly BlockingCollection<int> DrawingsItemsInCache;

        static ImageCache()
        {
            DrawingCache = new ConcurrentDictionary<int, byte[]>();
            DrawingItemCache = new ConcurrentDictionary<int, byte[]>();
            DrawingsInCache = new BlockingCollection<int>();
            DrawingsItemsInCache = new BlockingCollection<int>();
        }

        public static byte[] GetDrawingBackground(int drawingId, IDrawingProvider provider)
        {
            byte[] cachedImage;
            // A hit returns the stored array itself, so callers share it and any change they make
            // alters the cached image.
            if (DrawingCache.TryGetValue(drawingId, out cachedImage)) return cachedImage;
            // Example: with 25 ids already queued, a request for a 26th uncached id first removes
            // whichever id was added earliest.
            if (DrawingsInCache.Count >= MAX_DRAWINGS)
            {
                var takeFailed = false;
                do
                {
                    try
                    {
                        // Take blocks while the collection is empty; here the count has just been
                        // seen at or above the limit, so an item is normally present.
                        var oldestDrawingid = DrawingsInCache.Take();
                        byte[] oldImage;
                        DrawingCache.TryRemove(oldestDrawingid, out oldImage);
                    }
                    catch (Exception)
                    {
                        takeFailed = true;
                    }
                }
                while (takeFailed);
            }

            // The fetch happens after eviction, so if the provider throws, the evicted entry is
            // gone but nothing new is added.
            var drawingImage = provider.GetDrawingBackground(drawingId);
            if (drawingImage == null || drawingImage.Length == 0)
            {
                drawingImage = GetDefaultImageData();
            }
            DrawingCache.TryAdd(drawingId, drawingImage);
            DrawingsInCache.Add(drawingId);
            return drawingImage;
        }

        public static byte[] GetDrawingItemBackground(int iconId, IDrawingProvider provider)
        {
            byte[] cachedIcon;
            if (DrawingItemCache.TryGetValue(iconId, out cachedIcon)) return cachedIcon;
            if (DrawingsItemsInCache.Count >= MAX_DRAWING_ICONS)
            {
                var takeFailed = false;
                do
                {
                    try
                    {
                        var oldestDrawingItemId = DrawingsItemsInCache.Take();
                        byte[] oldImage;
                        DrawingItemCache.TryRemove(oldestDrawingItemId, out oldImage);
                    }
                    catch (Exception)
                    {
                        takeFailed = true;
                    }
                }
                while (takeFailed);
            }

            var drawingItemImage = provider.GetDrawingItemBackground(iconId);
            if (drawingItemImage == null || drawingItemImage.Length == 0)
            {
                drawingItemImage = GetDefaultImageData(icon: true);
            }
            DrawingItemCache.TryAdd(iconId, drawingItemImage);
            DrawingsItemsInCache.Add(iconId);
            return drawingItemImage;
        }

        #region helper methods 
        /// <summary>
        /// Builds the fallback image as PNG bytes: a 1024x768 bitmap for drawings or a 64x64 one
        /// for icons, blank apart from a short black diagonal from (0,0) to (5,5).
        /// </summary>
        private static byte[] GetDefaultImageData(bool icon = false)
        {
            var image = icon ? new Bitmap(64, 64) : new Bitmap(1024, 768);
            var g = Graphics.FromImage(image);
            g.DrawLine(new Pen(Color.Black), 0, 0, 5, 5);
            var br = new MemoryStream();
            byte[] drawingData;
            using (br)
            {
                image.Save(br, System.Drawing.Imaging.ImageFormat.Png);
                drawingData = br.ToArray();
            }
            return drawingData;
        }
        #endregion
    }
}
