using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI.Main;
using Strings = VELSANIA.Core.Resources.Strings.Strings;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    /// <summary>
    /// The web remote of a controller with web based service access: the server's page of the controller, opened with
    /// the user's password, asked for in a dialog.
    /// </summary>
    public class ServiceAccessRemoteWebFragment : BaseFragment
    {
        #region Fields
        private string mControllerId;
        private string mName;
        private string mLocation;
        private bool mIsLoaded;
        private WebView mWebView;
        #endregion

        #region Constructors
        public ServiceAccessRemoteWebFragment()
        {
            HasLeftMenu = false;
            HasTitle = true;
            IsContentFragment = true;
        }
        #endregion

        public void Initialize(string id, string name, string location, string mac)
        {
            mControllerId = id;
            mName = name;
            mLocation = location;
        }

        #region BaseFragment
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.serviceaccess_webview);

            mWebView = view.FindViewById<WebView>(Resource.Id.ServiceAccessRemote_WebView);

            TitleBarTitle = mName;
            TitleBarIcon = Resource.Drawable.ic_service_access;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(mLocation);
            if (!mIsLoaded)
            {
                ShowPasswordDialog();
            }
        }
        #endregion

        #region Password
        private void ShowPasswordDialog()
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.serviceaccess_password_view, null, false);
            view.FindViewById<TextView>(Resource.Id.ServiceAccessRemote_lbl_message).Text = ServiceAccessStrings.ServiceAccess_Remote_Dlg_EnterPassword;
            var password = view.FindViewById<EditText>(Resource.Id.ServiceAccessRemote_txt_password);

            new AlertDialog.Builder(Activity)
                .SetTitle(ServiceAccessStrings.ServiceAccess_Remote_Web_EnterPassword_Title)
                .SetView(view)
                .SetPositiveButton(Strings.App_Dialog_Ok, (s, e) => LoadRemote(password.Text))
                .SetNegativeButton(Strings.App_Dialog_Cancel, (s, e) => PopBackStack())
                .Show();
        }

        private void LoadRemote(string password)
        {
            string credentials = CoreManager.Instance.AppSettings.SavedUser + ":" + password;
            var headers = new Dictionary<string, string>
            {
                { "Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)) }
            };
            mWebView.LoadUrl(new ServiceAccessController().GetRemoteAccessUrl(mControllerId), headers);
            mIsLoaded = true;
        }
        #endregion
    }
}
