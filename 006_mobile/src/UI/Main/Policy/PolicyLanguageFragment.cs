/*
 * Shows the languages a policy document is available in and opens the chosen one. On the first
 * resume, LoadData reads Policy/policy.json from the app assets, builds PolicyLanguage entries and
 * assigns SupportedLanguages. That setter wraps them in a single PolicyLanguageItem section and
 * pushes it into the adapter. A row click hands the policy Type and the picked language to a
 * PolicyWebViewFragment shown as an overlay. Type, the loaded flag and the language list are saved
 * with the instance state, so a recreated fragment can skip reloading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core.Helpers;
using VELSANIA.UI.Common.Controls;
using Newtonsoft.Json.Linq;
using Common.Util;
using Strings = VELSANIA.Core.Resources.Strings.Strings;
using android.slidingmenu.lib;

namespace VELSANIA.UI.Main.Policy
{
	public class PolicyLanguageFragment : BaseFragment
	{
		#region Private Member Variables

		ListView mListView;
		BaseListAdapter<ListViewType> mAdapter;
		bool mIsLoaded;
		List<PolicyLanguage> mSupportedLanguages;

		#endregion

		#region Public Properties

		public PolicyType Type { get; set; }

		public bool IsLoaded
		{
			get { return mIsLoaded; }
			set
			{
				if (mIsLoaded != value)
				{
					mIsLoaded = value;
				}
			}
		}

		/// <summary>
		/// Assigning a different list replaces all adapter data with one headerless section and
		/// wires up its row clicks; assigning the same instance does nothing. mAdapter must already
		/// exist, which OnCreate makes sure of.
		/// </summary>
		List<PolicyLanguage> SupportedLanguages
		{
			get { return mSupportedLanguages; }
			set
			{
				if (mSupportedLanguages != value)
				{
					mSupportedLanguages = value;

					List<IListItem> listItems = new List<IListItem>();
					PolicyLanguageItem i2 = new PolicyLanguageItem(mSupportedLanguages);
					i2.RowClicked += HandleRowClicked;
					listItems.Add(i2);

					mAdapter.Datas.Clear();
					mAdapter.Datas.AddRange(listItems);
					NotifyDataSetChanged();
				}
			}
		}

		#endregion

		#region Saved Instance Ids

		int SupportedLanguagesSavedId { get; set; }

		#endregion

		#region Fragment Lifecycle

		/// <summary>
		/// Generic so that a subclass of this fragment can be created with the policy type already
		/// set.
		/// </summary>
		public static T NewInstance<T>(PolicyType type) where T : PolicyLanguageFragment, new()
		{
			T frag = new T();
			frag.Type = type;
			return frag;
		}

		public PolicyLanguageFragment()
		{
			RetainInstance = false;
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutInt("Type", (int)Type);
			outState.PutBoolean("IsLoaded", IsLoaded);
			// The id returned for the stored list is kept and written to the bundle, so OnCreate
			// can hand it back to RestoreManagedData.
			SupportedLanguagesSavedId = this.SaveManagedObject(outState, SupportedLanguages, SupportedLanguagesSavedId);
			outState.PutInt("SupportedLanguagesSavedId", SupportedLanguagesSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// The adapter is created before state is restored because the SupportedLanguages
			// setter writes into it.
			mAdapter = new BaseListAdapter<ListViewType>(Context);

			if (savedInstanceState != null)
			{
				Type = (PolicyType)savedInstanceState.GetInt("Type");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
				SupportedLanguagesSavedId = savedInstanceState.GetInt("SupportedLanguagesSavedId");
				SupportedLanguages = (List<PolicyLanguage>)this.RestoreManagedData(savedInstanceState, SupportedLanguagesSavedId);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.policy_language_view);

			mListView = view.FindViewById<ListView>(Resource.Id.PolicyLanguage_ListView);
			mListView.ChoiceMode = ChoiceMode.Single;
			mListView.Adapter = mAdapter;

			InitializeTitleBar();

			return view;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			mAdapter.Dispose();
		}

		public override void OnResume()
		{
			base.OnResume();

			// Loading is skipped once IsLoaded is true, including when that value was restored
			// from saved state together with the list.
			if (!IsLoaded)
			{
				LoadData();
			}
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		#endregion

		#region UI Event Handlers

		/// <summary>
		/// e.RowData is the PolicyLanguage of the tapped row.
		/// </summary>
		void HandleRowClicked (object obj, ListItemRowClickEventArgs<PolicyLanguage> e)
		{
			PolicyWebViewFragment fragment = GetWebViewFragment(Type, e.RowData);

			ParentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.eOverlay);
		}

		#endregion

		#region Private Helper Methods

		void InitializeTitleBar()
		{
			TitleBarTitle = Strings.PolicyLanguage_Title;
		}

		/// <summary>
		/// Expects JSON shaped like {"languages":[{"title":…,"folder":…}]}; a missing title or
		/// folder becomes an empty string. If the object has no languages array, an empty list is
		/// still assigned and the fragment counts as loaded. An empty file only logs a warning and
		/// leaves IsLoaded false, so the next resume tries again.
		/// </summary>
		void LoadData()
		{
			AssetManager assets = Context.Assets;

			string json = null;
			using (StreamReader reader = new StreamReader(assets.Open("Policy/policy.json")))
			{
				json = reader.ReadToEnd();
			}

			List<PolicyLanguage> data = new List<PolicyLanguage>();
			if (!string.IsNullOrEmpty(json))
			{
				JObject job = JObject.Parse(json);
				if (job != null)
				{
					JArray languages = job.SelectToken("languages") as JArray;
					if (languages != null)
					{
						foreach (var ll in languages)
						{
							PolicyLanguage p = new PolicyLanguage()
							{
								Title = ll.GetTokenString("title", ""),
								Folder = ll.GetTokenString("folder", "")
							};
							data.Add(p);
						}
					}

					SupportedLanguages = data;
					IsLoaded = true;
				}
			}
			else
			{
				D.LogW("Policy settings json is empty.");
			}
		}

		/// <summary>
		/// Switches to the UI thread and refreshes only when the fragment is resumed and the
		/// adapter exists.
		/// </summary>
		void NotifyDataSetChanged()
		{
			RunOnUiThread(() =>
				{
					if (IsResumed && mAdapter != null)
					{
						mAdapter.NotifyDataSetChanged();
					}
				}, "");
		}

		#endregion

		#region Other Public Methods

		/// <summary>
		/// Virtual so that a subclass can return its own PolicyWebViewFragment type for the
		/// selected language.
		/// </summary>
		protected virtual PolicyWebViewFragment GetWebViewFragment(PolicyType type, PolicyLanguage language)
		{
			return PolicyWebViewFragment.NewInstance<PolicyWebViewFragment>(type, language);
		}

		#endregion
	}
}
