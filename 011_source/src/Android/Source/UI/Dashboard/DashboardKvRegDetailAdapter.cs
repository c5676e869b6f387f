/*
 * Binds a list of registration rows to a ListView, where each row shows an action, a time, a value
 * and a delete button. GetView reuses recycled rows and attaches the delete click handler only
 * when a row is first inflated. That handler reads the row position from the button's Tag, which
 * GetView rewrites on every bind. A delete click creates a KeyValuesController on first use,
 * subscribes to its save event, and asks it to delete the registration when the user has write
 * access. A failed save is reported through an alert on the current activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Main;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.UI;
using VELSANIA.Core.Resources.ValueObjects;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    public class DashboardKvRegDetailAdapter : BaseAdapter<RegistrationsCacheTable>
    {
        /// <summary>
        /// Count, the indexer, GetItem and GetView read this list directly, and the parameterless
        /// constructor leaves it and mContext null, so SetData must be called before the adapter is
        /// queried.
        /// </summary>
        private List<RegistrationsCacheTable> mRegistrations;
        private Activity mContext;

        /// <summary>
        /// Holds the delete button of the most recently bound row and is overwritten on each
        /// GetView call.
        /// </summary>
        private ImageButton mImage;

        /// <summary>
        /// Created on the first delete click rather than in a constructor.
        /// </summary>
        private KeyValuesController mController;


        public DashboardKvRegDetailAdapter ()
            : base ()
        {
        }

        public DashboardKvRegDetailAdapter (Activity context)
            : base ()
        {
            mContext = context;
            mRegistrations = new List<RegistrationsCacheTable> ();
        }

		public DashboardKvRegDetailAdapter (Activity context, List<RegistrationsCacheTable> items)
			: base ()
		{
			mContext = context;
			// The caller's list reference is kept as is, so later changes to that list are seen by
			// the adapter.
			mRegistrations = items;
		}

		public void SetData(List<RegistrationsCacheTable> items)
		{
			mRegistrations = items;

			// Tells the attached ListView to rebind its rows against the new list.
			NotifyDataSetChanged ();
		}

        public override long GetItemId (int position)
        {
            // The position is used as the id, so ids change whenever the list contents shift.
            return position;
        }

        public override RegistrationsCacheTable this [int position] 
        {  
			get { return mRegistrations [position]; }
        }

        public override int Count 
        {  
			get { return mRegistrations.Count; }
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            RegistrationsCacheTable item = mRegistrations [position];

            View view = convertView; // re-use an existing view, if one is available
            if (view == null)
            {
                // otherwise create a new one
                view = mContext.LayoutInflater.Inflate(Resource.Layout.dashboard_reg_detail_row, null);
                // Recycled views keep this handler, so it must not capture position. If a row
                // inflated for position 0 is later reused for position 7, the Tag set below
                // becomes 7 and a click deletes item 7.
                view.FindViewById<ImageButton> (Resource.Id.dashboard_reg_detail_delete).Click += (object sender, EventArgs e) => {
                    OnRegistrationDeleteActionItemClicked((int)((View)sender).Tag);
                };
            }

            view.FindViewById<TextView>(Resource.Id.dashboard_reg_detail_keyvalue).Text = item.Action.ToString();
            view.FindViewById<TextView>(Resource.Id.dashboard_reg_detail_date).Text = item.Time.ToString();
            view.FindViewById<TextView>(Resource.Id.dashboard_reg_detail_value).Text = item.Value.ToString();

            mImage = view.FindViewById<ImageButton> (Resource.Id.dashboard_reg_detail_delete);
			// The position is stored boxed in Tag and cast back to int in the click handler.
			mImage.Tag = position;
            
            return view;            
        }


		private void OnRegistrationDeleteActionItemClicked(int position)
        {         
			if (mRegistrations != null)
            {
                // Subscribing only when the controller is created keeps the save handler attached
                // once, however many deletes follow.
                if (mController == null)
                {
                    mController = new KeyValuesController();
                    RegisterModelEvents();
                }

                RegistrationsCacheTable keyValueRegistration = mRegistrations[position];

				// Without write access, or for a null entry, the click does nothing and no
				// feedback is shown.
				if (SecurityAccessController.HasWriteAccess() && keyValueRegistration != null)
                {
                    mController.DeleteRegistration(keyValueRegistration);
                }   
            }
        }
        
        private void RegisterModelEvents()
        {
            mController.OnSaveKeyValuesRegistration += HandleOnSaveKeyValuesRegistration;
        }

        private void UnregisterModelEvents()
        {
            mController.OnSaveKeyValuesRegistration -= HandleOnSaveKeyValuesRegistration;
        }

        /// <summary>
        /// Only failures produce UI. A NoWriteAccess error code goes to the access-denied path, and
        /// any other failure shows the generic save error.
        /// </summary>
        private void HandleOnSaveKeyValuesRegistration(object sender, KeyValuesActualEventArgs e)
        {
            if (!e.IsSuccess)
            {
				if (e.ErrData != null && e.ErrData.Code == (int)WSErrorTypes.NoWriteAccess)
                {
                    // show alert that user access is denied                    
                    UserAccessDeniedAlert();
                    return;
                }
                
                ShowAlertMessage(KeyValuesStrings.KeyValueRegistration_Err_FailToSave);
            }
        }

        private void ShowAlertMessage (string message)
        {
            EventHandler<DialogClickEventArgs> okButtonClicked = delegate(object ss, DialogClickEventArgs ee)
            {
                // Dismissing the error dialog also pops the current activity's back stack, which
                // leaves the screen.
                AppState.Instance.CurrentActivity.PopBackStack ();
            };

            AppState.Instance.CurrentActivity.CreateAndShowAlert (
                Strings.App_Dialog_Error_Title,
                message,
                Strings.App_Dialog_Ok,
                okButtonClicked);
        }

        private void UserAccessDeniedAlert ()
        {
        }

        private void HandleRowClick(object sender, EventArgs e)
        {
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Wraps the managed item so it can be returned through the Java-facing GetItem API.
            return JavaTypeConverter.ToJavaObject<RegistrationsCacheTable>(mRegistrations[position]);
        }

	}
}
