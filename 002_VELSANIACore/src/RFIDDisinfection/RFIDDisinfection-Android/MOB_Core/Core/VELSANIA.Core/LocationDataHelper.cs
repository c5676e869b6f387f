/*
 * Answers queries over a tree of cached location records, where each record links to its parent by
 * the Parent Guid and is classed by a Type string such as "Farm", "House" or "Section". The
 * instance holds one list, taken from the constructor or loaded from the server database on the
 * first GetFullLocationList call, and the type filters and SortLocations work on it. Many other
 * methods take the list to search as a parameter: some walk down through children via
 * RecursiveAddLocations, and others walk up the Parent links until they reach a Farm or a Guid
 * that matches no record. CheckIsParentOfLocation and GetHouseLocationId skip the list and query
 * the database directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core
{
    public class LocationDataHelper
    {
        /// <summary>
        /// Cached location list; null until the constructor sets it or GetFullLocationList first
        /// loads it.
        /// </summary>
        List<LocationsCacheTable> mFullLocationList;

        /// <summary>
        /// Leaves the cache null so that the first GetFullLocationList call reads the database.
        /// </summary>
        public LocationDataHelper()
        {
            
        }

        /// <summary>
        /// Uses the caller's list as the cache, so GetFullLocationList never reads the database;
        /// the list is held by reference, so later changes the caller makes to it show through.
        /// </summary>
        public LocationDataHelper(List<LocationsCacheTable> fullLocationList)
        {
            mFullLocationList = fullLocationList; 
        }

        public List<LocationsCacheTable> GetFullLocationList()
        {
            // A non-null result is kept for the life of the instance, even if it is empty, so
            // later database changes are not seen.
            if (mFullLocationList == null)
            {
                mFullLocationList = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable>();
            }

            return mFullLocationList;
        }

        public List<LocationsCacheTable> GetFullLocationListWithoutFarm()
        {
            var list = GetFullLocationList();
            // Keeps every item whose Type is not exactly "Farm", including items with a null or
            // unknown Type; the string comparison is case-sensitive.
            return list.Where(i => i.Type != "Farm").ToList();
        }

        public List<LocationsCacheTable> GetLocationListWithType(List<LocationsCacheTable> inList, string[] types)
        {
            // A null or empty types array means no filter, and the input list itself is returned
            // rather than a copy, so changing the result changes the input.
            if (types == null || types.Length == 0)
            {
                return inList;
            }

            // Exact string match; for example, types {"House", "Section"} keeps Houses and
            // Sections in their input order in a new list.
            var outList = inList.Where(i => types.Contains(i.Type)).ToList();

            return outList;
        }


        public List<LocationsCacheTable> GetFarmLocationList()
        {
            var list = GetFullLocationList();
            return GetLocationListWithType(list, new string[] { "Farm" });
        }

        public List<LocationsCacheTable> GetHouseLocationList()
        {
            var list = GetFullLocationList();
            return GetLocationListWithType(list, new string[] { "House" });
        }

        public List<LocationsCacheTable> GetSectionLocationList()
        {
            var list = GetFullLocationList();
            return GetLocationListWithType(list, new string[] { "Section" });
        }

        public List<LocationsCacheTable> GetHouseAndSectionLocationList()
        {
            var list = GetFullLocationList();
            return GetLocationListWithType(list, new string[] { "House", "Section" });
        }

        /// <summary>
        /// <para>This function is taking the LocationsCacheTable List as input and returning the LocationsCacheTable List of the given Location's parent Farm</para>
        /// <para>Or returning LocationsCacheTable List of the given Location if Location is actually a Farm</para>
        /// <para>e.g. it could be used to get the LocationsCacheTable List of the Farm where User logged in</para>
        /// </summary>
        public List<LocationsCacheTable> GetAllChildLocationsInFarm(List<LocationsCacheTable> inList, string locationID)
        {
            List<LocationsCacheTable> farmChildsList = new List<LocationsCacheTable>();

            LocationsCacheTable farmLocation = null;
            // Only the first record with a matching Guid counts; an unknown id, or a non-farm
            // whose chain reaches no farm, gives an empty list rather than null.
            LocationsCacheTable requestLocation = inList.FirstOrDefault(i => i.Guid == locationID);
            if (requestLocation != null)
            {
                if (requestLocation.Type == "Farm")
                {
                    farmLocation = requestLocation;
                }
                else
                {
                    farmLocation = GetParentFarmLocation(inList, locationID);
                }

                if (farmLocation != null)
                {
                    // The result starts with the farm itself, followed by all of its descendants.
                    farmChildsList = GetAllChildLocations(inList, farmLocation.Guid);
                }
            }

            return farmChildsList;
        }

        /// <summary>
        /// <para>This function is just combining the result of GetAllChildLocationsInFarm() and GetLocationListWithType()</para>
        /// </summary>
        public List<LocationsCacheTable> GetAllChildLocationsInFarmWithType(List<LocationsCacheTable> inList, string locationID, string[] types)
        {
            // With null or empty types, the whole farm subtree comes back unfiltered.
            var list = GetAllChildLocationsInFarm(inList, locationID);
            return GetLocationListWithType(list, types);
        }


        /// <summary>
        /// <para>This function is returning a list including given locationID and all of it's child locations</para>
        /// </summary>
        public List<LocationsCacheTable> GetAllChildLocations(List<LocationsCacheTable> inList, string locationID, bool includeOwn = true)
        {
            List<LocationsCacheTable> childLocationList = new List<LocationsCacheTable>();
            // With includeOwn false, only the descendants are returned; an unknown id gives an
            // empty list.
            LocationsCacheTable ownLocaiton = inList.FirstOrDefault(i => i.Guid == locationID);
            if (ownLocaiton != null)
            {
                if (includeOwn)
                {
                    // Add own location to list
                    childLocationList.Add(ownLocaiton);
                }

                // Each parent's direct children are added as a group before their own subtrees are
                // added; for example, Farm F with Houses H1 and H2, where H1 holds Section S,
                // gives F, H1, H2, S.
                RecursiveAddLocations(ownLocaiton.Guid, inList, childLocationList);
            }

            return childLocationList;
        }

        /// <summary>
        /// <para>This function is returning the LocationsCacheTable of direct parent of given locationID</para>
        /// <para>It will return null pointer if there is no parent for given locationID</para>
        /// </summary>
        public LocationsCacheTable GetDirectParentLocation(List<LocationsCacheTable> inList, string locationID)
        {
            LocationsCacheTable parentLocation = null;

            LocationsCacheTable own = inList.FirstOrDefault(i => i.Guid == locationID);
            if (own != null)
            {
                // Returns null when the location is unknown, or when its Parent is null or matches
                // no record, as it does for a root.
                parentLocation = inList.FirstOrDefault(i => i.Guid == own.Parent);
            }

            return parentLocation;
        }

        /// <summary>
        /// <para>This function is returning a list of direct childs of given locationID</para>
        /// </summary>
        public List<LocationsCacheTable> GetDirectChildLocations(List<LocationsCacheTable> inList, string locationID)
        {
            // Compares Parent strings directly, so passing null returns the items whose Parent is
            // null.
            return inList.Where(i => i.Parent == locationID).ToList();
        }

        /// <summary>
        /// <para>This function is returning the LocationsCacheTable of farm type parent of given locationID</para>
        /// <para>It will return null pointer if no parent of farm type for given locationID</para>
        /// </summary>
        public LocationsCacheTable GetParentFarmLocation(List<LocationsCacheTable> inList, string locationID)
        {
            LocationsCacheTable farmLocation = null;

            LocationsCacheTable ownLocaiton = inList.FirstOrDefault(i => i.Guid == locationID);
            if (ownLocaiton != null)
            {
                if (ownLocaiton.Type == "Farm")
                {
                    farmLocation = ownLocaiton;
                }
                else
                {
                    var curParentID = ownLocaiton.Parent;
                    var getParentDone = false;
                    // Follows Parent links upward and stops at the first Farm ancestor, or when a
                    // Parent Guid matches no item, which leaves the result null.
                    while (!getParentDone)
                    {
                        var tParent = inList.FirstOrDefault(i => i.Guid == curParentID);
                        if (tParent != null)
                        {
                            if (tParent.Type == "Farm")
                            {
                                farmLocation = tParent;
                                getParentDone = true;
                            }
                            else
                            {
                                curParentID = tParent.Parent;
                            }
                        }
                        else
                        {
                            // No farm location is found
                            break;
                        }
                    };
                }
            }

            return farmLocation;
        }

        /// <summary>
        /// <para>This function is returning the string of name of its parent to whether Farm, House or Section</para>
        /// </summary>
        public string GetParentName(List<LocationsCacheTable> inList, string locationID, bool isFarmIncluded, bool isHouseIncluded, bool isSectionIncluded)
        {
            var locationItem = inList.FirstOrDefault(i => i.Guid == locationID);
            if (locationItem != null)
            {
                // An unknown id yields an empty string rather than null.
                return GetParentName(inList, locationItem, isFarmIncluded, isHouseIncluded, isSectionIncluded);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// <para>This function is returning the string of name of its parent to whether Farm, House or Section</para>
        /// </summary>
        public string GetParentName(List<LocationsCacheTable> inList, LocationsCacheTable location, bool isFarmIncluded, bool isHouseIncluded, bool isSectionIncluded)
        {
            var parentName = string.Empty;
            string farmName = null;
            string houseName = null;
            string sectionName = null;

            // A Farm has no ancestors to name, so the result for a Farm is empty; the location's
            // own DisplayName is never part of the result.
            if (location.Type != "Farm")
            {
                var curParentID = location.Parent;
                var getParentDone = false;
                while (!getParentDone)
                {
                    // If the chain holds two ancestors of the same type, the higher one overwrites
                    // the lower one's name, because the walk goes upward.
                    var tParent = inList.FirstOrDefault(i => i.Guid == curParentID);
                    if (tParent != null)
                    {
                        if (tParent.Type == "Farm")
                        {
                            farmName = tParent.DisplayName;
                            getParentDone = true;
                        }
                        else if (tParent.Type == "House")
                        {
                            houseName = tParent.DisplayName;
                            curParentID = tParent.Parent;
                        }
                        else if (tParent.Type == "Section")
                        {
                            sectionName = tParent.DisplayName;
                            curParentID = tParent.Parent;

                        }
                        else
                        {
                            curParentID = tParent.Parent;
                        }
                    }
                    else
                    {
                        // No farm location is found
                        break;
                    }
                };
            }

            // Names are joined in the fixed order farm, house, section, with " - " only between
            // non-empty parts; for example, Section S under House H under Farm F with all flags
            // true gives "F - H", and with the farm flag off it gives "H".
            if (!string.IsNullOrEmpty(farmName) && isFarmIncluded)
            {
                // Add farm name
                parentName = farmName;
            }

            if (!string.IsNullOrEmpty(houseName) && isHouseIncluded)
            {
                // "Add farm/house "
                if (!string.IsNullOrEmpty(parentName))
                {
                    parentName += " - ";
                }
                parentName += houseName;
            }

            if (!string.IsNullOrEmpty(sectionName) && isSectionIncluded)
            {
                // "Add farm/house/section"
                if (!string.IsNullOrEmpty(parentName))
                {
                    parentName += " - ";
                }
                parentName += sectionName;
            }

            return parentName;
        }

        public bool CheckIsParentOfLocation(string parentId, string locationId)
        {
            // Looks up the location row in the database, not in the cached list, and checks
            // parentId against its stored Origin, HouseId and SectionId fields instead of walking
            // Parent links; only the first matching row is examined.
            var result = CoreManager.Instance.ServerDb.DbAccess.Query<LocationsCacheTable>(new LocationsCacheTable().GetQueryWithLocationIds(locationId));
            if (result != null)
            {
                var location = result.FirstOrDefault();
                if (location != null)
                {
                    if (parentId == location.Origin || parentId == location.HouseId || parentId == location.SectionId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public string GetHouseLocationId(string locationId)
        {
            // Returns the stored HouseId as it is; an empty string is returned only when no row
            // has this Guid.
            var item = CoreManager.Instance.ServerDb.DbAccess.Find<LocationsCacheTable>(i => i.Guid == locationId);
            if (item != null)
            {
                return item.HouseId;
            }

            return string.Empty;
        }

        // Private methods
        private void RecursiveAddLocations(string parentLocationID, List<LocationsCacheTable> inList, List<LocationsCacheTable> outList)
        {
            // A null input list adds nothing; otherwise the method recurses once for each child
            // found, so the depth of the recursion equals the depth of the tree.
            if(inList != null)
            {
                var subList = inList.Where(i => i.Parent == parentLocationID);

                if (subList != null)
                {
                    outList.AddRange(subList);

                    foreach (var item in subList)
                    {
                        RecursiveAddLocations(item.Guid, inList, outList);
                    }
                }
            }
        }

        public List<LocationsCacheTable> SortLocations()
        {
            List<LocationsCacheTable> list = new List<LocationsCacheTable>();

            // The roots are the Farm items in stored order, and items that do not sit under any
            // farm are left out. Each farm is followed by a depth-first walk of its descendants,
            // so the example tree gives F, H1, S, H2, which differs from the order
            // GetAllChildLocations gives.
            List<LocationsCacheTable> masterParents = GetFullLocationList().Where(p => p.Type == "Farm").ToList();
            foreach (LocationsCacheTable parent in masterParents)
            {
                list.Add(parent);
                SortChildLocations(list, parent);
            }
            return list;
        }

        private void SortChildLocations(List<LocationsCacheTable> list, LocationsCacheTable parent)
        {
            // Reads the field directly; SortLocations' call to GetFullLocationList has already
            // filled it before this runs.
            var children = mFullLocationList.Where(p => p.Parent == parent.Guid).ToList();
            foreach (LocationsCacheTable child in children)
            {
                list.Add(child);
                SortChildLocations(list, child);
            }
        }
    }
}
