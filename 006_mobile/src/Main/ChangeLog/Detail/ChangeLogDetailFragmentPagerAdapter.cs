/*
 * Feeds a ViewPager with one detail page per change record in PagesData. GetItem asks the UI
 * plugin named by each record's UIPluginType for a page and falls back to
 * NullChangeLogDetailPageFragment when no page comes back. InstantiateItem and DestroyItem keep
 * mCurrentFragments, a map from position to live page, which CurrentPage, CanUpdate and Remove use
 * to push state into existing pages. Remove and GetItemPosition work together: pages at or after a
 * removed index get Position -2, and GetItemPosition then reports them as PositionNone so the
 * pager rebuilds them from the shifted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Support.V4.App;

using Common.Util;
using VELSANIA.Core;
using Common.Plugins;
using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog.Detail
{
    public class ChangeLogDetailFragmentPagerAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// Used only to reach the UI thread when the page list changes.
        /// </summary>
        ChangeLogDetailFragment mParent;

        Dictionary<int, BaseChangeLogDetailPageFragment> mCurrentFragments;

        /**
         * This needs to be initialized
         */
        private List<MasterChangesTable> mPagesData;

        /// <summary>
        /// Moving the current page clears IsCurrentPage on the old page's fragment and sets it on
        /// the new one. A page that has not been instantiated yet only causes a warning log.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return mCurrentPage;
            }
            set
            {
                if (mCurrentPage != value)
                {
                    if (mCurrentFragments != null && mCurrentFragments.ContainsKey(mCurrentPage))
                    {
                        BaseChangeLogDetailPageFragment currFrag = mCurrentFragments[mCurrentPage];
                        currFrag.IsCurrentPage = false;
                    }
                    mCurrentPage = value;
                    if (mCurrentFragments != null && mCurrentFragments.ContainsKey(mCurrentPage))
                    {
                        BaseChangeLogDetailPageFragment currFrag = mCurrentFragments[mCurrentPage];
                        currFrag.IsCurrentPage = true;
                    }
                    else
                    {
                        D.LogW("Current page loaded but not in the current fragment list? " + mCurrentPage);
                    }
                }
            }
        }

        /**
         * Set to true to allow changes.  Change this to alter the behavior
         * of the setpoints
         */
        private bool mCanUpdate = true;
        /// <summary>
        /// A change is pushed to every page currently in the map. Pages created later receive the
        /// value through GetItem.
        /// </summary>
        public bool CanUpdate
        {
            get
            {
                return mCanUpdate;
            }
            set
            {
                if (mCanUpdate != value)
                {
                    mCanUpdate = value;
                    foreach (var item in mCurrentFragments)
                    {
                        item.Value.CanUpdate = mCanUpdate;
                    }
                }
            }
        }

        /**
         * Grab the data for all pages currently being checked
         */
        public List<MasterChangesTable> PagesData
        {
            get
            {
                return mPagesData;
            }
            // Assigning a different list refreshes the pager. Changing the same list in place does
            // not.
            set
            {
                if (mPagesData != value)
                {
                    mPagesData = value;
                    UpdateUiPagesData();
                }
            }
        }

        /*
		 * Manages the data that needs to be saved per
		 * fragment
		 */
        FragmentsManagedDataManager FragmentsManagedDataManager { get; set; }

        /// <summary>
        /// Starts at -2, a value no page index can have, so the first real assignment always runs
        /// the setter's logic.
        /// </summary>
        private int mCurrentPage = -2;

        public ChangeLogDetailFragmentPagerAdapter(ChangeLogDetailFragment parent)
          : base(parent.ChildFragmentManager)
        {
            mParent = parent;
            mPagesData = new List<MasterChangesTable>();
            mCurrentFragments = new Dictionary<int, BaseChangeLogDetailPageFragment>();
            FragmentsManagedDataManager = parent.ChildFragmentsManagedDataManager;
        }

        /// <summary>
        /// Does nothing when page is not below Count. After removal, CurrentPage is moved to Count
        /// only when it is greater than Count.
        /// </summary>
        public void Remove(int page)
        {
            if (mPagesData.Count > page)
            {
                mPagesData.RemoveAt(page);

                //Modify the current page pushing it back to the new correct amount
                if (mPagesData.Count > 0)
                {
                    if (CurrentPage > mPagesData.Count)
                    {
                        CurrentPage = mPagesData.Count;
                    }
                }

                //updates the positions of everything from this point on.
                //updates both the visible fragments and the fragment map
                for (int i = 0; i < mCurrentFragments.Keys.Count; i++)
                {
                    int key = mCurrentFragments.Keys.ElementAt(i);
                    BaseChangeLogDetailPageFragment obj = mCurrentFragments[key];
                    if (obj.Position < page)
                    {
                        //don't do anything
                    }
                    else if (obj.Position > page)
                    {
                        obj.Position = -2;
                    }
                    else
                    {
                        //Can't shift this page number, it's gone.  Set
                        //the position to none so the adapter will know to
                        //destroy this instance
                        obj.Position = -2;
                    }
                }

                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The base may return a restored fragment or one made by GetItem. Either way it is
        /// recorded under this position, replacing any earlier entry.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Java.Lang.Object item = base.InstantiateItem(container, position);

            BaseChangeLogDetailPageFragment frag = item as BaseChangeLogDetailPageFragment;

            if (mCurrentFragments.ContainsKey(position))
            {
                mCurrentFragments.Remove(position);
            }
            mCurrentFragments.Add(position, frag);
            return item;
        }

        /// <summary>
        /// Forwards to the base only when the position is tracked and the given fragment is one of
        /// the tracked values. Otherwise the call is ignored and the base is not told.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            if (mCurrentFragments.ContainsKey(position))
            {
                BaseChangeLogDetailPageFragment frag = obj as BaseChangeLogDetailPageFragment;

                //Try to remove it, currently being told to destroy something that we don't think is 
                //in our index
                if (mCurrentFragments.ContainsValue(frag))
                {
                    mCurrentFragments.Remove(position);
                }
                else
                {
                    return;
                }

                base.DestroyItem(container, position, obj);
            }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            BaseFragment returnValue = null;
            // A live page already tracked at this position is reused instead of building a new
            // one.
            if (mCurrentFragments.ContainsKey(position))
            {
                returnValue = mCurrentFragments[position];
            }
            else
            {
                //check the position that we're being instructed to create
                if (position >= 0 && position < mPagesData.Count)
                {
                    MasterChangesTable changes = mPagesData[position];
                    // A record without an Id gives objId -1.
                    int objId = changes.Id.HasValue ? changes.Id.Value : -1;


                    //This record happens to be pertinent to the page that we're 
                    //instructed to create (it's always the next fragment in the 
                    //list when swiping)
                    if (!string.IsNullOrEmpty(changes.UIPluginType))
                    {
                        if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(changes.UIPluginType))
                        {
                            // The registered plugin must implement IUISyncChangesPlugin; any other
                            // plugin type leaves returnValue null, so the fallback page is used.
                            IUISyncChangesPlugin plugin = CoreManager.Instance.PluginHost.Plugins[changes.UIPluginType] as IUISyncChangesPlugin;

                            if (plugin != null)
                            {
                                returnValue = plugin.GetChangeLogDetailPage(mPagesData[position], position, position == CurrentPage, CanUpdate);
                                if (returnValue == null)
                                {
                                    returnValue = NullChangeLogDetailPageFragment.NewInstance(objId, position, position == CurrentPage, CanUpdate);
                                }
                                returnValue.FragmentsManagedDataManager = FragmentsManagedDataManager;
                            }
                        }
                    }
                    if (returnValue == null)
                    {
                        returnValue = NullChangeLogDetailPageFragment.NewInstance(objId, position, position == CurrentPage, CanUpdate);
                        returnValue.FragmentsManagedDataManager = FragmentsManagedDataManager;
                    }
                }
                else
                {
                    // Out-of-range positions still get a page, with objectId -1. For example,
                    // asking for position 3 of a three-record list gives an empty fallback page.
                    returnValue = NullChangeLogDetailPageFragment.NewInstance(-1, position, position == CurrentPage, CanUpdate);
                    returnValue.FragmentsManagedDataManager = FragmentsManagedDataManager;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Before answering, the page's ObjectId is resynced from the list. Any position between 0
        /// and Count-1 is kept, and -2 or any position past the list's end returns PositionNone,
        /// which makes the pager destroy that page.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object item)
        {
            IChangeLogDetailPage frag = item as IChangeLogDetailPage;

            //Correct the frag if it's somehow out of sync
            if (frag.Position >= 0 && frag.Position < mPagesData.Count)
            {
                MasterChangesTable changes = mPagesData[frag.Position];
                int objId = changes.Id.HasValue ? changes.Id.Value : -1;

                frag.ObjectId = objId;
            }

            int fragPosition = frag.Position;
            if (fragPosition >= 0 && fragPosition < mPagesData.Count)
            {
                return fragPosition;
            }

            return PositionNone;
        }

        private void UpdateUiPagesData()
        {
            // Posted through the parent fragment because the pager expects adapter change
            // notifications on the UI thread.
            mParent.RunOnUiThread(() =>
            {
                NotifyDataSetChanged();
            });
        }

        public override int Count
        {
            get
            {
                return mPagesData.Count;
            }
        }
    }
}
