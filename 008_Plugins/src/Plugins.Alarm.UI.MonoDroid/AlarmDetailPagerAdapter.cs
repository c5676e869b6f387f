using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using VELSANIA.Plugins.Alarm.Core.Model;
using Common.Util;

namespace VELSANIA.Plugins.Alarm.UI
{
	/// <summary>
	/// Pager adapter for the alarm detail activity.
	/// </summary>
	public class AlarmDetailPagerAdapter : PagerAdapter
	{
		#region Variables
		/// <summary>
		/// The parent context object.
		/// </summary>
		Context mContext;

		/// <summary>
		/// The parent fragment.
		/// </summary>
		AlarmDetailFragment mParent;

		/// <summary>
		/// The pages data.
		/// </summary>
		List<AlarmDetailView> mPagesData;

		/// <summary>
		/// The fragment list.
		/// </summary>
		Dictionary<int, AlarmDetailPageView> mFragmentList;
		#endregion

		#region Events
		/// <summary>
		/// Delegate to the page scroll position changed event.
		/// </summary>
		internal event Action<int, int, int> PageScrollPositionChanged;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmDetailPagerAdapter"/> class.
		/// </summary>
		/// <param name="context">The parent context.</param>
		/// <param name="parent">The parent fragment.</param>
		public AlarmDetailPagerAdapter(Context context, AlarmDetailFragment parent)
		{
			mContext = context;
			mParent = parent;
			mPagesData = new List<AlarmDetailView>();
			mFragmentList = new Dictionary<int, AlarmDetailPageView>();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Adds the specified view to the page.
		/// </summary>
		/// <param name="pageData">The data for a given page.</param>
		public int Add(AlarmDetailView pageData)
		{
			mPagesData.Add(pageData);
			// Tells the pager to read Count again after the page list has changed.
			NotifyDataSetChanged();

			// Returns the index of the new page. For example, the third Add on an empty adapter
			// returns 2.
			return mPagesData.Count - 1;
		}

		/// <summary>
		/// Removes all.
		/// </summary>
		public void ClearAll()
		{
			// Only the page data is cleared. Views recorded in mFragmentList stay there until
			// DestroyItem or InstantiateItem removes them.
			mPagesData.Clear();
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="position">Position.</param>
		public AlarmDetailView GetItem(int position)
		{
			return mPagesData[position];
		}

		/// <summary>
		/// Create the page for the given <code>position</code>.  The adapter is responsible
		/// for adding the view to the container given here.
		/// </summary>
		/// <param name="pager">Pager.</param>
		/// <param name="position">Position.</param>
		public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
		{
			AlarmDetailPageView view;

			// Dictionary.Add below throws on a duplicate key, so any view already recorded for
			// this position is dropped first. Its handlers are detached so it no longer raises
			// events into this adapter.
			if (mFragmentList.ContainsKey(position))
			{
				var oldView = mFragmentList[position];
				oldView.AlarmAcknowledged -= HandleAlarmAcknowledged;
				oldView.PageScrollPositionChanged -= HandlePageScrollPositionChanged;
				mFragmentList.Remove(position);
			}
			
			view = new AlarmDetailPageView(mContext, null);
			view.Position = position;
			// The position must be below Count, or the list indexer throws.
			view.Alarm = mPagesData[position];

			view.AlarmAcknowledged += HandleAlarmAcknowledged;
			view.PageScrollPositionChanged += HandlePageScrollPositionChanged;

			// The adapter adds the view to the pager itself. The view is also returned as the page
			// key, which IsViewFromObject relies on.
			pager.AddView(view);
			mFragmentList.Add(position, view);

			return view;
		}

		void HandleAlarmAcknowledged(object sender, AcknowledgeAlarmEventArgs e)
		{
			var position = (sender as AlarmDetailPageView).Position;
			// Writes the acknowledged alarm back into the page data, so a page rebuilt later at
			// this position shows it. The bound check skips the write when the list was cleared or
			// shortened while the page was still alive.
			if (mPagesData.Count > position)
			{
				mPagesData[position] = e.Alarm;
			}
		}

		void HandlePageScrollPositionChanged(int position, int x, int y)
		{
			if (PageScrollPositionChanged != null)
			{
				PageScrollPositionChanged(position, x, y);
			}
		}

		/// <summary>
		/// Remove a page.
		/// </summary>
		/// <param name="collection">Collection.</param>
		/// <param name="position">Position.</param>
		/// <param name="view">View.</param>
		public override void DestroyItem(ViewGroup collection, int position, Java.Lang.Object view)
		{
			((AlarmDetailPageView)view).AlarmAcknowledged -= HandleAlarmAcknowledged;
			((AlarmDetailPageView)view).PageScrollPositionChanged -= HandlePageScrollPositionChanged;
			((AlarmDetailPageView)view).Unload();
			collection.RemoveView((View)view);

			if (mFragmentList.ContainsKey(position))
			{
				mFragmentList.Remove(position);
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Return the number of views available.
		/// </summary>
		/// <value>The count.</value>
		public override int Count
		{
			get
			{
				return mPagesData.Count;
			}
		}

		/// <summary>
		/// Restores the state.
		/// </summary>
		/// <param name="p0">P0.</param>
		/// <param name="p1">P1.</param>
		public override void RestoreState(IParcelable p0, Java.Lang.ClassLoader p1)
		{
		}

		/// <summary>
		/// Saves the state.
		/// </summary>
		/// <returns>The state.</returns>
		public override IParcelable SaveState() 
		{ 
			// No state is saved and RestoreState does nothing, so pages are always rebuilt from
			// mPagesData.
			return null;
		}

		/// <summary>
		/// Determines whether the view from object
		/// </summary>
		/// <returns><c>true</c> if is view from object the specified view obj; otherwise, <c>false</c>.</returns>
		/// <param name="view">View.</param>
		/// <param name="obj">Object.</param>
		public override bool IsViewFromObject(View view, Java.Lang.Object obj)
		{
			// Reference comparison is enough because InstantiateItem returns the page view itself
			// as the key.
			return view == obj;
		}

		/// <summary>
		/// Sets the position the scroll.
		/// </summary>
		/// <param name="position">The page position.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void SetScrollPosition(int position, int x, int y)
		{
			// Only pages that are currently instantiated are scrolled. Other positions are
			// ignored.
			if (mFragmentList.ContainsKey(position))
			{
				mFragmentList[position].SetScrollPosition(x, y);
			}
		}
		#endregion
	}
}
