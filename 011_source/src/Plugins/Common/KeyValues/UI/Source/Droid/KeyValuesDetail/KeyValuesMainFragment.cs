using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.LeftMenu;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    /// <summary>
    /// The display groups of a key-value category (the first screen of Climate and Layer); a group opens its detail
    /// screen. The right menu switches the advanced key values.
    /// </summary>
    public abstract class KeyValuesMainFragment<TRightMenuViewType> : BaseFragment
    {
        private readonly string mCategory;
        private readonly int mLayoutId;
        private readonly int mListId;
        private readonly int mProgressBarId;
        private readonly int mRowLayoutId;

        private KeyValuesMainController mController;
        private ListView mList;
        private ProgressBar mProgressBar;
        private List<string> mDisplayGroups = new List<string>();

        protected KeyValuesMainFragment(string category, int layoutId, int listId, int progressBarId, int rowLayoutId)
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;

            mCategory = category;
            mLayoutId = layoutId;
            mListId = listId;
            mProgressBarId = progressBarId;
            mRowLayoutId = rowLayoutId;
        }

        public abstract bool IsShowAdvanced { get; }

        protected abstract string UnableToConnectText { get; }

        protected abstract void SaveShowAdvanced(bool isShowAdvanced);

        protected abstract BaseFragment CreateDetailFragment(string displayGroup);

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            mController = new KeyValuesMainController(mCategory);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            var rootView = CreateView(inflater, viewGroup, bundle, mLayoutId);
            mProgressBar = rootView.FindViewById<ProgressBar>(mProgressBarId);
            mList = rootView.FindViewById<ListView>(mListId);
            return rootView;
        }

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            return new LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            return new KeyValuesSummaryRightMenuFragment<TRightMenuViewType>(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            mController.OnKeyInfoData += HandleOnKeyInfoData;
            mList.ItemClick += HandleListItemClick;
            LoadDisplayGroups();
        }

        public override void OnPause()
        {
            base.OnPause();
            mController.CancelRequests();
            mController.OnKeyInfoData -= HandleOnKeyInfoData;
            mList.ItemClick -= HandleListItemClick;
        }

        public void SetShowAdvanced(bool isShowAdvanced)
        {
            if (IsShowAdvanced != isShowAdvanced)
            {
                SaveShowAdvanced(isShowAdvanced);
                LoadDisplayGroups();
            }
        }

        private void LoadDisplayGroups()
        {
            mProgressBar.Visibility = ViewStates.Visible;
            mController.CancelRequests();
            mController.GetAllKeyInfo(IsShowAdvanced ? KeyInfoLevel.Advanced : KeyInfoLevel.Basic);
        }

        private void HandleOnKeyInfoData(object sender, KeyInfoEventArgs args)
        {
            if (args.IsCancelled)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                mProgressBar.Visibility = ViewStates.Gone;
                if (args.HasError)
                {
                    ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, UnableToConnectText, Strings.App_Dialog_Ok);
                }

                var category = args.KeyInfoData.Categories.FirstOrDefault(c => c.Name == mCategory);
                mDisplayGroups = category == null ? new List<string>() : category.Groups.Select(g => g.DisplayName).ToList();
                mList.Adapter = new ArrayAdapter<string>(Context, mRowLayoutId, mDisplayGroups);
            });
        }

        private void HandleListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ParentActivity.SwitchContent(CreateDetailFragment(mDisplayGroups[e.Position]), BaseSlidingActivity.EChangeFragmentType.Detail);
        }
    }
}
