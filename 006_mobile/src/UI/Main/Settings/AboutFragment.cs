/*
 * Shows an About screen as a vertical list of header/value rows. AboutFragment builds the rows
 * once in its constructor from core settings, the selected server profile and the machine state,
 * then hands that same list to AboutAdapter. The adapter inflates one row layout per item and
 * wires click handlers for the plugin version, terms and privacy rows by matching the header text.
 * It treats the last row as the system id, drawing its value as a recolored QR code that copies
 * the id to the clipboard when tapped. The fragment subscribes to machine state changes while
 * building the list and unsubscribes in OnPause.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main.LeftMenu;
using VELSANIA.UI.Main.Policy;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using android.slidingmenu.lib;
using Android.App;
using Core = VELSANIA.Core;
using Plugin.Clipboard;
using Android.Graphics;
using VELSANIA.Core.Main.Profile.Controller;

namespace VELSANIA.UI.Main.Settings
{
	public class AboutAdapter : RecyclerView.Adapter
	{
		/// <summary>
		/// Rows as (header, value) pairs. This is the fragment's own list object, so rebuilding it
		/// there changes what this adapter shows.
		/// </summary>
		List<System.Tuple<string, string>> aboutList;
		/// <summary>
		/// Used by the click handlers to swap the activity's content fragment.
		/// </summary>
		BaseActivity parentActivity;

		public AboutAdapter(List<System.Tuple<string, string>> list, BaseActivity parent)
		{
			aboutList = list;
			parentActivity = parent;
		}


		public override int ItemCount
		{
			get { return aboutList.Count; }
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// The cast assumes every holder comes from OnCreateViewHolder below. Any other holder
			// type would leave item null and throw on the next line.
			var item = holder as AboutViewHolder;
			item.HeaderLabel.Text = aboutList[position].Item1;
			item.ValueLabel.Text = aboutList[position].Item2;
			var qrImageView = (holder.ItemView.FindViewById<ImageView>(Resource.Id.imgQrCode));
			var horizontalLine = holder.ItemView.FindViewById<LinearLayout>(Resource.Id.separatorLine);
			var qrCodeDescription = holder.ItemView.FindViewById<TextView>(Resource.Id.aboutQrcodeDescription);

			LinearLayout aboutLayout = holder.ItemView.FindViewById<LinearLayout>(Resource.Id.aboutLayout);
			var copyImageView = (holder.ItemView.FindViewById<ImageView>(Resource.Id.aboutImageCopy));
			// Rows are recycled, so a reused view may still carry handlers from the row it showed
			// before. Removing all four first means each tap fires only the handler for the
			// current row. Removing a handler that was never added does nothing.
			aboutLayout.Click -= PluginsVersion_Click;
			aboutLayout.Click -= TermsAndCondition_Click;
			aboutLayout.Click -= PrivacyPolicy_Click;
			aboutLayout.Click -= SystemId_Click;

			// Handlers are chosen by comparing the header text with the localized label strings,
			// so changing a label changes which row is clickable.
			if (aboutList[position].Item1.Equals(VELSANIA.Core.Resources.Strings.Strings.About_PluginsVersion_Label))
            {
				aboutLayout.Click += PluginsVersion_Click;
			}

			if (aboutList[position].Item1.Equals(VELSANIA.Core.Resources.Strings.Strings.About_TermsAndCondition_Label))
			{
				aboutLayout.Click += TermsAndCondition_Click;
			}

			if (aboutList[position].Item1.Equals(VELSANIA.Core.Resources.Strings.Strings.About_PrivacyPolicy_Label))
			{
				aboutLayout.Click += PrivacyPolicy_Click;
			}

			// GetAboutListing always appends the system id last, so the last position is the QR
			// row in every build variant; for an 8-row list that is position 7.
			if (position == aboutList.Count-1)
			{
				qrImageView.Visibility = ViewStates.Visible;
				horizontalLine.Visibility = ViewStates.Gone;
				qrCodeDescription.Visibility = ViewStates.Visible;
				qrCodeDescription.Text = VELSANIA.Core.Resources.Strings.Strings.About_ScanQR_SystemId;
				copyImageView.Visibility = ViewStates.Visible;
				QrCodeEncodingOptions options = new QrCodeEncodingOptions();
				QrCodeEncodingOptions qrCodeencodingOptions = new QrCodeEncodingOptions
				{	
					DisableECI = true,
					CharacterSet = "UTF-8",
					Width = 150,
					Height = 150
				};
				options = qrCodeencodingOptions;
				BarcodeWriter barCodeWriter = new BarcodeWriter
				{
					Format = BarcodeFormat.QR_CODE,
					Options = options,
				};

				// With an empty id, the QR view stays visible but gets no new bitmap, and the row
				// gets no copy handler.
				if (!string.IsNullOrEmpty(aboutList[position].Item2))
				{
                    
					BarcodeWriter writer = new BarcodeWriter();
					writer.Options = options;
					writer.Format = ZXing.BarcodeFormat.QR_CODE;
					// Encodes the id at the 150 by 150 size requested in the options above.
					var bitmap = writer.Write(aboutList[position].Item2);
					// One int per pixel, row after row; a 150 by 150 bitmap gives 22,500 entries.
					var pixels = new int[bitmap.Height * bitmap.Width];

					// copy pixel data from the Bitmap into the 'pixels' array
					bitmap.GetPixels(pixels, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
					// Only pure black modules are recolored, with the color picked from the
					// company constant; all other pixels keep their value.
					for (var i = 0; i < pixels.Length; ++i)
					{
						if (pixels[i] == Color.Black) 
						{
							if (Core.AppConstants.COMPANY == ApplicationInfo.AppCompanyType.MELVORIO)
								pixels[i] = Color.ParseColor("#E97024");

							else
								pixels[i] = Color.ParseColor("#2172AA");
						}
					}

					// GetPixels copied the pixels out, so the edited array has to be turned into a
					// new ARGB bitmap before it can be shown.
					var updatedbitmap = Bitmap.CreateBitmap(pixels, bitmap.Width, bitmap.Height,
										 Bitmap.Config.Argb8888);
					qrImageView.SetImageBitmap(updatedbitmap);

					// Added after the removals at the top of the method, so the last row ends up
					// with exactly one copy handler.
					aboutLayout.Click += SystemId_Click;

				}
			}
			else
			{
				// Every other row shows the separator and hides the QR parts, undoing whatever a
				// recycled last-row view had turned on.
				horizontalLine.Visibility = ViewStates.Visible;
				qrImageView.Visibility = ViewStates.Gone;
				qrCodeDescription.Visibility = ViewStates.Gone;
				copyImageView.Visibility = ViewStates.Gone;
			}
		}

		void PluginsVersion_Click(object sender, System.EventArgs e)
		{
			// Show plugin versions
			this.parentActivity.SwitchContent(new PluginVersionFragment(), BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

		void TermsAndCondition_Click(object sender, System.EventArgs e)
		{
			// Show policy for Terms and Conditions
			PolicyLanguageFragment fragmentTC = PolicyLanguageFragment.NewInstance<PolicyLanguageFragment>(PolicyType.Terms);
			this.parentActivity.SwitchContent(fragmentTC, BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

		void PrivacyPolicy_Click(object sender, System.EventArgs e)
		{
			// Show policy for Privacy
			PolicyLanguageFragment fragmentPP = PolicyLanguageFragment.NewInstance<PolicyLanguageFragment>(PolicyType.Privacy);
			this.parentActivity.SwitchContent(fragmentPP, BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

		void SystemId_Click(object sender, System.EventArgs e)
		{
			// Reads the value of the final row, which is the system id, rather than anything from
			// the sender.
			CrossClipboard.Current.SetText(aboutList[aboutList.Count - 1].Item2);
			Toast.MakeText(Application.Context, VELSANIA.Core.Resources.Strings.Strings.About_SystemId_Copied, ToastLength.Short).Show();
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// Inflated without attaching to the parent, because RecyclerView attaches the row
			// itself.
			View newView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.about_detail, parent, false);
			return new AboutViewHolder(newView);

		}
	}

	/// <summary>
	/// Caches the header and value text views; the remaining views in the row are looked up again
	/// on each bind.
	/// </summary>
	public class AboutViewHolder : RecyclerView.ViewHolder
	{
		public TextView HeaderLabel { get; set; }
		public TextView ValueLabel { get; set; }

		public AboutViewHolder(View itemView) : base(itemView)
		{
			// Locate and cache view references:
			HeaderLabel = itemView.FindViewById<TextView>(Resource.Id.aboutheader);
			ValueLabel = itemView.FindViewById<TextView>(Resource.Id.aboutvalue);
		}
	}


	public class AboutFragment : BaseFragment
	{
		RecyclerView mRecycleView;
		RecyclerView.LayoutManager mLayoutManager;
		AboutAdapter mAboutAdapter;
		string mStatusValue;
		/// <summary>
		/// Filled by GetAboutListing and passed by reference to the adapter in OnCreateView.
		/// </summary>
		List<System.Tuple<string, string>> mAboutList = new List<System.Tuple<string, string>>();
		public AboutFragment()
		{
			this.HasLeftMenu = true;
			this.HasRightMenu = false;
			this.HasTitle = true;
			this.IsContentFragment = true;
			// Builds the rows at construction, before any view exists, so the adapter receives a
			// complete list. This call also subscribes to machine state changes.
			GetAboutListing();

		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.about_view);
			mRecycleView = view.FindViewById<RecyclerView>(Resource.Id.aboutRecyclerView);
			mLayoutManager = new LinearLayoutManager(Context);
			mRecycleView.SetLayoutManager (mLayoutManager);
			mAboutAdapter = new AboutAdapter(mAboutList, this.ParentActivity);
			mRecycleView.SetAdapter(mAboutAdapter);
			InitializeTitleBar();
			return view;
		}

		/// <summary>
		/// Add Details to About List - Application Name, Server Name, Server URL, Device Id
		/// </summary>
		/// <returns>The Listing For About.</returns>
		List<System.Tuple<string, string>> GetAboutListing()
		{

			// Clearing first lets a repeated call rebuild the rows without duplicating them.
			mAboutList.Clear();
            
            
			ServerSetting serverSetting = CoreManager.Instance.ServerSettings;
			ApplicationSetting appsetting = CoreManager.Instance.AppSettings;

			var productName = Core.Resources.Strings.Strings.About_Product_Label;
			var productValue = string.Format("{0} {1}", "FarmOnline Explorer", "4.2.6883");

			var copyright = Strings.About_Copyright_Label;
			var copyrightText = "© MELVORIO A/S 2012-2017";


			var connectedServer = Strings.About_ConnectedWebAccess_Label;
			var connectedServerValue = serverSetting.ServerName;

			var connectedSystem = Strings.About_ConnectedSystem_Label;
			// A dash is shown when no profile is selected or the selected profile has an empty
			// display name.
			var connectedSystemValue = "-";

			var connectedServerUrl = Strings.About_ConnectedServer_Label;
			var connectedValue = appsetting.SavedServerUri;

			var deviceId = Strings.About_DeviceId_Label;
			var deviceValue = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString();

			var version = Strings.About_Version_Label;
			var versionNumber = "4.2.6883";

			var contentEncoding = Strings.About_ContentEncoding_Label;
			// Yes or No text, depending on whether the server settings report compression.
			var enabled = CoreManager.Instance.ServerSettings.IsCompressed ? Strings.About_ContentEncoding_Yes : Strings.About_ContentEncoding_No;


			var serverVersion = Strings.About_ServerVersion_Label;
			var serverVerNum = CoreManager.Instance.ServerSettings.ServerVersion;

			var mainUnitVersion = Strings.About_MainUnitVersion_Label;
			var mainVerNum = CoreManager.Instance.ServerSettings.MainUnitVersion;

            var pluginVersion = Strings.About_PluginsVersion_Label;
            // The value stays empty; the row acts as a link to the plugin version screen through
            // the adapter's label matching.
            var pluginVersionNum = string.Empty;

			var termsAndCondition = Strings.About_TermsAndCondition_Label;

			var privacyPolicy = Strings.About_PrivacyPolicy_Label;

			var serverProfilesController = new ServerProfileController();
			var serverProfileTable = serverProfilesController.GetSelectedProfile();
			if (serverProfileTable != null)
			{
				connectedSystemValue = string.IsNullOrEmpty(serverProfileTable.DisplayName) ? "-" : serverProfileTable.DisplayName;
				if (string.IsNullOrEmpty(connectedSystemValue))
					connectedValue = serverProfileTable.Uri;
			}

			var status = Strings.About_ConnectedStatus_Label;
			// The status text is read once here. A Connected state gives the connected text, and
			// any other state name gives the disconnected text.
			mStatusValue = CoreManager.Instance.Machine.State.Name == SystemCoreState.Connected ? Strings.Connection_Status_Connected : Strings.Connection_Status_Disconnected;
			// Subscribes on every call of this method; OnPause removes the handler.
			CoreManager.Instance.Machine.StateChanged += HandleOnStateChanged;

			var getWebAccessSystemId = Strings.About_WebAccess_SystemId;
			var webAccessSystemId = serverSetting.ServerId;



			// Row order is seven rows for every build, then the BD-only rows, then the system id.
			// A non-BD app gets 8 rows, a BD app 13 and a BD pig app 15.
			mAboutList.Add(new System.Tuple<string, string>(productName, productValue));
			mAboutList.Add(new System.Tuple<string, string>(copyright, copyrightText));
			mAboutList.Add(new System.Tuple<string, string>(connectedServer, connectedServerValue));
			mAboutList.Add(new System.Tuple<string, string>(connectedSystem, connectedSystemValue));
			mAboutList.Add(new System.Tuple<string, string>(connectedServerUrl, connectedValue));
			mAboutList.Add(new System.Tuple<string,string>(status, mStatusValue));
			mAboutList.Add(new System.Tuple<string, string>(deviceId, deviceValue));



			if (CoreManager.Instance.IsBDApp()) {
				mAboutList.Add(new System.Tuple<string, string>(version, versionNumber));
				mAboutList.Add(new System.Tuple<string, string>(contentEncoding, enabled));
                if (CoreManager.Instance.IsBDPigApp())
                {
                    mAboutList.Add(new System.Tuple<string, string>(serverVersion, serverVerNum));
                    mAboutList.Add(new System.Tuple<string, string>(mainUnitVersion, mainVerNum));
                }
                mAboutList.Add(new System.Tuple<string, string>(pluginVersion, pluginVersionNum));
                // The terms and privacy rows carry empty values; they serve only as links through
                // the adapter's click handlers.
                mAboutList.Add(new System.Tuple<string, string>(termsAndCondition, string.Empty));
				mAboutList.Add(new System.Tuple<string, string>(privacyPolicy, string.Empty));
			}

			// This row must stay last, because the adapter draws the QR code for the final row and
			// copies from it.
			mAboutList.Add(new System.Tuple<string, string>(getWebAccessSystemId, webAccessSystemId));
			return mAboutList;
		}

		/// <summary>
		/// Method to handle the on state change event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void HandleOnStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			// The switch runs inside RunOnUiThread. Connected maps to the connected text, and
			// every other state maps to the disconnected text.
			RunOnUiThread(() =>
			{
				switch (e.CurrentState.Name)
				{

					case SystemCoreState.Connected:
						mStatusValue = Strings.Connection_Status_Connected; break;
					default:
						mStatusValue = Strings.Connection_Status_Disconnected; break;

				}
			}, string.Empty);
		}
		public override void OnPause()
		{
			base.OnPause();
			// Stops state updates while the fragment is not in the foreground.
			CoreManager.Instance.Machine.StateChanged -= HandleOnStateChanged;
		}
		public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
		{
			// The left menu is built with this fragment's plugins host.
			return new LeftMenuFragment(this.PluginsHost);
		}

		/// <summary>
		/// Sets various title bar params.
		/// </summary>
		private void InitializeTitleBar()
		{
			// Called from OnCreateView after the adapter has been set.
			this.TitleBarTitle = Core.Resources.Strings.Strings.About_Title;
			this.TitleBarIcon = Resource.Drawable.ic_menu_about;
		}
		/// <summary>
		/// Same navigation as the adapter's terms handler, but through this fragment's own parent
		/// activity.
		/// </summary>
		void ShowTermsAndConditionPage()
		{
			PolicyLanguageFragment fragmentTC = PolicyLanguageFragment.NewInstance<PolicyLanguageFragment>(PolicyType.Terms);
			this.ParentActivity.SwitchContent(fragmentTC, BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

		void ShowPrivacyPolicyPage()
		{
			PolicyLanguageFragment fragmentPP = PolicyLanguageFragment.NewInstance<PolicyLanguageFragment>(PolicyType.Privacy);
			this.ParentActivity.SwitchContent(fragmentPP, BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

		/// <summary>
		/// Same navigation as the adapter's plugin version handler, through this fragment's parent
		/// activity.
		/// </summary>
		void ShowPluginsVersionPage()
		{
            this.ParentActivity.SwitchContent(new PluginVersionFragment(), BaseSlidingActivity.EChangeFragmentType.RightMenu);
		}

	}
}
