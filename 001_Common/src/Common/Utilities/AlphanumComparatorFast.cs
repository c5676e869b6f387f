using System;
using System.Collections.Generic;

namespace Common.Helper
{
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        /// <summary>
        /// A non-string or null argument compares equal to anything.
        /// </summary>
        public int Compare(T x, T y)
        {
            string s1 = x as string;
            if (s1 == null)
            {
                return 0;
            }
            string s2 = y as string;
            if (s2 == null)
            {
                return 0;
            }

            int len1 = s1.Length;
            int len2 = s2.Length;
            int marker1 = 0;
            int marker2 = 0;

            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2)
            {
                char ch1 = s1[marker1];
                char ch2 = s2[marker2];

                // Some buffers we can build up characters in for each chunk.
                char[] space1 = new char[len1];
                int loc1 = 0;
                char[] space2 = new char[len2];
                int loc2 = 0;

                // Walk through all following characters that are digits or
                // characters in BOTH strings starting at the appropriate marker.
                // Collect char arrays.
                do
                {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 < len1)
                    {
                        ch1 = s1[marker1];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 < len2)
                    {
                        ch2 = s2[marker2];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                // Convert collections to strings.
                string str1 = new string(space1);
                string str2 = new string(space2);

                int result;

                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                {
                    result = CompareNumeric(str1, str2);
                }
                else
                {
                    result = str1.CompareTo(str2);
                }

                if (result != 0)
                {
                    return result;
                }
            }
            // When every chunk compared is equal, the shorter string sorts first, e.g. "a1" before
            // "a1b", and "a1" before "a01".
            return len1 - len2;
        }

        private static int CompareNumeric(string a, string b)
        {
            // Leading zeros are dropped and a longer digit run is larger, so "9" < "10" and "0012"
            // equals "12". Digits are never parsed, so any length works.
            a = a.TrimEnd('\0').TrimStart('0');
            b = b.TrimEnd('\0').TrimStart('0');
            if (a.Length != b.Length)
            {
                return a.Length.CompareTo(b.Length);
            }
            return string.CompareOrdinal(a, b);
        }
    }
}
