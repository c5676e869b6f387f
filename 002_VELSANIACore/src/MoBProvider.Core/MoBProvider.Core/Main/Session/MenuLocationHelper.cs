/*
 * Builds and navigates a menu of locations of chosen types, loaded from the server database with
 * their production types attached. GetSupportedLocations is the source that every other method
 * reads. It keeps the full list and the type-filtered subset in properties. CurrentLocation is
 * filled lazily by GetFirstLocation, and SetCurrentLocationById replaces it. GetNextLocation and
 * GetPreviousLocation step with wrap-around through the locations of the current one's type.
 * GetMenuLocations and GetExpandedChildLocations shape that list for an expand/collapse tree of
 * House, Section and Pen entries, and farms are hidden when at most one exists.
 */
using System;
using VELSANIA.Core.Main.Session.Model;
using System.Collections.Generic;
using System.Linq;


namespace VELSANIA.Core
{
	public class MenuLocationHelper
	{
		/// <summary>
		/// Location that are supported by this class, It will be used for Location list
		/// This will also used for HasNextLocation, HasPreviousLocation, GetNextLocation, and GetPreviousLocation
		/// </summary>
		public List<LocationsCacheTable> SupportedLocation{ get; set;}

		private LocationsCacheTable mCurrentLocation = null;

		public string[] SupportedLocationType { get; private set;}
		public List<LocationsCacheTable> FullLocationList { get; private set;}

		public bool SupportFarmAsFirstLocation { get; set;}

		public LocationsCacheTable CurrentLocation
		{	
			get
			{
				// The fallback can itself be null when no location qualifies, so the lookup is
				// simply tried again on the next read.
				if (mCurrentLocation == null)
				{
					mCurrentLocation = GetFirstLocation();
				}

				return mCurrentLocation;
			}
			set{ mCurrentLocation = value; }
		}

		public bool SupportExpandCollapse { get; private set;}

		public string ExpandedLocationId { get; set;}

		public bool ShowFarmExplicitly { get; set;}

		public string SupportedProductionType { get; set;}

		public MenuLocationHelper (string[] supportedLocationType, bool supportExpandCollapse, bool showFarmExplicitly = false, bool supportFarmAsFirstLocation = false)
		{
			SupportedLocationType = supportedLocationType;
			SupportExpandCollapse = supportExpandCollapse;
			ExpandedLocationId = string.Empty;
            ShowFarmExplicitly = showFarmExplicitly;
			SupportFarmAsFirstLocation = supportFarmAsFirstLocation;
		}
		/// <summary>
		/// Does nothing when there are no supported locations. An empty or unknown id falls back to
		/// the first location rather than leaving the old one.
		/// </summary>
		public void SetCurrentLocationById(string locationId)
		{
			List<LocationsCacheTable> supportedLocations = GetSupportedLocations ();
            if (supportedLocations != null && supportedLocations.Count > 0)
            {
                if (!string.IsNullOrEmpty(locationId) && supportedLocations.Any(i => i.Guid == locationId))
                {
                    CurrentLocation = supportedLocations.First(i => i.Guid == locationId);
                }
                else
                {
                    CurrentLocation = GetFirstLocation();
                }
            }
		}

		public LocationsCacheTable GetLocationById(string locationId)
		{
			LocationsCacheTable found = null;

			var supportedLocations = GetSupportedLocations ();
			if (supportedLocations != null) 
			{
				found = supportedLocations.FirstOrDefault (i => i.Guid == locationId);
			}

			return found;
		}

		public List <LocationsCacheTable> GetSupportedLocations()
		{
			// An empty subset is treated like a missing one, so a type filter that matches nothing
			// is re-run from the kept full list on every call.
			if(SupportedLocation == null || SupportedLocation.Count == 0)
			{
				
				// The full list is read from the database only once per helper. Later calls just
				// re-filter it by SupportedLocationType.
				if (FullLocationList == null) {
					FullLocationList = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable> ();
					// Production type rows are grouped by LocationId and attached to the matching
					// location. Rows whose location is not in the list are dropped.
					foreach (var ptGroup in CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationProductionTypeTable> ().GroupBy (i => i.LocationId)) {
						var location = FullLocationList.FirstOrDefault (i => i.Guid == ptGroup.Key);
						if (location != null) {
							location.ProductionTypes = ptGroup.ToList ();
						}
					}
				}
				SupportedLocation = FullLocationList == null ? null : FullLocationList.Where (i => SupportedLocationType.Contains (i.Type)).ToList ();;
			}

			return SupportedLocation;
		}

		/// <summary>
		/// Gets the first location.
		/// </summary>
		/// <returns>The first location. Return value can be null</returns>
		public LocationsCacheTable GetFirstLocation()
		{
			LocationsCacheTable firstLocation = null;

			var supportedLocations = GetSupportedLocations();
			if (supportedLocations != null)
			{
                foreach (var location in supportedLocations)
                {
					if (location.Type == "Farm")
					{
                        if (SupportFarmAsFirstLocation)
                        {
                            firstLocation = location;
                            break;
                        }
                        else
                        {
							continue;
                        }
					}
                    else
                    {
                        if (firstLocation == null)
                        {
                            firstLocation = location;
                        }

                        if (!string.IsNullOrEmpty(SupportedProductionType) && location.ProductionTypes.Any(i => i.ProductionType == SupportedProductionType))
                        {
							firstLocation = location;
                            break;
                        }
                    }
                }
			}

			return firstLocation;
		}

		/// <summary>
		/// Gets the menu locations.
		/// </summary>
		/// <returns>The menu locations.</returns>
		public List <LocationsCacheTable> GetMenuLocations()
		{
			List <LocationsCacheTable> locations = GetSupportedLocations();

			List<LocationsCacheTable> filteredLocations = null;

			// With expand/collapse on, the collapsed view shows only farms and the top-most
			// supported type. Expanding a Section also adds the locations whose SectionId is that
			// section. Expanding any other type adds nothing, and an id that is not found gives
			// the collapsed view.
			if (SupportExpandCollapse)
			{
				var topMostSupportedType = GetTopMostSupportedType();
				if (String.IsNullOrEmpty(ExpandedLocationId))
				{
					filteredLocations = locations.Where(i => i.Type.Equals(topMostSupportedType) || i.Type.Equals("Farm")).ToList ();
				}

				else
				{
					var expandedLocation = locations.FirstOrDefault(i => i.Guid == ExpandedLocationId);
					if (expandedLocation != null)
					{
						filteredLocations = new List<LocationsCacheTable>();
						foreach (var loc in locations)
						{
							if (loc.Type.Equals("Farm") || loc.Type.Equals(topMostSupportedType))
							{
								filteredLocations.Add(loc);
							}

							else if (expandedLocation.Type == "Section" && loc.SectionId == expandedLocation.Guid)
							{
								filteredLocations.Add(loc);
							}
						}
					}
					else
					{
						filteredLocations = locations.Where(i => i.Type.Equals(topMostSupportedType) || i.Type.Equals("Farm")).ToList ();
					}

				}
			}

            else
            {
                filteredLocations = locations;
            }

			var showFarms = true;

			// Farms are counted over all supported locations, not over the filtered ones. So with
			// zero or one farm they are removed from the menu unless ShowFarmExplicitly is set.
			if (!ShowFarmExplicitly)
			{
				// Exclude farm location if there's only single farm
				var farms = locations.Where(i => i.Type.Equals("Farm")).ToList();

				if (farms.Count <= 1)
				{
					showFarms = false;
				}
			}

			if (!showFarms)
			{
				filteredLocations = filteredLocations.Where(i => !i.Type.Equals("Farm")).ToList();
			}

			return filteredLocations;
		}


		/// <summary>
		/// Gets the expanded child locations.
		/// This should only be used when SectionExpanded is true and hence all the locationsCacheTable available are sections and below
		/// </summary>
		/// <returns>The expanded child locations.</returns>
		/// <param name="expandedLocationId">Expanded location identifier.</param>
		public List <LocationsCacheTable> GetExpandedChildLocations(string expandedLocationId)
		{
			var childLocations = new List<LocationsCacheTable>();
			if (!string.IsNullOrEmpty(expandedLocationId))
			{
				var locations = GetSupportedLocations();

				var expandedLocation = locations.FirstOrDefault( i => i.Guid == expandedLocationId);

				if (expandedLocation != null)
				{
					if (expandedLocation.Type.Equals("House") )
					{
						childLocations = locations.Where( i => i.HouseId == expandedLocation.Guid && i.Type.Equals("Section") ).ToList();
					}

					else if (expandedLocation.Type.Equals("Section"))
					{
						childLocations = locations.Where( i => i.SectionId == expandedLocation.Guid && i.Type.Equals("Pen") ).ToList();
					}
				}


			}
			return childLocations;
		}

		/// <summary>
		/// Picks by fixed precedence House, Section, Front, Rear, and falls back to Pen when none
		/// of those is supported.
		/// </summary>
		private string GetTopMostSupportedType()
		{
            if(SupportedLocationType.Contains("House"))
            {
				return "House";
            }

            else if(SupportedLocationType.Contains("Section"))
            {
				return "Section";
            }

            else if(SupportedLocationType.Contains("Front"))
            {

				return "Front";
            }

            else if(SupportedLocationType.Contains("Rear"))
            {

				return "Rear";
            }

            else
            {
				return "Pen";
            }

		}

		/// <summary>
		/// Gets the previous location identifier.
		/// </summary>
		/// <returns>The previous location identifier.</returns>
		public string GetPreviousLocation()
		{
			string currentLocationId = CurrentLocation.Guid;
			string currentLocationType = CurrentLocation.Type;

			List<LocationsCacheTable> locations = GetSupportedLocations().Where (p => p.Type == currentLocationType).ToList ();

			// Only locations of the current location's type take part. When the current id is not
			// among them, FindIndex gives -1, so this method wraps to the last entry while
			// GetNextLocation lands on index 0.
			int currentIndex = locations.FindIndex( p => p.Guid == currentLocationId);

			int nextIndex = currentIndex - 1;

			int startIndex = 0;
			int lastIndex = locations.Count - 1;
			if (nextIndex < startIndex)
			{
				nextIndex = lastIndex;
			}

			string nextLocation = locations.ElementAt(nextIndex).Guid;

			return nextLocation;
		}

		/// <summary>
		/// Gets the next location identifier.
		/// </summary>
		/// <returns>The next location identifier.</returns>
		public string GetNextLocation()
		{
			string currentLocationId = CurrentLocation.Guid;
			string currentLocationType = CurrentLocation.Type;

			List<LocationsCacheTable> locations = GetSupportedLocations().Where (p => p.Type == currentLocationType).ToList ();

			int currentIndex = locations.FindIndex (p => p.Guid == currentLocationId);

			int nextIndex = currentIndex + 1;

			int startIndex = 0;
			int lastIndex = locations.Count - 1;
			// Past the end wraps to the first entry. For example, with 3 entries and current index
			// 2, the next index is 0.
			if (nextIndex > lastIndex)
			{
				nextIndex = startIndex;
			}

			string nextLocation = locations.ElementAt(nextIndex).Guid;

			return nextLocation;
		}

	}
}
