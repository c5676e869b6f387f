/*
 * Returns the smallest step for a number of decimal places, so precision 2 gives 0.01, and zero or
 * negative precision gives 1.
 */
using System;

namespace Common.Helper
{
    public class NumericDataHelper
    {
        public static decimal GetSmallestPossibleStepPoint(decimal precision)
        {
            if (precision <= 0)
            {
                return 1;
            }

            return 1/(decimal)Math.Pow(10, (double)precision);
        }
    }
}
