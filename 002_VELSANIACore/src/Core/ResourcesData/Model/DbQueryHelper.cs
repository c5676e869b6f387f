/*
 * Static helpers that build SQL text fragments by placing values inside single-quoted literals and
 * doubling any embedded quotes.
 */
using System;
using System.Text;

namespace VELSANIA.Core.ResourcesData.Model
{
    public static class DbQueryHelper
    {
        /// <summary>
        /// Builds a comma-separated list of quoted literals. For example, (1, "O'Neil") gives
        /// "'1','O''Neil'", and no arguments give an empty string.
        /// </summary>
        public static string BuildArguments(params object[] args)
        {
            var stringBuilder = new StringBuilder();
            int lastIndex = 0;
            
            foreach (var arg in args)
            {
                // Skips the comma before the first item only.
                if (lastIndex != 0)
                {
                    stringBuilder.Append(",");
                }
                stringBuilder.AppendFormat("'{0}'", Convert.ToString(arg)?.Replace("'", "''"));

                lastIndex++;
            }
           
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Chooses which column of the location cache alias locTbl is compared with locationId.
        /// "Farm" matches Origin, "House" matches HouseId, "Section" matches SectionId, and any
        /// other type, null included, matches Guid.
        /// </summary>
        public static string GetLocationTypeCondition(string type, string locationId)
        {
            var typeCondition = string.Empty;
            var escapedLocationId = locationId?.Replace("'", "''");
            if (type == "Farm")
            {
                typeCondition = string.Format(" WHERE locTbl.Origin = '{0}'", escapedLocationId);
            }
            else if (type == "House")
            {
                typeCondition = string.Format(" WHERE locTbl.HouseId = '{0}'", escapedLocationId);
            }
            else if (type == "Section")
            {
                typeCondition = string.Format(" WHERE locTbl.SectionId = '{0}'", escapedLocationId);
            }
            else
            {
                typeCondition = string.Format(" WHERE locTbl.Guid = '{0}'", escapedLocationId);
            }

            return typeCondition;
        }
    }
}
