/*
 * Base class for the app's support-library fragments. It keeps wizard flags, menu flags and
 * title-bar settings as properties, writes them to the instance-state bundle, and reads them back
 * in OnCreate. Larger objects are stored in one static FragmentsManagedDataManager, and the bundle
 * holds only their integer ids; usage of each id is registered on save or restore and released in
 * OnDestroy. OnResume makes the fragment the activity's content, hooks the title bar's events and
 * pushes the cached title state to it, and OnPause unhooks most of those events. Back and home
 * presses, toasts and runtime-permission requests share the helpers below, with permission
 * callbacks held until the OS result arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Common.Controls.Toasts;
using VELSANIA.UI.Main;
using VELSANIA.UI.Permissions;
using VELSANIA.UI.Permissions.Util;
using Android.Support.V4.App;
using VELSANIA.Core.Resources.Strings;
using Android.Support.V4.Widget;
using Android.Support.V4.View;

namespace VELSANIA.UI.Main
{
	public abstract class BaseFragment : Android.Support.V4.App.Fragment, ISlidingFragment, IUIWizard, PermissionDialogFragment.IPermissionDialogListener
	{
		/// <summary>
		/// Request codes. The pre-OS code is the target code given to the rationale dialog. The OS
		/// code is passed to RequestPermissions and matched in OnRequestPermissionsResult; any
		/// other code is forwarded to the base class.
		/// </summary>
		private static readonly int PRE_OS_PERMISSION_REQUEST_CODE = 10001;
		private static readonly int OS_PERMISSION_REQUEST_CODE = 10002;


		/// <summary>
		/// It is used to mark if a Fragment is the content fragment.
		/// When a fragment is the distributed via the slide menu, it is the content fragment.
		/// A dialog fragment is not content fragment.
		/// </summary>
		public static readonly string BUNDLE_IS_CONTENT_FRAGMENT = "IsContentFragment";

		/// <summary>
		/// Shared by every instance, so a fragment's managers outlive the fragment object within
		/// the process; only the integer ids are written to the bundle.
		/// </summary>
		private static FragmentsManagedDataManager sFragmentsManagedDataManager = new FragmentsManagedDataManager("SFMD");

		/// <summary>
		/// Set to the thread that runs OnCreate.
		/// </summary>
		private Thread mUiThread = null;
		/// <summary>
		/// The orientation that was in force before SetOrientation last ran; RestoreOrientation
		/// reapplies it.
		/// </summary>
		private ScreenOrientation mDefaultScreenOrientation;
		private AppTitleBar.TitleBarMode mTitleBarMode;
		private InputTypes mTitleBarSearchInputTypeFlag;

		/// <summary>
		/// Created on first read of ViewWrapper when nothing else was assigned.
		/// </summary>
		private IFragmentViewWrapper mViewWrapper;

		/// <summary>
		/// This fragment's own manager and its child manager, both created on first read. They are
		/// saved into the static manager and replaced from it on restore.
		/// </summary>
		private FragmentsManagedDataManager mFragmentsManagedDataManager;
		private FragmentsManagedDataManager mChildFragmentsManagedDataManager;

		public event EventHandler<EventArgs> Closed;

		private bool mCanPrevious = true;
		/// <summary>
		/// The event fires only on a real change. Setting true in the constructor matches the field
		/// initializer, so it raises nothing.
		/// </summary>
		public bool CanPrevious
		{
			get { return mCanPrevious; }
			set
			{
				if (mCanPrevious != value)
				{
					mCanPrevious = value;
					OnCanPreviousChanged();
				}
			}
		}

		public event Action CanNextChanged;

		public event Action CanPreviousChanged;

		private bool mCanNext = true;
		public bool CanNext
		{
			get { return mCanNext; }
			set
			{
				if (mCanNext != value)
				{
					mCanNext = value;
					OnCanNextChanged();
				}
			}
		}

		private int mCurrentWizardIndex = 0;
		/// <summary>
		/// When the index changes to 1, Previous is switched off. For example, 0→1 sets CanPrevious
		/// false, while 1→2 leaves CanPrevious as it was. OnCreate restores CanPrevious before this
		/// index, so a restored index of 1 forces CanPrevious back to false.
		/// </summary>
		public int CurrentWizardIndex
		{
			get { return mCurrentWizardIndex; }
			set
			{
				if (mCurrentWizardIndex != value)
				{
					// Update value.
					mCurrentWizardIndex = value;

					if (mCurrentWizardIndex == 1)
					{
						// Disable previous button
						CanPrevious = false;
					}
				}
			}
		}

		/// <summary>
		/// Assigned from outside. OnResume marks this fragment as the host's current wizard, and
		/// PreviousClicked and NextClicked call into it without a null check.
		/// </summary>
		public UIWizardHost WizardHost { get; set; }

		/// <summary>
		/// Controls whether OnResume installs this fragment as the activity's content, refreshes
		/// the side menus and prunes the shared data manager.
		/// </summary>
		public bool IsContentFragment { get; set; }

		public virtual bool HasLeftMenu { get; set; }
		public virtual bool HasRightMenu { get; set; }
		public virtual bool HasOverflowMenu { get; set; }

		public string FragmentManagerTag { get; set; }

		public virtual bool HasTitle { get; set; }

		private string mTitleBarTitle = string.Empty;
		/// <summary>
		/// Like the other title setters, this stores the value and calls its UI update only on
		/// change. The update is posted to the UI thread and does nothing unless the fragment is
		/// resumed with a title bar, and OnResume pushes all cached values again.
		/// </summary>
		public string TitleBarTitle
		{
			get { return mTitleBarTitle; }
			set
			{
				if (mTitleBarTitle != value)
				{
					mTitleBarTitle = value;
					UpdateUiTitleText();
				}
			}
		}

		/// <summary>
		/// -1 means "no resource". UpdateUiTitle then shows TitleBarTitle; any other value is shown
		/// as a string resource instead.
		/// </summary>
		private int mTitleBarTitleResId = -1;
		public int TitleBarTitleResId
		{
			get { return mTitleBarTitleResId; }
			set
			{
				if (mTitleBarTitleResId != value)
				{
					mTitleBarTitleResId = value;
					UpdateUiTitleResId();
				}
			}
		}

		private Color mTitleBarTitleColor = Color.White;
		/// <summary>
		/// Unlike the other title setters, this one pushes the color to the bar even when the value
		/// is unchanged.
		/// </summary>
		public Color TitleBarTitleColor
		{
			get { return mTitleBarTitleColor; }
			set
			{
				if (mTitleBarTitleColor != value)
				{
					mTitleBarTitleColor = value;
				}
				UpdateUiTitleColor(value);
			}
		}

		private int mTitleBarIcon = Resource.Mipmap.ic_launcher;
		public int TitleBarIcon
		{
			get { return mTitleBarIcon; }
			set
			{
				if (mTitleBarIcon != value)
				{
					mTitleBarIcon = value;
					UpdateUiTitleBarIcon();
				}
			}
		}

		/// <summary>
		/// HandleTitlebarModechanged copies the bar's mode back into this property. The equality
		/// check stops the write-back from triggering another identical update.
		/// </summary>
		public AppTitleBar.TitleBarMode TitleBarMode
		{
			get { return mTitleBarMode; }
			set
			{
				if (mTitleBarMode != value)
				{
					mTitleBarMode = value;
					UpdateUiTitleBarMode();
				}
			}
		}

		public InputTypes TitleBarSearchInputTypeFlag
		{
			get { return mTitleBarSearchInputTypeFlag; }
			set
			{
				if (mTitleBarSearchInputTypeFlag != value)
				{
					mTitleBarSearchInputTypeFlag = value;
					UpdateUiTitleBarSearchInputTypeFlag();
				}
			}
		}

		private string mTitlebarEditText = string.Empty;
		/// <summary>
		/// Typing in the bar updates the backing field directly in HandleActionbarEditTextChanged,
		/// so typed text is not pushed back to the bar.
		/// </summary>
		public string TitlebarEditText
		{
			get { return mTitlebarEditText; }
			set
			{
				if (mTitlebarEditText != value)
				{
					mTitlebarEditText = value;
					UpdateUiTitlebarEditText();
				}
			}
		}

		/// <summary>
		/// Defaults to a DefaultFragmentViewWrapper around this fragment. CreateView delegates view
		/// inflation to it.
		/// </summary>
		public IFragmentViewWrapper ViewWrapper
		{
			get
			{
				if (mViewWrapper == null)
				{
					mViewWrapper = new DefaultFragmentViewWrapper(this);
				}
				return mViewWrapper;
			}
			set
			{
				if (mViewWrapper != value)
				{
					mViewWrapper = value;
				}
			}
		}

		/// <summary>
		/// Read from the CoreManager singleton on every access; nothing is cached here.
		/// </summary>
		public global::Common.Plugins.PluginsHost PluginsHost
		{
			get
			{
				return CoreManager.Instance.PluginHost;
			}
		}

		/// <summary>
		/// Assigned from outside. OnResume and OnPause dereference it whenever HasTitle is true, so
		/// it must be set before the fragment resumes with a title.
		/// </summary>
		public AppTitleBar TitleBarView
		{
			get;
			set;
		}

		public FragmentsManagedDataManager FragmentsManagedDataManager
		{
			get
			{
				if (mFragmentsManagedDataManager == null)
				{
					// Named after the Java class's simple name. The child manager below uses the
					// same name with ".Child" appended.
					mFragmentsManagedDataManager = new FragmentsManagedDataManager(this.Class.SimpleName);
				}
				return mFragmentsManagedDataManager;
			}
			set
			{
				if (mFragmentsManagedDataManager != value)
				{
					mFragmentsManagedDataManager = value;
				}
			}
		}

		public FragmentsManagedDataManager ChildFragmentsManagedDataManager
		{
			get
			{
				if (mChildFragmentsManagedDataManager == null)
				{
					mChildFragmentsManagedDataManager = new FragmentsManagedDataManager(this.Class.SimpleName + ".Child");
				}
				return mChildFragmentsManagedDataManager;
			}
			set
			{
				if (mChildFragmentsManagedDataManager != value)
				{
					mChildFragmentsManagedDataManager = value;
				}
			}
		}

		/// <summary>
		/// Ids in the static manager. A value of 0 or less means nothing is registered yet, and
		/// SaveManagedObject registers a new entry in that case.
		/// </summary>
		private int FragmentsManagedDataManagerSavedId { get; set; }
		private int ChildFragmentsManagedDataManagerSavedId { get; set; }

		/// <summary>
		/// Stored as an id instead of a listener reference so that it survives the bundle. OnClosed
		/// resolves it through FragmentsEventManager.
		/// </summary>
		public int CloseEventListenerId { get; set; }

		/// <summary>
		/// Defaults are assigned through the setters. HasOverflowMenu is not set here and stays
		/// false.
		/// </summary>
		public BaseFragment()
			: base()
		{
			// Default values
			this.HasLeftMenu = true;
			this.HasRightMenu = false;
			this.HasTitle = false;
			this.CanPrevious = true;
			this.CanNext = true;
			this.FragmentManagerTag = string.Empty;
			this.IsContentFragment = false;

			// Keeps this fragment, pass through the life cycle if got into BackStack
			this.RetainInstance = true;
		}

		#region Lifecycles

		public override void OnAttach(Context context)
		{
			D.LogD("*************** OnAttach : {0}", this.Class.Name);
			base.OnAttach(context);
		}

		public override void OnDetach()
		{
			D.LogD("*************** OnDetach : {0}", this.Class.Name);
			base.OnDetach();
		}

		/// <summary>
		/// Each scalar property is written under a key equal to its name. The returned manager ids
		/// are kept in fields, so later saves update the same entry instead of registering a new
		/// one.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			D.LogD("*************** OnSaveInstanceState : {0}", this.Class.Name);
			base.OnSaveInstanceState(outState);

			outState.PutBoolean("CanPrevious", this.CanPrevious);
			outState.PutBoolean("CanNext", this.CanNext);
			outState.PutInt("CurrentWizardIndex", this.CurrentWizardIndex);
			outState.PutBoolean("IsContentFragment", this.IsContentFragment);
			outState.PutBoolean("HasLeftMenu", this.HasLeftMenu);
			outState.PutBoolean("HasRightMenu", this.HasRightMenu);
			outState.PutBoolean("HasOverflowMenu", this.HasOverflowMenu);
			outState.PutString("FragmentManagerTag", this.FragmentManagerTag);
			outState.PutBoolean("HasTitle", this.HasTitle);
			outState.PutString("TitleBarTitle", this.TitleBarTitle);
			outState.PutInt("TitleBarTitleResId", this.TitleBarTitleResId);
			outState.PutInt("TitleBarIcon", this.TitleBarIcon);
			outState.PutInt("TitleBarMode", (int)this.TitleBarMode);
			outState.PutInt("TitleBarSearchInputTypeFlag", (int)this.TitleBarSearchInputTypeFlag);
			outState.PutString("TitlebarEditText", this.TitlebarEditText);
			outState.PutInt("CloseEventListenerId", this.CloseEventListenerId);
			// The field is checked instead of the property so that saving does not create a child
			// manager that was never used. The own manager below is always created and saved, so
			// it always gets an id.
			if (mChildFragmentsManagedDataManager != null)
			{
				this.ChildFragmentsManagedDataManagerSavedId =
					SaveManagedObject(
						sFragmentsManagedDataManager,
						this.ChildFragmentsManagedDataManager, this.ChildFragmentsManagedDataManagerSavedId);
				outState.PutInt("ChildFragmentsManagedDataManagerSavedId", this.ChildFragmentsManagedDataManagerSavedId);
			}

			this.FragmentsManagedDataManagerSavedId =
				SaveManagedObject(sFragmentsManagedDataManager, this.FragmentsManagedDataManager, this.FragmentsManagedDataManagerSavedId);
			outState.PutInt("FragmentsManagedDataManagerSavedId", this.FragmentsManagedDataManagerSavedId);
		}

		/// <summary>
		/// Restored values pass through the property setters, so change events can fire here. The
		/// title updates they queue do nothing, because the fragment is not resumed yet.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			D.LogD("*************** OnCreate : {0} - {1}", this.Class.Name, this.Context);
			base.OnCreate(savedInstanceState);

			this.mUiThread = Thread.CurrentThread;

			// On API level 10 or lower, the app's selected locale is applied again when the
			// fragment is created.
			if (((int)Build.VERSION.SdkInt) <= 10)
			{
				this.UpdateLocale(CoreManager.Instance.AppSettings.SelectedLocale);
			}

			if (savedInstanceState != null)
			{
				// A missing key reads as 0, RestoreManagedData then returns null, and the property
				// getter later creates a fresh manager. The child id is absent whenever the child
				// manager was never created.
				this.FragmentsManagedDataManagerSavedId = savedInstanceState.GetInt("FragmentsManagedDataManagerSavedId");
				this.FragmentsManagedDataManager =
					(FragmentsManagedDataManager)RestoreManagedData(sFragmentsManagedDataManager,
					                                                savedInstanceState, this.FragmentsManagedDataManagerSavedId);

				this.ChildFragmentsManagedDataManagerSavedId =
					savedInstanceState.GetInt("ChildFragmentsManagedDataManagerSavedId");
				this.ChildFragmentsManagedDataManager =
					(FragmentsManagedDataManager)RestoreManagedData(sFragmentsManagedDataManager,
					                                                savedInstanceState,
					                                                this.ChildFragmentsManagedDataManagerSavedId);

				this.CanPrevious = savedInstanceState.GetBoolean("CanPrevious");
				this.CanNext = savedInstanceState.GetBoolean("CanNext");
				this.CurrentWizardIndex = savedInstanceState.GetInt("CurrentWizardIndex");
				this.IsContentFragment = savedInstanceState.GetBoolean("IsContentFragment");
				this.HasLeftMenu = savedInstanceState.GetBoolean("HasLeftMenu");
				this.HasRightMenu = savedInstanceState.GetBoolean("HasRightMenu");
				this.HasOverflowMenu = savedInstanceState.GetBoolean("HasOverflowMenu");
				this.FragmentManagerTag = savedInstanceState.GetString("FragmentManagerTag");
				this.HasTitle = savedInstanceState.GetBoolean("HasTitle");
				this.TitleBarTitle = savedInstanceState.GetString("TitleBarTitle");
				this.TitleBarTitleResId = savedInstanceState.GetInt("TitleBarTitleResId");
				this.TitleBarIcon = savedInstanceState.GetInt("TitleBarIcon");
				this.TitleBarMode = (AppTitleBar.TitleBarMode)savedInstanceState.GetInt("TitleBarMode");
				this.TitleBarSearchInputTypeFlag = (InputTypes)savedInstanceState.GetInt("TitleBarSearchInputTypeFlag");
				this.TitlebarEditText = savedInstanceState.GetString("TitlebarEditText");
				this.CloseEventListenerId = savedInstanceState.GetInt("CloseEventListenerId");
			}
		}

		/// <summary>
		/// Releases the usages registered by SaveManagedObject or RestoreManagedData for both ids.
		/// </summary>
		public override void OnDestroy()
		{
			D.LogD("*************** OnDestroy : {0}", this.Class.Name);
			base.OnDestroy();

			sFragmentsManagedDataManager.UnregisterUsage(this.ChildFragmentsManagedDataManagerSavedId);
			sFragmentsManagedDataManager.UnregisterUsage(this.FragmentsManagedDataManagerSavedId);
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			D.LogD("*************** OnCreateView : {0}", this.Class.Name);
			View view = base.OnCreateView(inflater, container, savedInstanceState);

			return view;
		}

		public override void OnDestroyView()
		{
			D.LogD("*************** OnDestroyView : {0}", this.Class.Name);

			base.OnDestroyView();
		}

		/// <summary>
		/// Order matters: content registration and wizard registration come first, then the menus
		/// and title bar are configured, then the cached title state is pushed.
		/// </summary>
		public override void OnResume()
		{
			D.LogD("*************** OnResume : {0}", this.Class.Name);
			base.OnResume();

			if (this.IsContentFragment)
			{
				this.ParentActivity.Content = this;
			}

			if (this.WizardHost != null)
			{
				// Adjust wizard information
				WizardHost.CurrentWizard = this;
			}

			if (this.IsContentFragment)
			{
				ParentActivity.ShowHideLeftMenu(this);
				ParentActivity.ShowHideRightMenu(this);
				sFragmentsManagedDataManager.RemoveUnusedReferences();
			}

			// HasLeftMenu shows the menu indicator. Otherwise the back indicator is visible when
			// CanPrevious is true, or Invisible (keeping its layout space) when it is false.
			if (this.HasTitle)
			{
				// Update the Left Indicator state.
				if (this.HasLeftMenu)
				{
					this.TitleBarView.SetLeftIndicatorState(ViewStates.Visible);
					this.TitleBarView.SetBackIndicatorState(ViewStates.Gone);
				}
				else
				{
					if (this.CanPrevious)
					{
						this.TitleBarView.SetLeftIndicatorState(ViewStates.Gone);
						this.TitleBarView.SetBackIndicatorState(ViewStates.Visible);
					}
					else
					{
						this.TitleBarView.SetLeftIndicatorState(ViewStates.Gone);
						this.TitleBarView.SetBackIndicatorState(ViewStates.Invisible);
					}
				}
				// These handlers are added on every resume and removed in OnPause. Removing the
				// right-button handler there is harmless when it was never added.
				this.TitleBarView.OnHomeButtonClicked += this.HandleHomeButtonClicked;

				// Update the Right Indicator state.
				if (this.HasRightMenu || this.HasOverflowMenu)
				{
					this.TitleBarView.SetRightIndicatorState(ViewStates.Visible);
					this.TitleBarView.OnRightButtonClicked += this.HandleRightButtonClicked;
				}
				else
				{
					this.TitleBarView.SetRightIndicatorState(ViewStates.Gone);
				}

				// AppTitleBar events.
				this.TitleBarView.EditTextCancelClick += HandleActionbarEditTextCancelClick;
				this.TitleBarView.EditTextChanged += HandleActionbarEditTextChanged;
				this.TitleBarView.TitlebarModechanged += HandleTitlebarModechanged;
				this.TitleBarView.EditTextKeyPreIme += this.HandleActionbarEditTextKeyPreIme;

				// UpdateUiTitle picks the resource id or the text depending on whether
				// TitleBarTitleResId is -1.
				this.UpdateUiTitle();
				this.UpdateUiTitleBarIcon();
				this.UpdateUiTitleBarMode();
				this.UpdateUiTitleBarSearchInputTypeFlag();
				this.UpdateUiTitlebarEditText();
			}

			// The Wizard_Progress format receives the index and the total. For example, index 2
			// with TotalWizardCount 5 passes (2, 5). The view is found through FindViewById, which
			// searches the activity first.
			TextView wizardProgress = (TextView)this.FindViewById(VELSANIA.UI.Resource.Id.wizard_progress);
			if (wizardProgress != null)
			{
				string fmt = Strings.Wizard_Progress;
				wizardProgress.Text = string.Format(fmt, this.CurrentWizardIndex, this.WizardHost.TotalWizardCount);
			}
		}

		/// <summary>
		/// OnPause saves only the child manager. The fragment's own manager is saved in
		/// OnSaveInstanceState.
		/// </summary>
		public override void OnPause()
		{
			D.LogD("*************** OnPause : {0}", this.Class.Name);
			base.OnPause();

			if (this.HasTitle)
			{
				this.TitleBarView.OnHomeButtonClicked -= this.HandleHomeButtonClicked;
				this.TitleBarView.OnRightButtonClicked -= this.HandleRightButtonClicked;
				this.TitleBarView.EditTextCancelClick -= HandleActionbarEditTextCancelClick;
				this.TitleBarView.EditTextChanged -= HandleActionbarEditTextChanged;
				this.TitleBarView.EditTextKeyPreIme -= this.HandleActionbarEditTextKeyPreIme;
			}

			if (mChildFragmentsManagedDataManager != null)
			{
				this.ChildFragmentsManagedDataManagerSavedId =
					SaveManagedObject(sFragmentsManagedDataManager,
									  this.ChildFragmentsManagedDataManager, this.ChildFragmentsManagedDataManagerSavedId);
			}
		}

		public override void OnStart()
		{
			D.LogD("*************** OnStart : {0}", this.Class.Name);
			base.OnStart();
		}

		public override void OnStop()
		{
			D.LogD("*************** OnStop : {0}", this.Class.Name);
			base.OnStop();
		}

		public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
		{
			return ViewWrapper.CreateView(inflater, viewGroup, bundle, resId);
		}

		#endregion Lifecycles

		/// <summary>
		/// Returns the first visible adapter position and sets topOffset to the first child's pixel
		/// Top. Example: row 12 scrolled 30px above the top returns 12 with offset -30, and
		/// SetListViewScrollPosition(list, 12, -30) puts it back. A null list gives -1/-1, and a
		/// list with no child views gives offset 0.
		/// </summary>
		protected static int GetListViewScrollPosition(ListView listview, out int topOffset)
		{
			int index = -1;
			topOffset = -1;

			if (listview == null) return index;

			index = listview.FirstVisiblePosition;
			View v = listview.GetChildAt(0);
			topOffset = (v == null) ? 0 : v.Top;

			return index;
		}

		protected static void SetListViewScrollPosition(ListView listview, int index, int topOffset)
		{
			if (listview != null)
			{
				listview.SetSelectionFromTop(index, topOffset);
			}
		}

		/// <summary>
		/// These protected overloads store data in this fragment's own manager, not the shared
		/// static one. The caller must keep the returned id and pass it back on the next save.
		/// </summary>
		protected int SaveManagedObject(Bundle outState, object data, int dataSavedId)
		{
			return SaveManagedObject(this.FragmentsManagedDataManager, data, dataSavedId);
		}

		protected object RestoreManagedData(Bundle savedInstanceState, int dataSavedId)
		{
			return RestoreManagedData(this.FragmentsManagedDataManager, savedInstanceState, dataSavedId);
		}

		/// <summary>
		/// Non-null data with an id of 0 or less is registered and gets a new id. With a positive
		/// id, the entry is updated in place. Null data releases a positive id and returns
		/// EMPTY_DATA_ID. Example: the first save passes 0 and gets id n, and the next save passes
		/// n, which updates the same entry.
		/// </summary>
		private static int SaveManagedObject(FragmentsManagedDataManager dataManager, object data, int dataSavedId)
		{
			if (data != null)
			{
				if (dataSavedId <= 0)
				{
					dataSavedId = dataManager.RegisterUsage(data);
				}
				else
				{
					dataManager.UpdateData(dataSavedId, data);
				}
			}
			else
			{
				if (dataSavedId > 0)
				{
					dataManager.UnregisterUsage(dataSavedId);
				}
				dataSavedId = FragmentsManagedDataManager.EMPTY_DATA_ID;
			}
			return dataSavedId;
		}

		/// <summary>
		/// A positive id adds one usage before returning the data, which is balanced by the
		/// UnregisterUsage calls in OnDestroy. Any other id yields null.
		/// </summary>
		private static object RestoreManagedData(FragmentsManagedDataManager dataManager, Bundle savedInstanceState, int dataSavedId)
		{
			if (dataSavedId > 0)
			{
				dataManager.RegisterUsage(dataSavedId);
				return dataManager.GetData(dataSavedId);
			}

			return null;
		}

		/// <summary>
		/// Stored as two longs: the clock ticks under name and the offset ticks under name +
		/// ".Offset". The DateTimeOffset constructor rebuilds the same value from them.
		/// </summary>
		protected static void SaveDateTimeOffset(Bundle outState, string name, DateTimeOffset datetimeOffset)
		{
			outState.PutLong(name, datetimeOffset.Ticks);
			outState.PutLong(name + ".Offset", datetimeOffset.Offset.Ticks);
		}

		/// <summary>
		/// Missing keys read as 0, which yields ticks 0 with a zero offset.
		/// </summary>
		protected static DateTimeOffset RestoreDateTimeOffset(Bundle savedInstanceState, string name)
		{
			long ticks = savedInstanceState.GetLong(name);
			long ticksOffset = savedInstanceState.GetLong(name + ".Offset");
			return new DateTimeOffset(ticks, new TimeSpan(ticksOffset));
		}

		protected void UpdateLocale(string localeString)
		{
			ResourceHelper.UpdateLocale(AppState.Instance.Application, localeString);
		}


		#region NOT IN USE

		public virtual Android.Support.V4.App.Fragment GetLeftMenuFragment()
		{
			return null;
		}

		public virtual Android.Support.V4.App.Fragment GetRightMenuFragment()
		{
			return null;
		}

		#endregion NOT IN USE

		#region Events

		/// <summary>
		/// Returns true when the press was consumed. The first branch also covers a null
		/// TitleBarView, so the Search branch only runs with a bar present. Example: no left menu
		/// and an empty back stack falls through, raises Closed and returns false so the caller can
		/// handle the press.
		/// </summary>
		public virtual bool OnBackPressed()
		{
			if (TitleBarView == null || TitleBarView.Mode == AppTitleBar.TitleBarMode.Normal)
			{
				if (this.HasLeftMenu)
				{
					if (ParentActivity != null)
					{
						// Subclasses are notified before the menu toggles.
						this.OnLeftMenuShowing(ParentActivity.LeftMenuFragment);
						ParentActivity.LeftMenu.Toggle();
						return true;
					}
				}
				else
				{
					if (FragmentManager != null)
					{
						if (FragmentManager.BackStackEntryCount > 0)
						{
							this.PopBackStack();
							return true;
						}
					}
				}
			}
			else if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Search)
			{
				this.TitleBarMode = AppTitleBar.TitleBarMode.Normal;
				return true;
			}

			this.NotifyClosed();
			return false;
		}

		public void NotifyClosed()
		{
			this.OnClosed(EventArgs.Empty);
		}

		/// <summary>
		/// The listener resolved from CloseEventListenerId is notified before subscribers of the
		/// Closed event.
		/// </summary>
		protected virtual void OnClosed(EventArgs e)
		{
			var listener = FragmentsEventManager.Instance.GetListenerFragment(this.CloseEventListenerId) as IBaseFragmentListener;
			if (listener != null)
			{
				listener.OnClosed(this, e);
			}

			if (this.Closed != null)
			{
				this.Closed(this, e);
			}
		}

		/// <summary>
		/// HandleRightButtonClicked calls this when HasOverflowMenu is set without HasRightMenu, so
		/// such subclasses must override it.
		/// </summary>
		public virtual void ShowOverflowMenu()
		{
			throw new NotImplementedException("The fragment did not override the ShowOverflowMenu method");
		}

		public interface IBaseFragmentListener
		{
			void OnClosed(object sender, EventArgs e);
		}

		#endregion Events

		#region Source move From Fragment had implentment ActionBarEvents

		/// <summary>
		/// Starts with Handled false. An override of OnHomeButtonClicked can set Handled and then
		/// call base to skip the default behavior.
		/// </summary>
		public void HandleHomeButtonClicked(object sender, EventArgs e)
		{
			HandledEventArgs args = new HandledEventArgs(false);
			this.OnHomeButtonClicked(sender, args);
		}

		public void HandleRightButtonClicked(object sender, EventArgs e)
		{
			if (this.HasRightMenu)
			{
				OnRightMenuShowing(ParentActivity.RightMenuFragment);
				ParentActivity.RightMenu.Toggle();
			}
			else if (this.HasOverflowMenu)
			{
				this.ShowOverflowMenu();
			}
		}

		protected virtual void OnKeyPress(object sender, View.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Same choices as OnBackPressed, except that it pops without checking the back stack,
		/// never raises Closed, and requires a non-null TitleBarView.
		/// </summary>
		protected virtual void OnHomeButtonClicked(object sender, HandledEventArgs e)
		{
			if (!e.Handled)
			{
				if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Normal)
				{
					if (this.HasLeftMenu)
					{
						this.OnLeftMenuShowing(ParentActivity.LeftMenuFragment);
						ParentActivity.LeftMenu.Toggle();
					}
					else
					{
						this.PopBackStack();
					}
				}
				else if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Search)
				{
					this.TitleBarMode = AppTitleBar.TitleBarMode.Normal;
				}
			}
		}

		protected virtual void OnLeftMenuShowing(Android.Support.V4.App.Fragment leftMenuFragment)
		{
			// this is for the left menu(or sliding menu) be called when it is showing.
		}

		protected virtual void OnRightMenuShowing(Android.Support.V4.App.Fragment rightMenuFragment)
		{
			// this is for the right menu(or sliding menu) be called when it is showing.
		}

		protected virtual void HandleActionbarEditTextCancelClick(object sender, EventArgs e)
		{
		}

		protected virtual void HandleActionbarEditTextChanged(object sender, AppBarTextChangedEventArgs e)
		{
			mTitlebarEditText = e.Text;
		}

		// Keeps the fragment's mode in sync with the AppTitleBar, which solves the keyboard display issue in Search mode.
		private void HandleTitlebarModechanged(object arg1, EventArgs arg2)
		{
			// Writes through the property setter, whose equality check ends the round trip through
			// UpdateUiTitleBarMode.
			this.TitleBarMode = this.TitleBarView.Mode;
		}

		protected virtual void HandleActionbarEditTextKeyPreIme(object sender, string e)
		{ }

		#endregion

		#region SOURCE MOVE From Fragment

		/// <summary>
		/// Does nothing if the fragment is detached or the activity has no Txt_FarmName view.
		/// </summary>
		public void SetSubTitle(string subTitle)
		{
			if (this.Activity != null)
			{
				TextView subTitleView = this.Activity.FindViewById<TextView>(Resource.Id.Txt_FarmName);
				if (subTitleView != null)
				{
					subTitleView.Text = subTitle;
				}
			}
		}

		/// <summary>
		/// When the fragment has no activity the action is dropped, so queued title updates are
		/// lost.
		/// </summary>
		public void RunOnUiThread(Action action, string name = "")
		{
			this.Activity?.RunOnUiThread(action);
		}

		/// <summary>
		/// The activity is searched before the fragment's own view, so an id present in both
		/// resolves to the activity's view.
		/// </summary>
		public View FindViewById(int id)
		{
			if (Activity != null)
			{
				return Activity.FindViewById(id);
			}
			else if (View != null)
			{
				return View.FindViewById(id); 
			}
            return null;

		}

		public void SetUiTitleCenterPosition()
		{
			// IsResumed is checked when the action runs, not when it is queued.
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetTitleCenter();
					}
				}
			});
		}

		public void SetUiTitleBarIconVisible(bool visible)
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetTitleIconVisible(visible);
					}
				}
			});
		}

		#endregion SOURCE MOVE From Fragment

		/// <summary>
		/// The cast throws if the hosting activity is not a BaseActivity, and the result is null
		/// while the fragment is detached.
		/// </summary>
		public BaseActivity ParentActivity
		{
			get
			{
				// A fragment nested in another fragment (e.g. in a ViewPager) uses the parent fragment's activity.
				if (ParentFragment != null)
				{
					return (BaseActivity)ParentFragment.Activity;
				}
				else
				{
					return (BaseActivity)Activity;
				}
			}
		}

		/// <summary>
		/// Calling this twice without RestoreOrientation overwrites the remembered value with the
		/// first forced orientation, so a later restore returns to that one.
		/// </summary>
		protected void SetOrientation(ScreenOrientation orientation)
		{
			if (this.Activity != null)
			{
				this.mDefaultScreenOrientation = Activity.RequestedOrientation;
				Activity.RequestedOrientation = orientation;
			}
		}

		protected void RestoreOrientation()
		{
			if (Activity != null)
			{
				Activity.RequestedOrientation = this.mDefaultScreenOrientation;
			}
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);

			// Reacts only when the new configuration reports the hardware keyboard as hidden.
			if (newConfig.HardKeyboardHidden == Android.Content.Res.HardKeyboardHidden.Yes)
			{
				// Clear the focus on EditTest when hide the keyboard.
				if (this.TitleBarView != null)
				{
					this.TitleBarView.ClearFocus();
				}
			}
		}

		protected virtual void UpdateUiTitle()
		{
			if (this.TitleBarTitleResId == -1)
			{
				this.UpdateUiTitleText();
			}
			else
			{
				this.UpdateUiTitleResId();
			}
		}

		private void UpdateUiTitleText()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetTitle(this.TitleBarTitle);
					}
				}
			});
		}

		private void UpdateUiTitleResId()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetTitle(this.TitleBarTitleResId);
					}
				}
			});
		}

		private void UpdateUiTitleColor(Color titleColor)
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetTitleColor(titleColor);
					}
				}
			});
		}

		protected virtual void UpdateUiTitleBarIcon()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SetIcon(this.TitleBarIcon);
					}
				}
			});
		}

		protected virtual void UpdateUiTitleBarMode()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.Mode = this.TitleBarMode;
					}
				}
			});
		}

		protected virtual void UpdateUiTitleBarSearchInputTypeFlag()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.EditTxt.InputType = this.TitleBarSearchInputTypeFlag;
					}
				}
			});
		}

		/// <summary>
		/// After setting the text, non-empty text moves the cursor to its end. Empty or null text
		/// leaves the cursor alone.
		/// </summary>
		protected virtual void UpdateUiTitlebarEditText()
		{
			this.RunOnUiThread(() =>
			{
				if (this.IsResumed)
				{
					if (this.HasTitle && this.TitleBarView != null)
					{
						this.TitleBarView.SearchText = this.TitlebarEditText;
						if (!string.IsNullOrEmpty(this.TitlebarEditText))
						{
							this.TitleBarView.EditTxt.SetSelection(this.TitleBarView.EditTxt.Text.Length);
						}
					}
				}
			});
		}
        
		/// <summary>
		/// Raised by the CanPrevious setter, and by OnCanNextChanged below for CanNext, only when
		/// the value actually changes.
		/// </summary>
		protected void OnCanPreviousChanged()
		{
			if (this.CanPreviousChanged != null)
			{
				this.CanPreviousChanged();
			}
		}

		protected void OnCanNextChanged()
		{
			if (this.CanNextChanged != null)
			{
				this.CanNextChanged();
			}
		}

		/// <summary>
		/// Pops through the app's current activity rather than this fragment's own FragmentManager,
		/// and does nothing when there is no current activity.
		/// </summary>
		protected void PopBackStack()
		{
			if (AppState.Instance.CurrentActivity != null)
			{
				AppState.Instance.CurrentActivity.PopBackStack();
			}
		}

		public void PreviousClicked()
		{
			this.WizardHost.ShowPreviousWizard();
		}

		public void NextClicked()
		{
			this.WizardHost.ShowNextWizard();
		}

		#region Others

		/// <summary>
		/// Calls to this method, including evaluation of their arguments, are removed from builds
		/// without DEBUG defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void Debug(string message, params object[] objects)
		{
			D.LogD(message, objects);
		}

		#endregion

		#region Permission

		/// <summary>
		/// When everything is already granted, the granted action runs at once on the calling
		/// thread. Otherwise both callbacks are stored, replacing any pending pair. A Setting-type
		/// rationale dialog is shown if any permission needs a rationale; if none does, the OS
		/// request is made directly.
		/// </summary>
		protected void RequestPermissionAndExecute(string[] requiredPermissions, string continueDescription, string settingDescription,
		                                           Action permissionGrantedAction = null, Action permissionFailedAction = null)
		{
			bool[] outPermisssions;
			var success = PermissionUtil.IsAllPermissionGranted(this.Activity, requiredPermissions, out outPermisssions);

			if (success)
			{
				if (permissionGrantedAction != null)
				{
					permissionGrantedAction();
				}
			}
			else
			{
				this.mPermissionGrantedAction = permissionGrantedAction;
				this.mPermissionFailAction = permissionFailedAction;

				var permissionWithReason = GetRequiredUserPermission(requiredPermissions);

				if (permissionWithReason.Any())
				{
					var dialog = PermissionDialogFragment.NewInstance(
						PermissionDialogFragment.PermissionDialogType.Setting,
						permissionWithReason.ToArray(),
						settingDescription,
						Strings.Permission_Title, Strings.Permission_Settings, Strings.Permission_NotNow);
					
					dialog.SetTargetFragment(this, PRE_OS_PERMISSION_REQUEST_CODE);
					dialog.Show(this.FragmentManager, "Permission");
				}
				else
				{
					this.HandlePrePermissionContinueClick(requiredPermissions);
				}
			}
		}

		/// <summary>
		/// The iterator is lazy: Any() and ToArray() each enumerate it, calling
		/// ShouldShowRequestPermissionRationale again each time.
		/// </summary>
		private IEnumerable<string> GetRequiredUserPermission(string[] requiredPermissions)
		{
			foreach (var item in requiredPermissions)
			{
				if (ActivityCompat.ShouldShowRequestPermissionRationale(this.Activity, item))
				{
					yield return item;
				}
			}
		}

		#region Pre-Permission Dialog implementation

		/// <summary>
		/// Only a Continue dialog leads to the OS request. Any other type opens the app settings
		/// screen, leaving the stored callbacks in place.
		/// </summary>
		public void PermissionDialogPositiveClick(PermissionDialogFragment dialog)
		{
			if (dialog.Type == PermissionDialogFragment.PermissionDialogType.Continue)
			{
				this.HandlePrePermissionContinueClick(dialog.RequiredPermissions);
			}
			else
			{
				this.HandlePrePermissionSettingClick();
			}
		}

		/// <summary>
		/// Both callbacks are dropped, so neither runs for this request.
		/// </summary>
		public void PermissionDialogNegativeClick(PermissionDialogFragment dialog)
		{
			this.mPermissionGrantedAction = null;
			this.mPermissionFailAction = null;
		}

		#endregion Pre-Permission Dialog implementation

		#region OS Permission

		/// <summary>
		/// The output flags are indexed like the input. Example: [A, B] with flags [true, false]
		/// requests only B. If everything is granted by now, no request is made and the stored
		/// callbacks stay pending.
		/// </summary>
		private void HandlePrePermissionContinueClick(string[] requiredPermissions)
		{
			bool[] outPermissions;
			var success = PermissionUtil.IsAllPermissionGranted(this.Activity, requiredPermissions, out outPermissions);

			if (!success)
			{
				List<string> permissionsId = new List<string>();

				for (int i = 0; i < requiredPermissions.Length; i++)
				{
					if (!outPermissions[i])
					{
						permissionsId.Add(requiredPermissions[i]);
					}
				}
				this.RequestPermissions(permissionsId.ToArray(), OS_PERMISSION_REQUEST_CODE);
			}
		}

		/// <summary>
		/// Opens the system app-details screen for this package through a "package:" URI.
		/// </summary>
		private void HandlePrePermissionSettingClick()
		{
			Intent intent = new Intent();
			intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
			Android.Net.Uri uri = Android.Net.Uri.FromParts("package", Context.PackageName, null);
			intent.SetData(uri);
			StartActivity(intent);
		}

		/// <summary>
		/// Exactly one of the stored callbacks runs, and both are cleared afterwards, so a request
		/// completes at most once.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			if (requestCode == OS_PERMISSION_REQUEST_CODE)
			{
				if (PermissionUtil.VerifyPermissions(grantResults))
				{
					if (this.mPermissionGrantedAction != null)
					{
						this.mPermissionGrantedAction();
					}
					this.mPermissionGrantedAction = null;
					this.mPermissionFailAction = null;
				}
				else
				{
					if (this.mPermissionFailAction != null)
					{
						this.mPermissionFailAction();
					}
					this.mPermissionFailAction = null;
					this.mPermissionGrantedAction = null;
				}
			}
			else
			{
				base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			}
		}


		/// <summary>
		/// Callbacks waiting for the OS permission result. They are set in
		/// RequestPermissionAndExecute and cleared after a result or a negative dialog click.
		/// </summary>
		private Action mPermissionGrantedAction;
		private Action mPermissionFailAction;


		#endregion OS Permission

		/// <summary>
		/// Shows a toast through FBPToast on the current activity with the given state, icon and
		/// duration.
		/// </summary>
		protected void ShowMessage(string message, ToastState state = ToastState.Success, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
		{
			FBPToast.MakeText(this.Activity, message, state, leftIconImage, duration).Show();

		}

		protected void ShowSuccess(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
		{
			// An icon of 0 selects the success icon; the Info, Error and Warning variants below
			// substitute their own icons the same way.
			leftIconImage = leftIconImage == 0 ? Resource.Drawable.ico_toast_success : leftIconImage;
			FBPToast.MakeText(this.Activity, message, ToastState.Success, leftIconImage, duration).Show();
		}
		protected void ShowInfo(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
		{
			leftIconImage = leftIconImage == 0 ? Resource.Drawable.ico_toast_info : leftIconImage;
			FBPToast.MakeText(this.Activity, message, ToastState.Info, leftIconImage, duration).Show();
		}
		protected void ShowError(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
		{
			leftIconImage = leftIconImage == 0 ? Resource.Drawable.ico_toast_error : leftIconImage;
			FBPToast.MakeText(this.Activity, message, ToastState.Error, leftIconImage, duration).Show();
		}
		protected void ShowWarning(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
		{
			leftIconImage = leftIconImage == 0 ? Resource.Drawable.ico_toast_warning : leftIconImage;
			FBPToast.MakeText(this.Activity, message, ToastState.Warning, leftIconImage, duration).Show();
		}
		#endregion Permission
	}
}
