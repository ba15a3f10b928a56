/*
 * Treats two drawing items as equal when their Id values match, and hashes each item by the hash
 * code of its ToString() text.
 */
using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects.Drawings;

namespace DaldaLia.M5.BusinessLogic.DrawingLogic
{
    public class DrawingItemComparer : IEqualityComparer<DrawingItem>
    {
        public bool Equals(DrawingItem x, DrawingItem y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(DrawingItem obj)
        {
            return obj.ToString().GetHashCode();
        }
    }
}
