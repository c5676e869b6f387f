/*
 * Abstract single-page variant of the inline detail fragment. It adds a listener contract for
 * loading and scroll changes, plus protected RecyclerView and last-updated label fields for
 * subclasses. Its OnCreate and OnCreateView only defer to the base, so restoring RequestId and
 * ParentId and registering the listener still happen there.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using Newtonsoft.Json.Linq;
using Org.Json;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    public abstract class BaseRichedObjectDetailSingleFragment : BaseRichedObjectDetailFragment
    {
        /// <summary>
        /// Nothing in this class calls this interface; it defines what a host is told about loading
        /// changes and the list's scroll position.
        /// </summary>
        public interface IDetailPageSingleFragmentListener
        {
            void DataLoadingChanged(BaseRichedObjectDetailSingleFragment fragment);
            void PageScrollPositionChanged(int listTop, int listIndex);
        }

        #region Variables

        /// <summary>
        /// Neither view field is assigned here; subclasses set them.
        /// </summary>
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
