/*
 * Attribute that tags a class with four settable strings: a category name, a name and two
 * validator names. AllowMultiple is true, so one class can carry several of them.
 */
using System;

namespace Common.Plugins
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute()
        {
        }
        public String CategoryName
        {
            get;
            set;
        }
        public String Name
        {
            get;
            set;
        }
        public String LicenseRightsValidator
        {
            get;
            set;
        }
        public String UserRightsValidator
        {
            get;
            set;
        }
    }
}
