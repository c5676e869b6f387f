/*
 * Shows a selectable list of search keys and saves the chosen ids through a controller. OnResume
 * subscribes to the controller's events and requests the data once, and OnPause unsubscribes
 * again. The data event builds the items with the saved keys preselected. Save sends the selected
 * ids, and a successful save event pops the fragment off the back stack. The controller is kept in
 * the managed-data store under ControllerSavedId so it survives recreation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.RichObject.PropertySearchCriteria
{
    public class PropertySearchCriteriaFragment : ListInputFragment<String>
    {
        private IPropertySearchCriteriaController mController;

        private int ControllerSavedId { get; set; }

        /// <summary>
        /// Sets the controller directly on the instance, so after recreation it is available only
        /// through the managed-data restore in OnCreate.
        /// </summary>
        public static PropertySearchCriteriaFragment NewInstance(IPropertySearchCriteriaController controller, String title, String description)
        {
            var fragment = new PropertySearchCriteriaFragment();

            fragment.TitleBarTitle = title;

            fragment.Description = description;

            fragment.mController = controller;

            return fragment;
        }

        public PropertySearchCriteriaFragment()
        {
            this.RetainInstance = false;
            HasLeftMenu = false;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;
        }

        #region -- Lifecycle --
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            ControllerSavedId = this.SaveManagedObject(outState, mController, ControllerSavedId);
            outState.PutInt("ControllerSavedId", ControllerSavedId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                ControllerSavedId = savedInstanceState.GetInt("ControllerSavedId");

                this.mController = (IPropertySearchCriteriaController)this.RestoreManagedData(savedInstanceState, ControllerSavedId);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscriptions last only while the fragment is resumed, so controller events raised
            // while paused are not handled. Data is requested only until the list has been
            // initialized.
            this.mController.OnGetData += this.HandleOnGetData;
            this.mController.OnSetData += this.HandleOnSetData;
            this.mController.OnLoading += this.HandleOnDataLoading;

            if (IsInitialized == false)
            {
                IsLoading = true;
                mController.GetData();
            }
        }
        public override void OnPause()
        {
            base.OnPause();

            this.mController.OnGetData -= this.HandleOnGetData;
            this.mController.OnSetData -= this.HandleOnSetData;
            this.mController.OnLoading -= this.HandleOnDataLoading;
        }

        #endregion

        #region -- Events --
        private void HandleOnDataLoading(object sender, EventArgs e)
        {
            IsLoading = true;
        }

        /// <summary>
        /// Each item is marked both selected and previously selected when its id appears in
        /// SelectedSearchKey. For example, with keys A, B and C and a saved key of B, only B starts
        /// checked.
        /// </summary>
        private void HandleOnGetData(object sender, PropertySearchCriteriaGetEventArgs e)
        {
            IsLoading = false;

            List<ListItemSelectable<String>> items = new List<ListItemSelectable<String>>();
            foreach (ObjMetadata id in e.Data)
            {
                items.Add(new ListItemSelectable<String> { Id = id.Id, Caption = id.DisplayName, IsPreviousSelected = e.SelectedSearchKey.Contains(id.Id), IsSelected = e.SelectedSearchKey.Contains(id.Id), Tag = id.Id });
            }

            this.Min = 1;
            this.Max = -1;

            Initialize(items);
        }
        /// <summary>
        /// Clears the loading flag whatever the outcome, and leaves the page only when the save
        /// succeeded. The pop is posted to the UI thread.
        /// </summary>
        private void HandleOnSetData(object sender, PropertySearchCriteriaSetEventArgs e)
        {
            IsLoading = false;
            if (e.IsSuccess)
            {
                this.RunOnUiThread(() =>
                {
                    this.PopBackStack();
                }, "");
            }
        }

        public override void HandleSaveButtonClicked(object sender, EventArgs e)
        {
            // Sends only the ids of the currently selected items, then lets the base class finish
            // handling the click.
            mController.SetData(Value.Where((item) => item.IsSelected).Select((selectedItem) => selectedItem.Id).ToList());

            base.HandleSaveButtonClicked(sender, e);
        }
        #endregion
    }
}
