using System;
using Common.Data;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI.Main;
using Strings = VELSANIA.Core.Resources.Strings.Strings;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    /// <summary>
    /// The screen of a controller: its image, polled while shown; a tap on it is a touch on the controller, the title bar
    /// button activates or deactivates service access.
    /// </summary>
    public class ServiceAccessRemoteFragment : BaseFragment
    {
        #region Fields
        private const int ACTIVATE_BUTTON_ID = 1;
        private string mControllerId;
        private string mName;
        private string mLocation;
        private bool mIsActivated;
        private bool mHasWriteAccess;
        private ServiceAccessController mController;
        private ImageView mRemoteView;
        private TextView mNoImageText;
        private ProgressBar mProgressBar;
        private ImageButton mActivateButton;
        #endregion

        #region Constructors
        public ServiceAccessRemoteFragment()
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
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.serviceaccess_remote_view);

            mRemoteView = view.FindViewById<ImageView>(Resource.Id.ServiceAccessRemote_RemoteView);
            mRemoteView.Touch += HandleRemoteViewTouch;
            mNoImageText = view.FindViewById<TextView>(Resource.Id.ServiceAccessRemote_Txt_NoImage);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ServiceAccessRemote_ProgressBar);

            TitleBarTitle = mName;
            TitleBarIcon = Resource.Drawable.ic_service_access;

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            mActivateButton = TitleBarView.AddActionItem(ACTIVATE_BUTTON_ID, Resource.Drawable.ic_service_access_activate, ServiceAccessStrings.ServiceAccess_Remote_Activate, HandleActivateClicked);
        }
        #endregion

        #region Life_Cycle
        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(mLocation);

            mController = new ServiceAccessController();
            mController.OnRemoteScreen += HandleOnRemoteScreen;
            mController.OnActivateServiceAccess += HandleOnActivateServiceAccess;
            mController.StartDataPoll();
            mProgressBar.Visibility = mRemoteView.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            var metrics = Resources.DisplayMetrics;
            mController.GetRemoteScreen(mControllerId, metrics.WidthPixels, metrics.HeightPixels);
        }

        public override void OnPause()
        {
            base.OnPause();

            mController.StopDataPoll();
            mController.CancelAllRequest();
            mController.OnRemoteScreen -= HandleOnRemoteScreen;
            mController.OnActivateServiceAccess -= HandleOnActivateServiceAccess;
            mController = null;
        }
        #endregion

        #region Remote screen
        private void HandleOnRemoteScreen(object sender, RemoteScreenEventArgs args)
        {
            RunOnUiThread(() =>
            {
                if (!IsResumed)
                {
                    return;
                }
                mProgressBar.Visibility = ViewStates.Gone;
                mHasWriteAccess = args.HasWriteAccess;
                byte[] image = args.State == ResultState.Throttle ? null : args.ScreenShot;
                Bitmap bitmap = image == null || image.Length == 0 ? null : BitmapFactory.DecodeByteArray(image, 0, image.Length);
                if (bitmap != null)
                {
                    mRemoteView.SetImageBitmap(bitmap);
                }
                mRemoteView.Visibility = bitmap != null ? ViewStates.Visible : ViewStates.Gone;
                mNoImageText.Text = ServiceAccessStrings.ServiceAccess_Error_NoImage;
                mNoImageText.Visibility = bitmap != null ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        private void HandleRemoteViewTouch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action != MotionEventActions.Up || !mHasWriteAccess)
            {
                return;
            }
            if (CoreManager.Instance.Machine.IsMock)
            {
                ShowError(ServiceAccessStrings.ServiceAccess_Error_DemoMode);
                return;
            }
            mController.TouchScreen((int)e.Event.GetX(), (int)e.Event.GetY(), mRemoteView.Width, mRemoteView.Height);
        }
        #endregion

        #region Activation
        private void HandleActivateClicked(object sender, EventArgs e)
        {
            mProgressBar.Visibility = ViewStates.Visible;
            mController.ActivateServiceAccess(!mIsActivated);
        }

        private void HandleOnActivateServiceAccess(object sender, ActivateAccessEventArgs args)
        {
            RunOnUiThread(() =>
            {
                if (!IsResumed)
                {
                    return;
                }
                mProgressBar.Visibility = ViewStates.Gone;
                if (!args.IsSuccess)
                {
                    ShowError(CoreManager.Instance.Machine.IsMock ? ServiceAccessStrings.ServiceAccess_Error_DemoMode : ServiceAccessStrings.ServiceAccess_Error_FailActivate);
                    return;
                }
                mIsActivated = args.Activated;
                mActivateButton.ContentDescription = mIsActivated ? ServiceAccessStrings.ServiceAccess_Remote_DeActivate : ServiceAccessStrings.ServiceAccess_Remote_Activate;
            });
        }
        #endregion

        private void ShowError(string message)
        {
            ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, message, Strings.App_Dialog_Ok);
        }
    }
}
