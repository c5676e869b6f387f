/*
 * Lets the user choose at most one value of a property from a list loaded through an
 * object-setpoint controller. NewInstance receives the property, the controller and the current
 * value. The property and controller survive recreation through SaveManagedObject and
 * RestoreManagedData, with their ids written to the bundle, and are released in OnDestroy.
 * OnResume subscribes to the controller's events and, if the list isn't built yet, asks for data;
 * HandleOnData then builds one item per property entry and calls Initialize. OnPause removes the
 * handlers that OnResume added.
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
using VELSANIA.UI;
using VELSANIA.Core.ResourcesData;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.ObjectSetpoint;

namespace VELSANIA.UI.Common.Controls
{
    public class PropertyObjectInputFragment : ListInputFragment<String>
    {
        /// <summary>
        /// Saved and restored by id through SaveManagedObject and RestoreManagedData rather than as
        /// bundle values.
        /// </summary>
        private ITypeObjectObjProperty mProperty; 
        private IObjectSetpointController mController;

        /// <summary>
        /// Once initialized, returns the Tag of the selected item, or empty when nothing is
        /// selected. The setter only changes the backing field, which the getter ignores after
        /// initialization.
        /// </summary>
        public string ObjectValue
        {
            get
            {
                if (IsInitialized)
                {
                    var selected = Value.Where(v => v.IsSelected).FirstOrDefault();
                    if (selected == null || selected.Equals(default(KeyValuePair<string, ListItemSelectable<string>>)))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return selected.Tag; //value of the info sheet
                    }
                }
                else
                {
                    return mObjectValue;
                }
            }
            set
            {
                if (mObjectValue != value)
                {
                    mObjectValue = value;
                }
            }
        }

        /// <summary>
        /// Ids under which mProperty and mController are stored. They are written to the bundle and
        /// passed to UnregisterUsage in OnDestroy.
        /// </summary>
        private int PropertySavedId { get; set; }

        private int ControllerSavedId { get; set; }

        public static PropertyObjectInputFragment NewInstance(ITypeObjectObjProperty property, IObjectSetpointController controller, string objectValue)
        {
            PropertyObjectInputFragment fragment = new PropertyObjectInputFragment();
            fragment.mProperty = property;
            fragment.mController = controller;
            fragment.ObjectValue = objectValue;
            // Min 0 and Max 1 allow the choice to be left empty or hold one value.
            fragment.Min = 0;
            fragment.Max = 1;
            return fragment;
        }

        private string mObjectValue = string.Empty;

        public PropertyObjectInputFragment()
        {
            RetainInstance = false;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("ObjectValue", ObjectValue);

            // Passes the previous id back in and keeps whatever id comes back, so OnCreate can
            // find both objects again.
            PropertySavedId = this.SaveManagedObject(outState, mProperty, PropertySavedId);
            outState.PutInt("PropertySavedId", PropertySavedId);
            ControllerSavedId = this.SaveManagedObject(outState, mController, ControllerSavedId);
            outState.PutInt("ControllerSavedId", ControllerSavedId);
        }

        /// <summary>
        /// Restores the value and looks up the property and controller by their saved ids. Without
        /// saved state they keep whatever NewInstance set.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                ObjectValue = savedInstanceState.GetString("ObjectValue");
                PropertySavedId = savedInstanceState.GetInt("PropertySavedId");
                mProperty = (ITypeObjectObjProperty)this.RestoreManagedData(savedInstanceState, PropertySavedId);
                ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
                mController = (IObjectSetpointController)this.RestoreManagedData(savedInstanceState, ControllerSavedId);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            FragmentsManagedDataManager.UnregisterUsage(PropertySavedId);
            FragmentsManagedDataManager.UnregisterUsage(ControllerSavedId);
        }

        /// <summary>
        /// Subscribes before LoadData so that a response raised during GetData still reaches
        /// HandleOnData.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            mController.OnData += HandleOnData;
            mController.OnDataLoading += HandleOnDataLoading;
            if (!IsInitialized)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Mirrors OnResume, so handlers don't pile up across resume cycles and controller events
        /// during a pause don't reach this fragment.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            mController.OnData -= HandleOnData;
            mController.OnDataLoading -= HandleOnDataLoading;
        }

        void HandleOnDataLoading(object sender)
        {
            IsLoading = true;
        }

        /// <summary>
        /// On failure it only clears the loading state. The list stays uninitialized, so the next
        /// OnResume requests data again.
        /// </summary>
        void HandleOnData(object sender, bool success)
        {
            IsLoading = false;
            if (success)
            {
                // Initializes the property before its count and entries are read.
                mProperty.Initialize();
                List<ListItemSelectable<String>> items = new List<ListItemSelectable<String>>();
                for (int i = 0; i < mProperty.GetDataCount(); i++)
                {
                    // Id is the index, and Tag holds the property's data value, which ObjectValue
                    // returns once the row is selected. A row starts selected when its value
                    // equals ObjectValue, which before the first Initialize is the stored string.
                    items.Add(
                        new ListItemSelectable<String>()
                        {
                            Id = i.ToString(),
                            Caption =  mProperty.GetCaption(i),
                            SubCaption = mProperty.GetSubCaption(i),
                            IsPreviousSelected = mProperty.GetDataValueByIndex(i) == ObjectValue,
                            IsSelected = mProperty.GetDataValueByIndex(i) == ObjectValue,
                            Tag = mProperty.GetDataValueByIndex(i) //putting value here
                        }
                    );
                }

                Initialize(items);
            }
        }

        protected void LoadData()
        {
            IsLoading = true;
            mController.GetData();
        }

        /// <summary>
        /// Returns the selected value, or the string form of Guid.Empty when none is chosen.
        /// </summary>
        public override string GetNewValue()
        {
            string id = ObjectValue;
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.Empty.ToString();
            }

            return id;
        }

        /// <summary>
        /// Formatting of the selected items is left to the base class.
        /// </summary>
        public override string GetNewDisplayValue()
        {
            return GetFormattedListDisplayValue(Value);
        }
    }
}
