/*
 * Sorts an ObservableCollection in place using Move, so bound views receive move notifications
 * instead of a reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DaldaLia.M5.RControl
{
    public static class RControlExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable
        {
            List<T> sorted = collection.OrderBy(x => x).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int j = i;
                // Positions before i already hold their final items, so the search starts at i.
                // Example: [C,A,B] becomes [A,C,B] at i=0, then [A,B,C] at i=1.
                while (!EqualityComparer<T>.Default.Equals(collection[j], sorted[i]))
                    j++;
                collection.Move(j, i);
            }
        }
    }
}
