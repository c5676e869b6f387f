/*
 * Stores a build timestamp as text in an assembly-level attribute and parses it on demand with one
 * fixed, invariant-culture pattern.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
    public class AssemblyBuildDateTimeAttribute : Attribute
    {
        public string Value { get; set; }
        public DateTime DateTime
        {
            get
            {
                // Parsed again on every access; a Value that does not match FORMAT exactly
                // (two-digit month and day, 24-hour clock) throws FormatException.
                return DateTime.ParseExact(Value, FORMAT, Globalization.CultureInfo.InvariantCulture);
            }
        }
        public AssemblyBuildDateTimeAttribute(string datetime)
        {
            Value = datetime;
        }

        static string FORMAT = "MM-dd-yyyy HH:mm";
    }
}
