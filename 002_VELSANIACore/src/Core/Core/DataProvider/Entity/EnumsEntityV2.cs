/*
 * Builds version 2 enumeration paths, appends an optional culture query and sends them through
 * Request with versioned URIs.
 */
using System;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class EnumsEntityV2 : EnumsEntity
    {
        public EnumsEntityV2()
        {
        }

        public override object GetAll(string culture, object userState, OnRequestCompleted completedHandler)
        {
            string keySeparator = "?";

            string path = "enumerations";
           
            path += QueryHelper.MakeQuery(ref keySeparator, "culture", culture);
           
            return Request(path, null, userState, completedHandler, true);
        }

        public override object GetSingle(string culture, string typedescriptor, bool isCustomEnum, object userState, OnRequestCompleted completedHandler)
        {
            // Keeps only the part after "/wa/2/", so "x/wa/2/enumerations/color" becomes
            // "enumerations/color", and a descriptor without the marker is used whole.
            // typedescriptor must not be null.
            string removeString = "/wa/2/";
            int index = typedescriptor.IndexOf(removeString);
            string path = index < 0 ? typedescriptor : typedescriptor.Substring(index + removeString.Length);

            string keySeparator = "?";

            // A null or empty culture adds nothing to the path.
            path += QueryHelper.MakeQuery(ref keySeparator, "culture", culture);

            
            return Request(path, null, userState, completedHandler,true);
        }
    }
}
