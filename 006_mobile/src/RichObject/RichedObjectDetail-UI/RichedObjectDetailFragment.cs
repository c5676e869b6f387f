using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Main;
using VELSANIA.Core.States;

namespace VELSANIA.UI.RichObject.Detail
{
	/// <summary>
	/// Riched object detail fragment.
	/// </summary>
	public abstract class RichedObjectDetailFragment : BaseFragment, BaseInputFragment.IBaseInputListener
	{
		/// <summary>
		/// The m last input fragment.
		/// </summary>
		protected BaseInputFragment mLastInputFragment;
		/// <summary>
		/// The m parent identifier.
		/// </summary>
		string mParentId;

		/// <summary>
		/// Whether the property should sync update on save or just save and update the property
		/// </summary>
		/// <value><c>true</c> if this instance is sync update key value; otherwise, <c>false</c>.</value>
		protected abstract bool IsSyncUpdateKeyValue { get; }

		/// <summary>
		/// Whether allow update offline changes or not
		/// </summary>
		/// <value><c>true</c> if allow offline editing; otherwise, <c>false</c>.</value>
		protected abstract bool AllowOfflineEditing { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="MOB.UI.RichObject.Detail.RichedObjectDetailFragment"/> show is required indicator.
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
		/// Gets the row key info.
		/// </summary>
		/// <returns>The row key info.</returns>
		/// <param name="section">Section.</param>
		/// <param name="row">Row.</param>
		protected abstract IKeyInfo GetRowKeyInfo (int section, int row);

		/// <summary>
		/// Gets the row key value.
		/// </summary>
		/// <returns>The row key value.</returns>
		/// <param name="section">Section.</param>
		/// <param name="row">Row.</param>
		protected abstract IObjKeyValue GetRowKeyValue (int section, int row);

		/// <summary>
		/// Updates the key value.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected abstract void UpdateKeyValue (int sectionIndex, int rowIndex, string newValue, string newDisplayValue);

		/// <summary>
		/// Gets the simple object controller.
		/// </summary>
		/// <returns>The simple object controller.</returns>
		/// <param name="typeDescriptor">Type descriptor.</param>
		protected abstract ISimpleObjectController GetSimpleObjectController(string typeDescriptor);

		/// <summary>
		/// Gets or sets the request identifier.
		/// </summary>
		/// <value>The request identifier.</value>
		protected int RequestId { get; set; }

		/// <summary>
		/// Gets or sets the index of the section.
		/// </summary>
		/// <value>The index of the section.</value>
		protected int SectionIndex { get; set; }

		/// <summary>
		/// Gets or sets the index of the row.
		/// </summary>
		/// <value>The index of the row.</value>
		protected int RowIndex { get; set; }

		/// <summary>
		/// Gets or sets the mode of the tree screen.
		/// </summary>
		/// <value>The mode of the tree screen.</value>
		public KeyValueTreeScreenMode TreeScreenMode { get; set; }

		/// <summary>
		/// Gets or sets the parent identifier.
		/// </summary>
		/// <value>The parent identifier.</value>
		public string ParentId
		{
			get { return mParentId; }
			set {
				if (mParentId != value)
				{
					mParentId = value;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MOB.UI.RichObject.Detail.RichedObjectDetailFragment"/> class.
		/// </summary>
		public RichedObjectDetailFragment()
			: this (KeyValueTreeScreenMode.SingleEdit, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MOB.UI.RichObject.Detail.RichedObjectDetailFragment"/> class.
		/// </summary>
		/// <param name="mode">Mode.</param>
		/// <param name="parentId">Parent identifier.</param>
		public RichedObjectDetailFragment(KeyValueTreeScreenMode mode, string parentId)
		{
			// The parameterless constructor passes SingleEdit and an empty ParentId. On
			// recreation, OnCreate replaces these from the saved bundle or from Arguments.
			TreeScreenMode = mode;
			ParentId = parentId;
		}

		#region mehods
		/// <summary>
		/// Raises the save instance state event.
		/// </summary>
		/// <param name="outState">Out state.</param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			// Always call the superclass first
			base.OnSaveInstanceState(outState);

			// Section and row indices are saved so that, after recreation, a save coming back from
			// the input fragment updates the same row.
			outState.PutInt ("SectionIndex", this.SectionIndex);
			outState.PutInt ("RowIndex", this.RowIndex);
			outState.PutString ("ParentId", this.ParentId);
			outState.PutInt ("RequestId", this.RequestId);
			// The mode is stored as its int value and cast back in OnCreate, so reordering the
			// enum members changes what saved values mean.
			outState.PutInt ("TreeScreenMode", (int)this.TreeScreenMode);
		}


		/// <summary>
		/// Raises the create event.
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			// Always call the superclass first
			base.OnCreate(savedInstanceState);

			// Saved state takes precedence over Arguments. Arguments are only read on first
			// creation, so values changed during the fragment's lifetime are not replaced by the
			// initial arguments.
			if (savedInstanceState != null) {

				if (savedInstanceState.ContainsKey("RequestId")) {
					this.RequestId = savedInstanceState.GetInt ("RequestId");
				}
				if (savedInstanceState.ContainsKey("SectionIndex")) {
					SectionIndex = savedInstanceState.GetInt ("SectionIndex");
				}
				if (savedInstanceState.ContainsKey("RowIndex")) {
					RowIndex = savedInstanceState.GetInt ("RowIndex");
				}
				if (savedInstanceState.ContainsKey("ParentId")) {
					ParentId = savedInstanceState.GetString ("ParentId");
				}
				if (savedInstanceState.ContainsKey("TreeScreenMode")) {
					this.TreeScreenMode = (KeyValueTreeScreenMode)savedInstanceState.GetInt ("TreeScreenMode");
				}
			} else if (this.Arguments != null) {

				// An argument RequestId lets the fragment re-register under an id that was
				// assigned before it was created.
				if (this.Arguments.ContainsKey("RequestId")) {
					this.RequestId = this.Arguments.GetInt ("RequestId");
				}
				if (this.Arguments.ContainsKey("SectionIndex")) {
					SectionIndex = this.Arguments.GetInt ("SectionIndex");
				}
				if (this.Arguments.ContainsKey("RowIndex")) {
					RowIndex = this.Arguments.GetInt ("RowIndex");
				}
				if (this.Arguments.ContainsKey("ParentId")) {
					ParentId = this.Arguments.GetString ("ParentId");
				}
				if (this.Arguments.ContainsKey("TreeScreenMode")) {
					this.TreeScreenMode = (KeyValueTreeScreenMode)this.Arguments.GetInt ("TreeScreenMode");
				}
			}

			// register event bus target
			if (this.RequestId > 0)
				FragmentsEventManager.Instance.RegisterTargetListener(this.RequestId, this);
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy()
		{
			// Always call the superclass so it can save the view hierarchy state
			base.OnDestroy();

			// This runs even when no target was registered; RequestId is then 0.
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

			// This pairs with the subscription in OnResume, so the handler is attached only while
			// the fragment is resumed.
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

			// Subscribing here lets UpdateConnectionState follow connection changes that happen
			// while the fragment is visible.
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
		}

		/// <summary>
		/// Defines the possible modes of groupedkeyvalue screen
		/// </summary>
		public enum KeyValueTreeScreenMode
		{
			/// <summary>
			/// In case of editing a form with table edit
			/// </summary>
			SingleEdit,
			/// <summary>
			/// In case of table group.
			/// </summary>
			GroupEdit
		}
		#endregion

		#region child actions
		/// <summary>
		/// Edits the key value of the given row.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		protected virtual void EditKeyValueRow(int sectionIndex, int rowIndex)
		{
			// obtain key info
			var keyInfo = GetRowKeyInfo (sectionIndex, rowIndex);
			// obtain key value
			IObjKeyValue keyValue = GetRowKeyValue (sectionIndex, rowIndex);

			// create request id
			RequestId = FragmentsEventManager.Instance.RegisterTargetListener(this);

			// A new RequestId is registered on every edit, and the input fragment gets that id.
			// The controller is chosen by the key value's TypeDescriptor, so GetRowKeyValue must
			// return a non-null value.
			var helper = new KeyValueSetPointHelper (this.AllowOfflineEditing);
			var fieldFragment = helper.GetSetPointFragment (OriginId, LocationId, ObjectId, keyInfo, keyValue, RequestId, GetSimpleObjectController(keyValue.TypeDescriptor));

			// call the show input fragment method
			ShowSetpoint(sectionIndex, rowIndex, fieldFragment, helper.ErrData);
		}

		/// <summary>
		/// Shows the setpoint.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="fragment">Fragment.</param>
		/// <param name="errData">Error data.</param>
		void ShowSetpoint(int sectionIndex, int rowIndex, BaseInputFragment fragment, VELSANIA.Core.Error.ErrorData errData)
		{
			// in case the fragment has been created on the helper obj
			if (fragment != null) {
				// The indices are stored only when navigation happens, so OnSaveClicked updates
				// the row that opened the input fragment. On the error path the previous indices
				// are kept.
				this.SectionIndex = sectionIndex;
				this.RowIndex = rowIndex;
				ParentActivity.SwitchContent (fragment, android.slidingmenu.lib.BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
			} else {
				// otherwise show the error from the helper
				// first create ErrorHelper object
				var helper = new CommonErrorHelper ();
				// When the helper could not build a fragment, a short toast is shown and the user
				// stays on the current page.
				var message = helper.GetErrorMessage (errData, VELSANIA.Core.Resources.Strings.Strings.RichedObjectDetail_ParsingError);
				Toast.MakeText (this.Context, message, ToastLength.Short).Show ();
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles the update key value.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected void HandleUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
		{
			// hook the before update property operation
			BeforeUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);

			// call the operation
			UpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);

			// hook the after update property operation
			AfterUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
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
				// The callback is posted to the UI thread because overrides update views. Only the
				// Connected state counts as online.
				UpdateConnectionState(e.CurrentState.Name == SystemCoreState.Connected);
			}, "");
		}

		#endregion

		#region Virtual Methods
		/// <summary>
		/// Updates the state of the connection.
		/// </summary>
		/// <param name="isOnline">If set to <c>true</c> is online.</param>
		protected virtual void UpdateConnectionState(bool isOnline)
		{
		}

		/// <summary>
		/// Befores the update key value.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected virtual void BeforeUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
		{
			// The input fragment is marked busy before UpdateKeyValue runs; this is skipped when
			// no save click recorded a fragment.
			if (mLastInputFragment != null)
				mLastInputFragment.IsLoading = true;
		}

		/// <summary>
		/// Afters the updated key value.
		/// </summary>
		/// <param name="sectionIndex">Section index.</param>
		/// <param name="rowIndex">Row index.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="newDisplayValue">New display value.</param>
		protected virtual void AfterUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
		{
			// when the update is sync. cannot go back to the detail property page until is saved
			if (IsSyncUpdateKeyValue)
			{
				// Notify the user input fragment that the process has ended
				if (mLastInputFragment != null)
				{
					// In sync mode the reference is cleared before PopBackStack, so a later update
					// without a save click cannot pop the back stack again.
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
					// In async mode the input fragment stays open and the reference is kept.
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
			// The sender must be a BaseInputFragment. The stored SectionIndex and RowIndex
			// identify the row being saved.
			var fragment = sender as BaseInputFragment;
			mLastInputFragment = fragment;
			HandleUpdateKeyValue (this.SectionIndex, this.RowIndex, fragment.GetNewValue(), fragment.GetNewDisplayValue());
		}
		#endregion
	}
}
