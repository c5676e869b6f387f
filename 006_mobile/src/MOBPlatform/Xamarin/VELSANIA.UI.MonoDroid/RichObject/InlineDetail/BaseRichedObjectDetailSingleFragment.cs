using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.ConfigManager.Settings;
using VELSANIA.Core.Controller;
using VELSANIA.Core.Controller.Conversion;
using VELSANIA.Core.Controller.GridController.GridBaseSection;
using VELSANIA.Core.Controller.GridController.GridLocalSection;
using VELSANIA.Core.Controller.GridController.GridLocalSection.Sections;
using VELSANIA.Core.Controller.Request;
using VELSANIA.Core.Controller.Submittion;
using VELSANIA.Core.Controller.Submittion.Observers;
using VELSANIA.Core.Conversion;
using VELSANIA.Core.Error;
using VELSANIA.Core.Logs;
using VELSANIA.Core.Managers.DataController;
using VELSANIA.Core.Models.DataProvider;
using VELSANIA.Core.Provider.ObjectList;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.GridPresenter;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.RichObject;
using VELSANIA.Core.RichObject.GridPresenter;
using VELSANIA.Core.RichObject.GridSectionHelper;
using VELSANIA.Core.RichObject.RowFilter;
using VELSANIA.Core.RichObject.SortOrderHelper;
using VELSANIA.Core.Services;
using VELSANIA.Core.Services.Mob.Messages;
using VELSANIA.Core.States;
using VELSANIA.Core.Threading;
using VELSANIA.Core.User;
using VELSANIA.Core.Utils;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.Adapters;
using VELSANIA.UI.Main.Fragments;
using VELSANIA.UI.Main.Views;
using VELSANIA.UI.RichObject.ActionHelpers;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using Newtonsoft.Json.Linq;
using Org.Json;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    public abstract class BaseRichedObjectDetailSingleFragment : BaseRichedObjectDetailFragment
    {
        public interface IDetailPageSingleFragmentListener
        {
            void DataLoadingChanged(BaseRichedObjectDetailSingleFragment fragment);
            void PageScrollPositionChanged(int listTop, int listIndex);
        }

        #region Variables

        protected RecyclerView mRecyclerView;
        protected TextView mTxtLastUpdated;

        #endregion Variables

        #region Fragment Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        #endregion Fragment Methods
    }
}
