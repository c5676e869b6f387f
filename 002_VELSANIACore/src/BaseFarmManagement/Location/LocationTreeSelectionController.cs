/*
 * Builds and updates a flat list for a location tree picker, in which each expanded location is
 * followed by its children. GetDisplayList raises OnDataLoading and queues the load on the request
 * thread. There, GetLocationList reads the cached locations once, attaches their production types,
 * keeps only the supported types and wraps each one with expand and select flags; the result
 * returns through OnData on the respond thread. mLocations is the shared cache that later expand
 * and collapse calls read: PrepareDisplayLocations inserts or removes a location's children in the
 * displayed list, and IsLocationVisible checks the parent chain for a collapsed ancestor.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using System.Linq;

namespace VELSANIA.Core.Main.Location
{
    public class LocationTreeSelectionController : IRequestRespond
    {
        public event Action<object, LocationTreeSelectionEventArgs> OnData;
        public event Action<object> OnDataLoading;

        /// <summary>
        /// Cache of wrapped supported locations, filled on the first load and reused while it is
        /// non-empty.
        /// </summary>
        private List<ExpandableLocationTable> mLocations;
        private string[] mSupportedLocationType;
        /// <summary>
        /// Guid that gets IsSelected when the cache is built.
        /// </summary>
        private string mSelectedLocation;

        public LocationTreeSelectionController(string[] supportedLocationType, string selectedLocation = null)
        {
            mSupportedLocationType = supportedLocationType;
            mSelectedLocation = selectedLocation;
        }

        public void GetDisplayList(string selectedLocationId)
        {
            // Raised on the caller's thread before the load is queued.
            OnDataLoading?.Invoke(this);

            LocationTreeGetDataParam param = new LocationTreeGetDataParam();
            param.SelectedLocationId = selectedLocationId;
            this.BeginInvokeOnRequestThread(GetDisplayListAction, CancelGetDataAction, param);
        }

        private void GetDisplayListAction(LocationTreeGetDataParam param)
        {
            var locations = GetLocationList();
            // A separate list over the same objects: adding or removing display rows leaves the
            // cache intact, but flag changes are shared with it.
            var displayLocations = locations.ToList();

            // OnData is raised from the respond thread, not the request thread.
            this.BeginInvokeOnRespondThread(() =>
            {
                var args = new LocationTreeSelectionEventArgs();
                args.Locations = locations;
                args.DisplayLocations = displayLocations;

                OnData?.Invoke(this, args);
            });
        }

        private void CancelGetDataAction(LocationTreeGetDataParam param)
        {
        }

        private List<ExpandableLocationTable> GetLocationList()
        {
            // The database is read only when nothing is cached; an empty cache triggers a fresh
            // read on the next call.
            if (mLocations == null 
                || mLocations.Count == 0)
            {
                var locations = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable>();
                IEnumerable<IGrouping<string, LocationProductionTypeTable>> productionTypes =
                    CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationProductionTypeTable>().GroupBy(i => i.LocationId);
                // Each group's production types go to the location whose Guid equals the group's
                // LocationId; groups with no matching location are dropped.
                foreach (IGrouping<string, LocationProductionTypeTable> ptGroup in productionTypes)
                {
                    LocationsCacheTable pt = locations.FirstOrDefault(i => i.Guid == ptGroup.Key);
                    if (pt != null)
                        pt.ProductionTypes = ptGroup.ToList();
                }

                var supportedLocations = locations.Where(i => mSupportedLocationType.Contains(i.Type));
                mLocations = locations == null ? null : supportedLocations.Select(x =>
                {
                    var location = new ExpandableLocationTable(x);
                    // A location is expandable only if a supported location names it as parent, so
                    // children of unsupported types do not count. supportedLocations is a deferred
                    // query and runs again for every location.
                    location.IsExpandable = supportedLocations.Any(l => l.Parent == x.Guid);
                    // Every expandable location starts expanded, so the whole tree is open at
                    // first.
                    location.IsExpanded = location.IsExpandable;
                    location.IsSelectable = true;
                    location.IsSelected = mSelectedLocation == location.Guid;
                    return location;
                }).ToList();
            }

            return mLocations;
        }

        private List<ExpandableLocationTable> GetDisplayList(List<ExpandableLocationTable> locations, string selectedLocationId)
        {
            // Walks up from the selected location, expanding each ancestor it finds, and remembers
            // the highest one. Example: Farm F > House H > Section S with S selected expands H and
            // F and leaves F as the root to show.
            var targetLocation = mLocations.Find(x => x.Guid == selectedLocationId);
            var lastNotNullLocation = targetLocation;

            while (targetLocation != null)
            {
                var parentLocation = locations.FirstOrDefault(x => x.Guid == targetLocation.Parent);
                if (parentLocation != null)
                {
                    parentLocation.IsExpanded = true;
                }

                targetLocation = parentLocation;

                if (targetLocation != null)
                {
                    lastNotNullLocation = targetLocation;
                }
            }

            // Only locations of the highest supported type start in the list; the root found above
            // is located there and its expanded subtree is inserted after it.
            var topMostLocationType = GetTopMostLocationType(mSupportedLocationType);
            var displayLocations = locations.Where(x => x.Type == topMostLocationType).ToList();

            var index = displayLocations.FindIndex(x => x.Guid == lastNotNullLocation.Guid);

            PrepareDisplayLocations(index, lastNotNullLocation, ref displayLocations);

            return displayLocations;
        }

        private string GetTopMostLocationType(string[] supportedLocationType)
        {
            // The priority order is fixed: Farm, House, Section, Pen. Example: supported ["Pen",
            // "Section"] gives "Section"; if none of the four is present the result is null.
            if (supportedLocationType.Contains("Farm")) return "Farm";
            if (supportedLocationType.Contains("House")) return "House";
            if (supportedLocationType.Contains("Section")) return "Section";
            if (supportedLocationType.Contains("Pen")) return "Pen";

            return null;
        }

        /// <summary>
        /// Call after changing targetLocation.IsExpanded; the list is edited in place to show or
        /// hide its descendants, and the same list is returned.
        /// </summary>
        public List<ExpandableLocationTable> UpdateDisplayList(ExpandableLocationTable targetLocation, List<ExpandableLocationTable> displayLocations)
        {
            var index = displayLocations.FindIndex(x => x.Guid == targetLocation.Guid);

            PrepareDisplayLocations(index, targetLocation, ref displayLocations);

            return displayLocations;
        }

        protected void PrepareDisplayLocations(int  index, ExpandableLocationTable targetLocation, ref List<ExpandableLocationTable> displayLocations)
        {
            // A non-expandable location has no children to show, so nothing changes.
            if (targetLocation.IsExpandable)
            {
                // Children are inserted only if none are shown yet, so a repeated call does not
                // duplicate them.
                if (targetLocation.IsExpanded &&
                    !displayLocations.Any(x => x.Parent == targetLocation.Guid))
                {
                    var subLocations = mLocations.Where(x => x.Parent == targetLocation.Guid);

                    displayLocations.InsertRange(index + 1, subLocations);

                    // Each inserted child is handled at its current index so that its own expanded
                    // subtree is inserted too; later children shift down as earlier ones grow.
                    for (int i = 0; i < subLocations.Count(); i++)
                    {
                        var subLocation = subLocations.ElementAt(i);
                        PrepareDisplayLocations(displayLocations.FindIndex(x => x.Guid == subLocation.Guid), subLocation, ref displayLocations);
                    }
                }
                else if (!targetLocation.IsExpanded || 
                         !IsLocationVisible(targetLocation))
                {
                    if (displayLocations.Any(x=>x.Parent == targetLocation.Guid))
                    {
                        var subLocations = mLocations.Where(x => x.Parent == targetLocation.Guid);

                        // Grandchildren are removed first so the direct children sit together
                        // right after index. Example: in [H, S1, P1, P2, S2] with H collapsed, S1
                        // at 1 loses P1 and P2, S2 at 2 has none, then RemoveRange(1, 2) leaves
                        // [H].
                        for (int i = 0; i < subLocations.Count(); i++)
                        {
                            PrepareDisplayLocations(index + 1 + i, subLocations.ElementAt(i), ref displayLocations);
                        }
                        
                        displayLocations.RemoveRange(index + 1, subLocations.Count());
                    }
                }
            }
        }

        /// <summary>
        /// Returns false if any cached ancestor is collapsed or not expandable; the walk stops at a
        /// location whose parent is not in the cache.
        /// </summary>
        private bool IsLocationVisible(ExpandableLocationTable location)
        {
            var target = location;

            while (target != null)
            {
                target = mLocations.Find(x => x.Guid == target.Parent);
                if (target != null)
                {
                    if (!target.IsExpandable || !target.IsExpanded)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
