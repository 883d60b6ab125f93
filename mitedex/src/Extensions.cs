/*
 * Yields a list's items once each in random order by shuffling a separate index array, so the list
 * itself is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace mitedex
{
    public static class Extensions
    {
        public static IEnumerable<T> AsRandom<T>(this IList<T> list)
        {
            int[] indexes = Enumerable.Range(0, list.Count).ToArray();
            Random generator = new Random();
            for (int i = 0; i < list.Count; ++i)
            {
                int position = generator.Next(i, list.Count);
                yield return list[indexes[position]];
                // Moves the unused index at i into the picked slot; with three items, picking 2
                // first leaves indexes 0,1,0.
                indexes[position] = indexes[i];
            }
        }
    }
}
