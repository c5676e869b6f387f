/*
 * Shows the registration information for one key value as two lists, a top and a bottom section,
 * under a title bar headline. Initialize supplies the key value guid and headline, and OnCreate
 * restores both from a saved bundle and creates the controller. OnCreateView finds the two lists
 * and their section labels, and OnResume loads the data. Loading reads the setting and the infos
 * from the controller, then on the UI thread splits the infos by section into name and value pairs
 * for each list's adapter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.UI.Main;


namespace VELSANIA.Plugins.Common.KeyValues.UI
{
	public class KeyValueRegistrationInfoListFragment : BaseFragment
	{
		KeyValuesController mController;

		string mTopInfoSection;
		string mBottomInfoSection;

		string mInfoHeadLine;

		string mKeyValueGuid;

		const string REGISTRATIONINFO_KEYVALUE_GUID = "RegKeyValueGuid";
		const string REGISTRATIONINFO_HEADLINE = "RegHeadLine";

		ObservableCollection<KeyValuePair<string,string>> mTopInfos;
		ObservableCollection<KeyValuePair<string,string>> mBottomInfos;

		ListView  mTopListView;
		ListView  mBottomListView;

		TextView mTopInfoSectionText;
		TextView mBottomInfoSectionText;

		public KeyValueRegistrationInfoListFragment() : base()
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		/// <summary>
		/// If no guid is set here or restored from a bundle, LoadRegistrationInfo returns early and
		/// both lists stay empty.
		/// </summary>
		public void Initialize(string keyValueGuid, string infoHeadLine)
		{
			mInfoHeadLine = infoHeadLine;
			mKeyValueGuid = keyValueGuid;
		}

		#region Fragment lifecycle

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if(savedInstanceState != null){

				if(savedInstanceState.ContainsKey(REGISTRATIONINFO_KEYVALUE_GUID)){
					mKeyValueGuid = savedInstanceState.GetString(REGISTRATIONINFO_KEYVALUE_GUID);
				}

				if(savedInstanceState.ContainsKey(REGISTRATIONINFO_HEADLINE)){
					mInfoHeadLine = savedInstanceState.GetString(REGISTRATIONINFO_HEADLINE);
				}

			}

			mController = new KeyValuesController();

		}


		void LoadRegistrationInfo(){

			// With a null or empty guid, the lists and labels stay as the layout created them.
			if(string.IsNullOrEmpty(mKeyValueGuid)){
				return;
			}

			// Nothing is shown unless both the setting and the infos are non-null.
			var settings= mController.GetRegistrationSetting(mKeyValueGuid);
			if(settings != null){
				var infos = mController.GetRegistrationInfos(mKeyValueGuid);
				if (infos!=null){
					RunOnUiThread (() =>{
						// OnCreateView has already set the title bar before this runs from
						// OnResume, so this headline reaches the title only when the view is
						// created again.
						mInfoHeadLine = settings.InfoHeadline;
						// The value and the unit are joined with a space and then trimmed, so
						// value "12" with unit "kg" shows "12 kg", and an empty unit shows just
						// "12".
						var infoTemplate = "{0} {1}";
						// If a section title is empty, that section's list gets no adapter, even
						// when infos exist for it.
						if(!string.IsNullOrEmpty(settings.TopInfoSection))
						{
							mTopInfoSection = settings.TopInfoSection;
							var tops = infos.Where(i=> i.Section == RegistrationsInfoCacheTable.InfoSection.TOP).Select(i=>
								new KeyValuePair<string,string>(i.DisplayName,string.Format(infoTemplate,i.Value,i.DisplayUnit).Trim()) );
							mTopInfos = new ObservableCollection<KeyValuePair<string,string>>(tops);
							mTopInfoSectionText.Text = mTopInfoSection;
							mTopListView.Adapter = new KeyValueRegistrationInfoListAdapter(Activity, mTopInfos,settings.HasActionValue);
						}

						if(!string.IsNullOrEmpty(settings.BottomInfoSection))
						{
							mBottomInfoSection = settings.BottomInfoSection;
							var bottoms = infos.Where(i=> i.Section == RegistrationsInfoCacheTable.InfoSection.BOTTOM)
								.Select(i=> new KeyValuePair<string,string>(i.DisplayName,string.Format(infoTemplate, i.Value, i.DisplayUnit).Trim()) );
							mBottomInfos = new ObservableCollection<KeyValuePair<string,string>>(bottoms);
							mBottomInfoSectionText.Text = mBottomInfoSection;
							mBottomListView.Adapter = new KeyValueRegistrationInfoListAdapter(Activity, mBottomInfos,settings.HasActionValue);
						}
                    }, "");
				}
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            var v = CreateView(inflater, container, savedInstanceState, Resource.Layout.registration_info);
            mTopListView = (ListView)v.FindViewById(Resource.Id.RegistrationInfo_TopInfo_List);
            mBottomListView = (ListView)v.FindViewById(Resource.Id.RegistrationInfo_BottomInfo_List);
            mTopInfoSectionText = (TextView)v.FindViewById(Resource.Id.RegistrationInfo_TopInfoSection);
            mBottomInfoSectionText= (TextView)v.FindViewById(Resource.Id.RegistrationInfo_BottomInfoSection);

			InitializeTitleBar ();

			return v;
		}

		void InitializeTitleBar ()
		{
			TitleBarTitle = mInfoHeadLine;

		}
		public override void OnResume ()
		{
			base.OnResume ();
			// The loading runs again on every resume, so the lists are rebuilt from the
			// controller's current data each time.
			if(mController != null)
			{
				LoadRegistrationInfo();
			}
		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			// The saved headline is the last value LoadRegistrationInfo set, which may differ from
			// the one passed to Initialize.
			outState.PutString(REGISTRATIONINFO_KEYVALUE_GUID, mKeyValueGuid);
			outState.PutString(REGISTRATIONINFO_HEADLINE, mInfoHeadLine);
		}

		#endregion
	}

}
