using System;
using Android.Content;
using Android.OS;
using Android.Widget;
using Java.Lang;
using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.UI.Main;
using VELSANIA.Core.States;

namespace VELSANIA.UI.RichObject.PropertyDetail
{
	/// <summary>
	/// Define the base class for Query and QueryTable detail views
	/// </summary>
	public abstract class BasePropertyDetailFragment<TObj> : BaseFragment, BaseInputFragment.IBaseInputListener
	{
		/// <summary>
		/// The m last input fragment.
		/// </summary>
		protected BaseInputFragment mLastInputFragment;
		/// <summary>
		/// The m parent identifier.
		/// </summary>
		private string mParentId = string.Empty;

		/// <summary>
		/// Whether the property should sync update on save or just save and update the property
		/// </summary>
		/// <value><c>true</c> if this instance is sync update property; otherwise, <c>false</c>.</value>
		protected abstract bool IsSyncUpdateProperty { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="MOB.UI.RichObject.PropertyDetail.BasePropertyDetailFragment`1"/> allow offline editing.
		/// </summary>
		/// <value><c>true</c> if allow offline editing; otherwise, <c>false</c>.</value>
		protected abstract bool AllowOfflineEditing { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="MOB.UI.RichObject.PropertyDetail.BasePropertyDetailFragment`1"/> show is required indicator.
		/// </summary>
		/// <value><c>true</c> if show is required indicator; otherwise, <c>false</c>.</value>
		protected abstract bool ShowIsRequiredIndicator { get; }

		/// <summary>
		/// Gets or sets the origin identifier.
		/// </summary>
		/// <value>The origin identifier.</value>
		public abstract string OriginId { get; set; }

		/// <summary>
		/// Gets or sets the location identifier.
		/// </summary>
		/// <value>The location identifier.</value>
		public abstract string LocationId { get; set; }

		/// <summary>
		/// Gets or sets the object identifier.
		/// </summary>
		/// <value>The object identifier.</value>
		public abstract string ObjectId { get; set; }

		/// <summary>
		/// Gets or sets the request identifier.
		/// </summary>
		/// <value>The request identifier.</value>
		protected int RequestId { get; set; }

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		protected string Key { get; set; }

		/// <summary>
		/// Gets or sets the parent identifier.
		/// </summary>
		/// <value>The parent identifier.</value>
		public string ParentId
		{
			get { return mParentId; }
			set {
				if (mParentId != value)
					mParentId = value;
			}
		}

		/// <summary>
		/// Raises the data loading changed event.
		/// </summary>
		public event Action<object, PageDataLoadingChangedEventArgs> DataLoadingChanged;

		/// <summary>
		/// Updates the property.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected abstract void UpdateProperty(string key, string newValue, string newDisplayValue);

		/// <summary>
		/// Handles the group container click.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="property">Property.</param>
		protected abstract void HandleGroupContainerClick(object sender, BaseObjProperty<TObj> property);

		#region mehods
		/// <summary>
		/// Raises the save instance state event.
		/// </summary>
		/// <param name="outState">Out state.</param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			// Always call the superclass first
			base.OnSaveInstanceState(outState);

			// Key, ParentId and RequestId are written here so that OnCreate can rebuild them after
			// recreation. Restoring RequestId re-registers this fragment as the event bus target,
			// and restoring Key lets a later save be applied to the same property.
			outState.PutString ("Key", this.Key);
			outState.PutString ("ParentId", ParentId);
			outState.PutInt ("RequestId", RequestId);
		}


		/// <summary>
		/// Raises the create event.
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			// Always call the superclass first
			base.OnCreate(savedInstanceState);

			// A null bundle means this is the first creation, so the defaults stay: RequestId 0,
			// Key null, ParentId empty. Each key is checked with ContainsKey so a missing entry
			// keeps its default. The registration below only runs for a positive RequestId.
			if (savedInstanceState != null) {

				if (savedInstanceState.ContainsKey("RequestId")) {
					RequestId = savedInstanceState.GetInt ("RequestId");
				}
				if (savedInstanceState.ContainsKey("Key")) {
					Key = savedInstanceState.GetString ("Key");
				}
				if (savedInstanceState.ContainsKey("ParentId")) {
					ParentId = savedInstanceState.GetString ("ParentId");
				}
			}

			// register event bus target
			if (RequestId > 0)
				FragmentsEventManager.Instance.RegisterTargetListener(RequestId, this);
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy()
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnDestroy();

			// This runs whether or not a target was registered. If no edit was ever started,
			// RequestId is still 0 here.
			FragmentsEventManager.Instance.UnregisterTarget(RequestId);
		}

		/// <Docs>To be added.</Docs>
		/// <summary>
		/// Raises the pause event.
		/// </summary>
		public override void OnPause()
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnPause();
			// This pairs with the subscription in OnResume, so connection changes are only handled
			// while the fragment is resumed and the handler is attached once per resume.
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
		}

		/// <Docs>To be added.</Docs>
		/// <summary>
		/// Raises the resume event.
		/// </summary>
		public override void OnResume()
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnResume();
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
		}

		#endregion

		#region Messaging and Event Handling
		/// <summary>
		/// DISpatchs the data loading changed.
		/// </summary>
		/// <param name="e">E.</param>
		protected virtual void OnDataLoadingChanged(PageDataLoadingChangedEventArgs e)
		{
			// An event with no subscribers is a null delegate, and invoking it would throw.
			if (DataLoadingChanged != null)
				DataLoadingChanged(this, e);
		}

		#endregion
		#region Event Handlers
		/// <summary>
		/// Handles the update property.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected void HandleUpdateProperty(string key, string newValue, string newDisplayValue)
		{
			// hook the before update property operation
			BeforeUpdateProperty (key, newValue, newDisplayValue);

			// call the operation
			UpdateProperty(key, newValue, newDisplayValue);

			// hook the after update property operation
			AfterUpdateProperty (key, newValue, newDisplayValue);
		}

		/// <summary>
		/// Handles the state changed.
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="e">E.</param>
		void HandleStateChanged(object obj, CoreStateChangedEventArgs e)
		{
			// run a new thread to dispatch the state changed event
			RunOnUiThread(() => {
				// The callback is posted to the UI thread because subclass overrides of
				// UpdateConnectionState touch views. Only the Connected state counts as online;
				// every other state name is treated as offline.
				UpdateConnectionState(e.CurrentState.Name == SystemCoreState.Connected);
			}, "");
		}

		#endregion

		#region helping actions
		/// <summary>
		/// Edits the property row.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="property">Property.</param>
		protected virtual void EditPropertyRow(string key, BaseObjProperty<TObj> property)
		{
			// create request id
			RequestId = FragmentsEventManager.Instance.RegisterTargetListener(this);

			// RequestId goes to the input fragment so its save reaches this fragment through the
			// event bus. If the helper cannot build a fragment it returns null and fills ErrData,
			// which ShowSetpoint then reports.
			var helper = new PropertySetpointHelper<TObj> (this.AllowOfflineEditing);
			var fieldFragment = helper.GetSetPointFragment (property, RequestId);

			// call the show input fragment method
			ShowSetpoint(key, fieldFragment, helper.ErrData);
		}

		/// <summary>
		/// Shows the setpoint.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="fragment">Fragment.</param>
		/// <param name="errData">Error data.</param>
		void ShowSetpoint(string key, BaseInputFragment fragment, VELSANIA.Core.Error.ErrorData errData)
		{
			// in case the fragment has been created on the helper obj
			if (fragment != null) {
				// Key is stored only when navigation happens, so OnSaveClicked reports the row
				// that opened the input fragment. On the error path the previous Key is kept.
				this.Key = key;
				ParentActivity.SwitchContent (fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
			} else {
				// otherwise show the error from the helper
				// first create ErrorHelper object
				var helper = new CommonErrorHelper ();
				// When there is no fragment the user gets a short toast and stays on the detail
				// page.
				var message = helper.GetErrorMessage (errData, VELSANIA.Core.Resources.Strings.Strings.RichedObjectDetail_ParsingError);
				Toast.MakeText (this.Context, message, ToastLength.Short).Show ();
			}
		}
		#endregion

		#region Virtual Methods
		/// <summary>
		/// Allow child instances to update connection changes
		/// </summary>
		/// <param name="isOnline">If set to <c>true</c> is online.</param>
		protected virtual void UpdateConnectionState(bool isOnline)
		{
		}

		/// <summary>
		/// Befores the update property.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected virtual void BeforeUpdateProperty(string key, string newValue, string newDisplayValue)
		{
			// The input fragment is marked busy before UpdateProperty runs. When the update did
			// not come from OnSaveClicked, no fragment is recorded and nothing is marked.
			if (mLastInputFragment != null)
				mLastInputFragment.IsLoading = true;
		}

		/// <summary>
		/// Afters the update property.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected virtual void AfterUpdateProperty(string key, string newValue, string newDisplayValue)
		{
			// when the update is sync. cannot go back to the detail property page until is saved
			if (IsSyncUpdateProperty)
			{
				// Notify the user input fragment that the process has ended
				if (mLastInputFragment != null)
				{
					// In sync mode the reference is dropped before popping, so a later update that
					// was not started by a save click cannot pop the back stack again. The pop
					// only happens when an input fragment was recorded.
					mLastInputFragment.IsLoading = false;
					mLastInputFragment = null;
					// close this fragment and return back to the detail page
					PopBackStack();
				}
			}
			else
			{
				// Notify the user input fragment that the process has ended
				if (mLastInputFragment != null)
				{
					// In async mode the input fragment stays on screen and the reference is kept.
					mLastInputFragment.IsLoading = false;
				}
			}
		}
		#endregion

		#region IBaseInputListener implementation
		/// <summary>
		/// Raises the save clicked event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
		{
			// The sender must be a BaseInputFragment; the new value and display value are read
			// from it.
			var fragment = sender as BaseInputFragment;
			mLastInputFragment = fragment;
			HandleUpdateProperty (this.Key, fragment.GetNewValue(), fragment.GetNewDisplayValue());
		}
		#endregion
	}
}
