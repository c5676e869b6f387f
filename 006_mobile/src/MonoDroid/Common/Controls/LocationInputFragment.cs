/*
 * Lets the user pick exactly one location from the pen-type child locations of a given location.
 * OnResume builds the list once via LoadData, marks the location whose Guid matches LocationValue
 * as the initial selection, and hands the list to Initialize. Before initialization LocationValue
 * is a plain stored string. Afterwards it reads the Guid of the selected item, so
 * OnSaveInstanceState captures the current choice and OnCreate restores it. GetNewValue and
 * GetNewDisplayValue report the chosen Guid and full name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using VELSANIA.Core;
using Plugin.Clipboard.Abstractions;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.UI.Common.Controls
{
    public class LocationInputFragment : ListInputFragment<LocationsCacheTable>
    {
        /// <summary>
        /// When set, LoadData drops the location identified by LocationId itself from the
        /// candidates.
        /// </summary>
        public bool FilterOwnLocation { get; set; }

        public string LocationId { get; set; }
        /// <summary>
        /// Returns empty when the list is initialized but nothing is selected. The setter only
        /// writes the backing field, so after initialization it doesn't change what the getter
        /// returns.
        /// </summary>
        public string LocationValue
        {
            get
            {
                if (IsInitialized)
                {
                    var selected = Value.Where(v => v.IsSelected).FirstOrDefault();
                    if (selected == null || selected.Equals(default(KeyValuePair<string, ListItemSelectable<LocationsCacheTable>>)))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return selected.Tag.Guid;
                    }
                }
                else
                { 
                    return mLocationValue;
                }
            }
            set
            {
                if (mLocationValue != value)
                {
                    mLocationValue = value;
                }
            }
        }

        /// <summary>
        /// Sets both Min and Max to 1 for a single selection.
        /// </summary>
        public static LocationInputFragment NewInstance()
        {
            LocationInputFragment fragment = new LocationInputFragment();
            fragment.Min = 1;
            fragment.Max = 1;
            return fragment;
        }

        private string mLocationValue = string.Empty;

        public LocationInputFragment()
        {
            RetainInstance = false;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("FilterOwnLocation", FilterOwnLocation);
            outState.PutString("LocationId", LocationId);
            outState.PutString("LocationValue", LocationValue);
        }

        /// <summary>
        /// Restores the values written by OnSaveInstanceState. They must be in place before
        /// OnResume runs LoadData, which reads LocationId, FilterOwnLocation and LocationValue.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                FilterOwnLocation = savedInstanceState.GetBoolean("FilterOwnLocation");
                LocationId = savedInstanceState.GetString("LocationId");
                LocationValue = savedInstanceState.GetString("LocationValue");
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (!IsInitialized)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Runs only while IsInitialized is false, so LocationValue here is the stored Guid, not a
        /// list selection. Candidates are the children of LocationId restricted to the Pen type.
        /// </summary>
        private void LoadData()
        {
            var helper = new LocationDataHelper();
            var locations = helper.GetFullLocationList();
            var childLocations = helper.GetAllChildLocationsInFarmWithType(locations, LocationId, new string[] { "Pen" });
            if (FilterOwnLocation)
            {
                var itemToRemove = childLocations.FirstOrDefault(i => i.Guid == LocationId);
                if (itemToRemove != null)
                {
                    childLocations.Remove(itemToRemove);
                }
            }
            var items = new List<ListItemSelectable<LocationsCacheTable>>();
            foreach (LocationsCacheTable location in childLocations)
            {
                // Fetches the full location list again for each child to build the parent path
                // shown as the subtitle.
                string parentName = helper.GetParentName(helper.GetFullLocationList(), location.Guid, false, true, true);
                // Matches on Guid while the item Id is the numeric Id, so LocationValue must hold
                // a Guid.
                bool isInitialSelection = LocationValue == location.Guid;
                items.Add(
                    new ListItemSelectable<LocationsCacheTable>()
                    {
                        Id = location.Id.ToString(),
                        Caption = location.DisplayName,
                        SubCaption = parentName,
                        IsPreviousSelected = isInitialSelection,
                        IsSelected = isInitialSelection,
                        Tag = location
                    }
                );
            }

            Initialize(items);
        }

        /// <summary>
        /// Returns the selected Guid, or the string form of Guid.Empty when none is set.
        /// </summary>
        public override string GetNewValue()
        {
            string id = LocationValue;
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.Empty.ToString();
            }

            return id;
        }

        /// <summary>
        /// Shows the selected location's full name without the farm part, or an empty string when
        /// nothing is selected.
        /// </summary>
        public override string GetNewDisplayValue()
        {
            var selected = Value.Where(item => item.IsSelected).FirstOrDefault();
            if (selected != null)
            {
                return selected.Tag.FullNameWithoutFarm;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
