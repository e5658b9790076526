/*
 * Returns the median of three numbers, in an int version and a float version with the same logic.
 */
using System;

namespace Dorvimex.Core.Utilities
{
    public static class MathExtension
    {
        public static int MiddleOfThree(int a, int b, int c)
        {
            int small = Math.Min(a, b);
            int big = Math.Max(a, b);
            // With a and b ordered into small and big: (5, 1, 3) returns c = 3; (1, 5, 9) returns
            // big = 5; (4, 8, 2) falls through to small = 4.
            if (big >= c && c >= small) return c;
            if (c >= big) return big;
            return small;
        }

        public static float MiddleOfThree(float a, float b, float c)
        {
            float small = Math.Min(a, b);
            float big = Math.Max(a, b);
            if (big >= c && c >= small) return c;
            if (c >= big) return big;
            return small;
        }
    }
}
