using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// A list of items to tick: a tap ticks or unticks its row, keeping at least Min ticked.
	/// </summary>
	public class ListAdapter<T> : BaseAdapter
	{
		private readonly Context mContext;
		private readonly List<ListItemSelectable<T>> mItems;

		public ListAdapter(Context context, List<ListItemSelectable<T>> items)
		{
			mContext = context;
			mItems = items;
		}

		public int Min { get; set; }

		public override int Count
		{
			get { return mItems.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return JavaTypeConverter.ToJavaObject(mItems[position]);
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = mItems[position];
			var row = new CheckedTextView(mContext) { Text = item.Caption, Checked = item.IsSelected };
			row.Click += (sender, e) =>
			{
				if (!item.IsSelected || mItems.Count(other => other.IsSelected) > Min)
				{
					item.IsSelected = !item.IsSelected;
					NotifyDataSetChanged();
				}
			};
			return row;
		}
	}
}
