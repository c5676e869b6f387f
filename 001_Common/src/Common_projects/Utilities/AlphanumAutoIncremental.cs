using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Common.Helper
{
    public class AlphanumAutoIncremental
    {
        public AlphanumAutoIncremental()
        {
        }

        /// <summary>
        /// Increments the rightmost digit run and keeps its width: "ABC009" -&gt; "ABC010", "X99"
        /// -&gt; "X100". Text with no digits is returned unchanged.
        /// </summary>
        public String GetAlphaNumericIncrementID(string startValue)
        {
            string regexpattern = String.Format(@"(?<{0}>\d+)", "numbers");
            // RightToLeft makes the first match the rightmost digit run.
            Regex regex = new Regex(regexpattern, RegexOptions.RightToLeft);
            Match match = regex.Match(startValue);

            //only one match since of options
            if (match.Success)
            {
                //go through each numeric group we found
                Group matchedGroup = match.Groups["numbers"];

                //ensure matched group is not null
                if (null != matchedGroup)
                {
                    string numberValue = matchedGroup.Value;

                    //Convert the value to a number 
                    int convertedInt = 0;
                    // A digit run beyond the int range fails to parse and is put back as it was,
                    // so the string is returned unchanged.
                    if (Int32.TryParse(numberValue, out convertedInt))
                    {
                        //We know the matched group is an int so lets now increment it! :0)
                        convertedInt++;

                        //replace the matched string with the new index number in place i.e. padd it back to the length we matched 
                        numberValue = convertedInt.ToString().PadLeft(matchedGroup.Length, '0');
                    }

                    //replace the string we matched our number value with new incremental value 
                    startValue = startValue.Remove(matchedGroup.Index, matchedGroup.Length).Insert(matchedGroup.Index, numberValue);
                }
            }
            return startValue; //return our incremented result!
        }
    }
}
