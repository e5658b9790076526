/*
 * Picks one item at random, with a chance proportional to its integer weight. The constructor
 * turns the weights into a table of running totals once, and each draw searches that table.
 */
using System.Collections.Generic;

using Dorvimex.Core.DataStructures;

namespace Dorvimex.Core.Libraries
{
    public class RandomListGenerator<T>
    {
        public List< DorvimexTuple< T, int > > oriChanceList = new List< DorvimexTuple< T, int > >();
        public List< DorvimexTuple< T, int > > afterTuneChanceList = new List< DorvimexTuple< T, int > >();
        public int maxChance;

        public RandomListGenerator(List< DorvimexTuple< T, int > > oriChanceList)
        {
            this.oriChanceList = oriChanceList;
            afterTuneChanceList = new List<DorvimexTuple<T, int>>();
            maxChance = 0;
            // Weights of zero or below are dropped. Weights A=3, B=0, C=5 give the entries (A,3)
            // and (C,8), with maxChance 8.
            foreach ( DorvimexTuple<T, int> item in oriChanceList )
            {
                if (item.item2 <= 0)
                    continue;

                maxChance += item.item2;
                afterTuneChanceList.Add(new DorvimexTuple< T, int >( item.item1, maxChance ) );
            }

        }
        public T getRandomOne()
        {
            // If no weight was positive, maxChance is 0 and the result is default(T).
            if (maxChance == 0)
                return default(T);
            // In the example a draw in [0, 8) returns A for 0 to 2 and C for 3 to 7, because the
            // first entry whose running total exceeds the draw wins.
            int chanceRange = RandomGenerator.Instance.Next(0, maxChance);

            foreach (DorvimexTuple<T, int> item in afterTuneChanceList)
            {
                if (item.item2 > chanceRange)
                    return item.item1;
            }

            return default(T);
        }
    }
}
