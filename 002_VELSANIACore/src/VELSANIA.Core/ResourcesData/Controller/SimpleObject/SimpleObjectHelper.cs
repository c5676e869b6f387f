/*
 * Creates a simple object controller from a type descriptor by naming convention.
 */
namespace VELSANIA.Core.ResourcesData.Controller.SimpleObject
{
    using System;
    using System.Reflection;
    
    public class SimpleObjectHelper
    {
        /// <summary>
        /// Example: descriptor "items/color" with namespace "N" looks up
        /// "N.ColorSimpleObjectController"; when the assembly has no such type, null is returned.
        /// The type needs a public parameterless constructor and must implement
        /// ISimpleObjectController, or creation or the cast throws.
        /// </summary>
        public static ISimpleObjectController GetSimpleObjectController(Assembly assembly, string strNameSpace, string typeDescriptor)
        {
            string[] strLstDescriptor = typeDescriptor.Split('/');

            string typeDescrName = SimpleObjectHelper.UppercaseFirst(strLstDescriptor[strLstDescriptor.Length - 1]);

            string controllerFullName = String.Format("{0}.{1}SimpleObjectController", strNameSpace, typeDescrName);
            Type controllerType = assembly.GetType(controllerFullName);
            if (controllerType != null)
            {
                ISimpleObjectController simpleObject = (ISimpleObjectController)Activator.CreateInstance(controllerType);

                return simpleObject;
            }

            return null;
        }

        /// <summary>
        /// Only the first character changes, using the current culture; null or empty input gives
        /// an empty string.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            // Return char and concat substring.
            char[] a = s.ToCharArray();
            a[0] = char.ToUpper(a[0]);
            return new string(a);
        }
    }
}
