using System;
using Android.OS;
using Android.Views;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// A full-screen input of one value: a title bar with a Save item (enabled while the value is valid, and offline
	/// only when offline editing is allowed), a description, an offline note and a progress while the value is saved.
	/// Save hands the fragment to the listener registered under SavedEventListenerId.
	/// </summary>
	public abstract class BaseInputFragment : BaseFragment
	{
		public interface IBaseInputListener
		{
			void OnSaveClicked(object sender, SetpointEventArgs e);
		}

		public class SetpointEventArgs : EventArgs
		{
			public SetpointEventArgs(string newValue, string newDisplayValue)
			{
				NewValue = newValue;
				NewDisplayValue = newDisplayValue;
			}

			public string NewValue { get; private set; }
			public string NewDisplayValue { get; private set; }
		}

		private string mDescription = string.Empty;
		private bool mIsLoading;
		private bool mIsValid = true;

		protected BaseInputFragment()
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		public virtual int DescriptionResId
		{
			get { return Resource.Id.txtDescription; }
		}

		public virtual int OfflineResId
		{
			get { return Resource.Id.offlineContainer; }
		}

		public virtual int ProgressResId
		{
			get { return Resource.Id.ProgressBar; }
		}

		public string Description
		{
			get { return mDescription; }
			set
			{
				mDescription = value ?? string.Empty;
				UpdateUiDescription();
			}
		}

		public bool AllowOfflineEditing { get; set; }

		public event EventHandler<SetpointEventArgs> SaveClicked;

		public int SavedEventListenerId { get; set; }

		public bool IsLoading
		{
			get { return mIsLoading; }
			set
			{
				mIsLoading = value;
				UpdateUiIsLoading();
			}
		}

		public bool IsValid
		{
			get { return mIsValid; }
			protected set
			{
				mIsValid = value;
				UpdateUiIsValid();
			}
		}

		public abstract string GetNewValue();

		public abstract string GetNewDisplayValue();

		private bool IsOffline
		{
			get { return CoreManager.Instance.Machine.State.Name == SystemCoreState.Offline; }
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutString("Description", Description);
			outState.PutBoolean("AllowOfflineEditing", AllowOfflineEditing);
			outState.PutInt("SavedEventListenerId", SavedEventListenerId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null)
			{
				Description = savedInstanceState.GetString("Description");
				AllowOfflineEditing = savedInstanceState.GetBoolean("AllowOfflineEditing");
				SavedEventListenerId = savedInstanceState.GetInt("SavedEventListenerId");
			}
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			TitleBarView.AddActionItem(Resource.Id.Save_Input, Resource.Drawable.ic_menu_save, Strings.SetInput_SaveInput, HandleSaveButtonClicked);
		}

		public override void OnResume()
		{
			base.OnResume();
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
			UpdateUiDescription();
			UpdateUiIsLoading();
			UpdateUiIsValid();
		}

		public override void OnPause()
		{
			base.OnPause();
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
		}

		public virtual void HandleSaveButtonClicked(object sender, EventArgs e)
		{
			if (!IsValid || IsLoading || (IsOffline && !AllowOfflineEditing))
			{
				return;
			}
			var args = new SetpointEventArgs(GetNewValue(), GetNewDisplayValue());
			SaveClicked?.Invoke(this, args);
			var listener = FragmentsEventManager.Instance.GetListenerFragment(SavedEventListenerId) as IBaseInputListener;
			listener?.OnSaveClicked(this, args);
		}

		protected virtual void UpdateUiIsValid()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					TitleBarView.SetActionItemState(Resource.Id.Save_Input, IsValid && !IsLoading && (!IsOffline || AllowOfflineEditing));
					var offline = View.FindViewById(OfflineResId);
					if (offline != null)
					{
						offline.Visibility = IsOffline ? ViewStates.Visible : ViewStates.Gone;
					}
				}
			});
		}

		private void UpdateUiDescription()
		{
			RunOnUiThread(() =>
			{
				var description = View?.FindViewById<Android.Widget.TextView>(DescriptionResId);
				if (description != null)
				{
					description.Text = Description;
					description.Visibility = string.IsNullOrEmpty(Description) ? ViewStates.Gone : ViewStates.Visible;
				}
			});
		}

		private void UpdateUiIsLoading()
		{
			RunOnUiThread(() =>
			{
				var progress = View?.FindViewById(ProgressResId);
				if (progress != null)
				{
					progress.Visibility = IsLoading ? ViewStates.Visible : ViewStates.Gone;
				}
			});
			UpdateUiIsValid();
		}

		private void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			UpdateUiIsValid();
		}
	}
}
