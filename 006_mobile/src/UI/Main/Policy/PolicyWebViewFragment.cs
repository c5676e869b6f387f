/*
 * Displays one policy document, terms or privacy, in a WebView for a chosen PolicyLanguage. On
 * resume, LoadData maps the Type to an asset subfolder and file name. DisplayView then reads the
 * HTML from the assets and loads it into the WebView, falling back to the English folder when the
 * language's own copy cannot be shown. Type and Language arrive through NewInstance and survive
 * recreation through the saved instance state.
 */
using System;
using Android.Content.Res;
using Android.OS;
using Android.Webkit;
using Android.Views;
using VELSANIA.Core.Helpers;
using VELSANIA.UI.Common.Controls;
using Newtonsoft.Json.Linq;
using Strings = VELSANIA.Core.Resources.Strings.Strings;
using System.IO;
using Common.Util;

namespace VELSANIA.UI.Main.Policy
{
	public class PolicyWebViewFragment : BaseFragment
	{
		#region Private Member Variables

		WebView mWebView;
		bool mIsLoaded;

		#endregion

		#region Public Properties

		public PolicyType Type { get; set; }

		public PolicyLanguage Language { get; set; }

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

		#endregion

		#region Saved Instance Ids

		int LanguageSavedId { get; set; }

		#endregion

		#region Fragment Lifecycle

		/// <summary>
		/// Both Type and Language must be set here, since LoadData reads Language.Folder and the
		/// title depends on Type.
		/// </summary>
		public static T NewInstance<T>(PolicyType type, PolicyLanguage language) where T : PolicyWebViewFragment, new()
		{
			T frag = new T();
			frag.Type = type;
			frag.Language = language;
			return frag;
		}

		public PolicyWebViewFragment()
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
			LanguageSavedId = this.SaveManagedObject(outState, Language, LanguageSavedId);
			outState.PutInt("LanguageSavedId", LanguageSavedId);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState != null)
			{
				Type = (PolicyType)savedInstanceState.GetInt("Type");
				IsLoaded = savedInstanceState.GetBoolean("IsLoaded");
				LanguageSavedId = savedInstanceState.GetInt("LanguageSavedId");
				// The id read back from the bundle selects the stored PolicyLanguage; Language has
				// to be restored before OnResume calls LoadData.
				Language = (PolicyLanguage)this.RestoreManagedData(savedInstanceState, LanguageSavedId);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.policy_view);

			mWebView = view.FindViewById<WebView>(Resource.Id.PolicyLanguage_WebView);

			InitializeTitleBar();

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			// LoadData itself does not set IsLoaded, so unless a saved true value was restored,
			// the document is read again on every resume.
			if (!IsLoaded)
			{
				LoadData();
			}
		}

		#endregion

		#region Private Helper Methods

		/// <summary>
		/// A Type other than Privacy or Terms leaves the title bar title untouched.
		/// </summary>
		void InitializeTitleBar()
		{
			switch (Type)
			{
			case PolicyType.Privacy:
				TitleBarTitle = Strings.Policy_PrivacyPolicy_Title;
				break;

			case PolicyType.Terms:
				TitleBarTitle = Strings.Policy_TermsAndCondition_Title;
				break;
			}
		}

		/// <summary>
		/// Example: Type Terms with Language.Folder "de" first tries Policy/Terms/de/terms.html. If
		/// that throws, including when Language is null or the asset is missing,
		/// Policy/Terms/en/terms.html is tried instead. If the fallback also fails, that failure is
		/// only logged. A Type other than Terms or Privacy leaves both names empty and just logs a
		/// warning.
		/// </summary>
		void LoadData()
		{
			AssetManager assets = Context.Assets;

			string policySubfolder = string.Empty;
			string filename = string.Empty;
			switch (Type)
			{
			case PolicyType.Terms:
				policySubfolder = "Terms";
				filename = "terms.html";
				break;

			case PolicyType.Privacy:
				policySubfolder = "Privacy";
				filename = "privacy.html";
				break;
			}

			if (!string.IsNullOrEmpty(policySubfolder) && !string.IsNullOrEmpty(filename))
			{
				bool hasError = true;

				try
				{
					DisplayView(assets, policySubfolder, Language.Folder, filename);
					hasError = false;
				}
				catch (Exception ex)
				{
					D.LogW(ex.ToString());
				}

				if (hasError)
				{
					try
					{
						DisplayView(assets, policySubfolder, "en", filename);
						hasError = false;
					}
					catch (Exception ex)
					{
						D.LogW(ex.ToString());
					}
				}
			}
			else
			{
				D.LogW("Type not set.");
			}
		}

		/// <summary>
		/// mWebView is assigned in OnCreateView, which runs before OnResume, so it is available
		/// when LoadData calls this. The whole file is read into memory and passed to the WebView
		/// as UTF-8 HTML.
		/// </summary>
		void DisplayView(AssetManager assetManager, string policySubfolder, string languageFolder, string filename)
		{
			using (StreamReader reader = new StreamReader(assetManager.Open("Policy/" + policySubfolder + "/" + languageFolder + "/" + filename)))
			{
				string html = null;
				html = reader.ReadToEnd();

				mWebView.Settings.DefaultTextEncodingName = "utf-8";
				mWebView.LoadDataWithBaseURL(null, html, "text/html", "utf-8", null);
			}
		}

		#endregion
	}
}
