/*
 * Orders values so that those whose text converts to an Int32 come first in numeric order, and all
 * others follow in string order, optionally ignoring case. Numerically equal values such as "7"
 * and "007" are ordered by text length, shorter first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Common.Comparer
{
    public class SemiNumericComparer : IComparer<IComparable>
    {
        public bool IgnoreCase { get; set; }

		public SemiNumericComparer(bool ignoreCase = false)
		{
            IgnoreCase = ignoreCase;
		}

        public int Compare(IComparable s1, IComparable s2)
        {
            var s1isNumber = this.IsNumeric(s1);
            var s2isNumber = this.IsNumeric(s2);

            if (s1isNumber && s2isNumber)
            {
                // Convert.ToInt32 is called on the original values after IsNumeric has shown that
                // their text converts, so "10" and "9" compare as 10 > 9 rather than as text.
                if (Convert.ToInt32(s1) > Convert.ToInt32(s2))
                    return 1;
                else if (Convert.ToInt32(s1) < Convert.ToInt32(s2))
                    return -1;
                else if (Convert.ToInt32(s1) == Convert.ToInt32(s2))
                {
                    int s1Length = s1.ToString().Length;
                    int s2Length = s2.ToString().Length;
                    if (s1Length > s2Length)
                    {
                        return 1;
                    }
                    else if (s1Length < s2Length)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            // Numbers come before names
            if (s1isNumber && !s2isNumber)
                return -1;
            if (!s1isNumber && s2isNumber)
                return 1;

            /*
             * Strings we compare as usual
             */
            if (IgnoreCase)
            {
                // Only values that are both non-numeric reach this point; the default branch below
                // is a culture-sensitive comparison.
                return string.Compare(s1.ToString(), s2.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                return string.Compare(s1.ToString(), s2.ToString());
            }
        }

        private bool IsNumeric(object value)
        {
            try
            {
                // Text that is not an integer, or that is outside the Int32 range, counts as
                // non-numeric, for example "12a" or "3000000000".
                Convert.ToInt32(value.ToString());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
