/*
 * Lets the user choose at most one simple object, loaded through an ISimpleObjectController for an
 * origin and a location. NewInstance supplies the controller, the two ids and the current value.
 * The ids and value go into the bundle, while the controller is stored by id through
 * SaveManagedObject and released in OnDestroy. OnResume attaches the data, failure and loading
 * handlers and requests data while the list isn't built. HandleOnData turns each returned object
 * into a list item, preselects the one whose Id matches ObjectValue, and calls Initialize. OnPause
 * detaches the handlers.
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
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.UI.Common.Controls
{
    public class SimpleObjectInputFragment : ListInputFragment<SimpleObjectData>
    {
        private ISimpleObjectController mController;

        /// <summary>
        /// Once initialized, returns the selected object's Id, or empty when none is selected;
        /// before that it returns the stored string. The setter only writes the backing field.
        /// </summary>
        public string ObjectValue
        {
            get
            {
                if (IsInitialized)
                {
                    var selected = Value.Where(v => v.IsSelected).FirstOrDefault();
                    if (selected == null || selected.Equals(default(KeyValuePair<string, ListItemSelectable<SimpleObjectData>>)))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return selected.Tag.Id; //value of the info sheet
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
        /// Passed with LocationId to the controller's GetData to choose which objects are listed.
        /// </summary>
        public string OriginId { get; set; }//group, birth trip, etc

        public string LocationId { get; set; }

        private int ControllerSavedId { get; set; }

        public static SimpleObjectInputFragment NewInstance(ISimpleObjectController controller, string originId, string locationId, string objectValue)
        {
            SimpleObjectInputFragment fragment = new SimpleObjectInputFragment();
            fragment.mController = controller;
            fragment.OriginId = originId;
            fragment.LocationId = locationId;
            fragment.ObjectValue = objectValue;
            // Min 0 and Max 1 mean the choice may be left empty or hold one object.
            fragment.Min = 0;
            fragment.Max = 1;
            return fragment;
        }

        private string mObjectValue = string.Empty;

        public SimpleObjectInputFragment()
        {
            RetainInstance = false;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("ObjectValue", ObjectValue);
            outState.PutString("OriginId", OriginId);
            outState.PutString("LocationId", LocationId);
            // Stores the controller under an id kept in the bundle, passing the previous id as
            // input, so OnCreate can get it back with RestoreManagedData.
            ControllerSavedId = this.SaveManagedObject(outState, mController, ControllerSavedId);
            outState.PutInt("ControllerSavedId", ControllerSavedId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                ObjectValue = savedInstanceState.GetString("ObjectValue");
                OriginId = savedInstanceState.GetString("OriginId");
                LocationId = savedInstanceState.GetString("LocationId");
                ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");
                mController = (ISimpleObjectController)this.RestoreManagedData(savedInstanceState, ControllerSavedId);
            }
        }

        /// <summary>
        /// Handlers go on before LoadData so events raised during GetData aren't missed. LoadData
        /// runs only while the list isn't built, so a resume after a successful load doesn't
        /// reload.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            mController.OnData += HandleOnData;
            mController.OnDataFailed += HandleOnDataFailed;
            mController.OnDataLoading += HandleOnDataLoading;
            if (!IsInitialized)
            {
                LoadData();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            mController.OnData -= HandleOnData;
            mController.OnDataFailed -= HandleOnDataFailed;
            mController.OnDataLoading -= HandleOnDataLoading;
        }

        /// <summary>
        /// Releases the controller's managed-data entry; OnPause has already detached the handlers
        /// by this point.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            FragmentsManagedDataManager.UnregisterUsage(ControllerSavedId);
        }

        void HandleOnDataLoading(object sender)
        {
            IsLoading = true;
        }

        /// <summary>
        /// Only clears the loading state. The list stays uninitialized, so the next OnResume asks
        /// for data again.
        /// </summary>
        void HandleOnDataFailed(object sender, SimpleObjectEventArgs e)
        {
            IsLoading = false;
        }

        /// <summary>
        /// ObjectValue is read for each object and, before the first Initialize, is the stored
        /// string. For example, a stored value "x" preselects the object whose Id is "x" and marks
        /// it as previously selected.
        /// </summary>
        void HandleOnData(object sender, SimpleObjectEventArgs e)
        {
            IsLoading = false;
            List<ListItemSelectable<SimpleObjectData>> items = new List<ListItemSelectable<SimpleObjectData>>();
            foreach (SimpleObjectData grp in e.SimpleObjects)
            {
                bool isInitialSelection = grp.Id == ObjectValue;
                items.Add(
                    new ListItemSelectable<SimpleObjectData>()
                    {
                        Id = grp.Id,
                        Caption = mController.GetCaption(grp),
                        SubCaption = mController.GetSubCaption(grp),
                        IsPreviousSelected = isInitialSelection,
                        IsSelected = isInitialSelection,
                        Tag = grp
                    }
                );
            }

            Initialize(items);
        }

        protected void LoadData()
        {
            IsLoading = true;
            mController.GetData(OriginId, LocationId);
        }

        /// <summary>
        /// Falls back to the string form of Guid.Empty when nothing is selected or stored.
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
