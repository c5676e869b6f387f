/*
 * A chip that shows one selected KeyInfoItem's display name, with a close button. InitView stores
 * the owning fragment and the item. A tap on the close button hands the item back to the
 * fragment's HandleOnCloseSelectedKeyInfo, which decides how it is removed.
 */
using System;

using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content;

using VELSANIA.Core;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.UI
{
	public class DashboardSearchSelectedView : LinearLayout
	{
		private Context mContext;
		private View mView;
		private DashboardSearchFragment mParent;

		private TextView mHeaderText;
		private ImageView mRemove;
		private KeyInfoItem mItem;

		public string Idx { get; set; }
		public KeyInfoItem Item => mItem;

		public DashboardSearchSelectedView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize (context);
		}

		void Initialize (Context context)
		{
			mContext = context;
			mView = LayoutInflater.From (context).Inflate (Resource.Layout.survey_search_selected_view, this, true);

			mHeaderText = mView.FindViewById<TextView> (Resource.Id.search_selected_keyvalue_name);
			mRemove = mView.FindViewById<ImageView> (Resource.Id.search_selected_close_button);
			mRemove.Click += HandleOnRemoveKeyValue;
		}

		/// <summary>
		/// The view does not remove itself; it only tells the fragment which item was closed.
		/// </summary>
		void HandleOnRemoveKeyValue (object sender, EventArgs e)
		{
			mParent.HandleOnCloseSelectedKeyInfo (mItem);
		}

		/// <summary>
		/// This must run before the close button is tapped, since the handler uses mParent and
		/// mItem.
		/// </summary>
		public void InitView(DashboardSearchFragment parent, KeyInfoItem item)
        {
			mParent = parent;
			mItem = item;
			Idx = item.Id;
			mHeaderText.Text = mItem.DisplayName;
        }
	}
}
