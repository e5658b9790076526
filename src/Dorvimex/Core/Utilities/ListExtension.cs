/*
 * Adds an in-place Shuffle to List<T> that draws from the shared RandomGenerator.Instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Core.Utilities
{
    public static class ListExtension
    {
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                // Each position swaps with one drawn from the whole list; the upper bound is
                // exclusive.
                int chooseIndex = RandomGenerator.Instance.Next(0, list.Count);
                T obj = list[i];
                list[i] = list[chooseIndex];
                list[chooseIndex] = obj;
            }

        }
    }
}
