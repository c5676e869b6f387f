/*
 * Reads the version 1 location tree, a JSON array of nodes nested through Children, and flattens
 * it into LocationsCacheTable rows in depth-first, parent-before-child order. ParseLocations
 * starts one recursive traversal per root. TraverseLocationToken carries the parent row, the
 * accumulated display path, the farm name and the origin down the tree. ParseName returns the raw
 * response text unchanged.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main.Session.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Error;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Core.Main.Session.Parser
{
    public class MainDataParserV1 : MainDataParser
    {
        public MainDataParserV1()
        {
        }

        public override List<LocationsCacheTable> ParseLocations (WaHttpResponse response)
        {
            var result = new List<LocationsCacheTable> ();
            var jsArray = response.ParseAsJsArray ();
            // Root names appear in full names only when there is more than one root; with a single
            // root, its name is left out of every descendant's path.
            if (jsArray.Count > 0) {
                foreach (var js in jsArray) {
                    TraverseLocationToken (js, null, string.Empty, string.Empty, string.Empty, ref result, (jsArray.Count > 1 ? true : false));
                }
            }

            return result;
        }

        public override string ParseName(WaHttpResponse response)
        {
            return response.DataString;
        }

        private void TraverseLocationToken (JToken token, LocationsCacheTable parent, string parentName, string farm, string origin, ref List<LocationsCacheTable> list, bool showParent)
        {
            var id = token.GetTokenString ("Id", "");
            var name = token.GetTokenString ("Name", "");
            var type = token.GetTokenString ("Type", "");

            var fullName = name;
            // Example: take one root Farm "A" with child House "B" and grandchild Section "C". The
            // root passes an empty parent name, so B gets "B" and C gets "B - C". With several
            // roots, C would get "A - B - C".
            if (!string.IsNullOrEmpty (parentName) & showParent) {
                fullName = parentName + " - " + fullName;
            }

            var farmName = farm;
            // An empty farm marks a root: the root's own name becomes the farm name and its id
            // becomes the origin, and both pass unchanged to every descendant.
            if (string.IsNullOrEmpty(farm)) {
                farmName = name;
                origin = id;
            }

            var table = new LocationsCacheTable () {
                Guid = id,
                DisplayName = name,
                Type = type,
                Parent = (parent != null ? parent.Guid : string.Empty),
                FarmName = farmName,
                FullName = fullName,
                Origin = origin
            };
            if (type == "Farm") {
                table.HouseId = string.Empty;
                table.HouseName = string.Empty;
                table.SectionId = string.Empty;
                table.SectionName = string.Empty;
            } else if (type == "House") {
                table.HouseId = id;
                table.HouseName = name;
                table.SectionId = string.Empty;
                table.SectionName = string.Empty;
            } else if (type == "Section") {
                table.HouseId = parent.HouseId;
                table.HouseName = parent.HouseName;
                table.SectionId = id;
                table.SectionName = name;
            } else {
                table.HouseId = parent.HouseId;
                table.HouseName = parent.HouseName;
                table.SectionId = parent.SectionId;
                table.SectionName = parent.SectionName;
            }
            list.Add (table);

            var children = token.SelectToken ("Children");
            if (children != null) {
                foreach (var child in children) {
                    TraverseLocationToken (child, table, (showParent ? fullName : string.Empty), farmName, origin, ref list, true);
                }
            }

        }

    }
}
