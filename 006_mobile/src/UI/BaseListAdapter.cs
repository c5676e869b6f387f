/*
 * Flattens a list of sections, each an IListItem with an optional header row and item rows, into
 * the single position sequence an Android list view asks for. Each adapter callback first maps the
 * flat position through GetActualPosition to a section index and a row index, where -1 means the
 * header, and then delegates to that section. Header and row views get click handlers that check
 * enabled state again before forwarding the click to the section.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Runtime;
using System.Collections.Generic;
using VELSANIA.UI.Common.Controls;
using Android.Widget;

namespace VELSANIA.UI
{
	public class BaseListAdapter<TViewType> : BaseAdapter 
	{
		public List<IListItem> Datas { get; set; }
		public override int ViewTypeCount {
			get {
				// Android requires every GetItemViewType result to lie in 0..ViewTypeCount-1, so
				// section view types must map onto the members of the TViewType enum;
				// Enum.GetNames throws if TViewType is not an enum.
				return Enum.GetNames (typeof(TViewType)).Length;
			}
		}
		public override int Count {
			get {
				int count = 0;
				// Recomputed on every call; a section's TotalRowCount counts its header row too,
				// which is how GetActualPosition walks it.
				foreach (var item in Datas) {
					count += item.TotalRowCount;
				}
				return count;
			}
		}
		bool mEnabled = true;
		public bool Enabled {
			get {
				return mEnabled;
			}
			set {
				if (mEnabled != value) {
					mEnabled = value;
					NotifyDataSetChanged ();
				}
			}
		}
		bool mAllItemsEnabled = true;
		public bool AllItemsEnabled {
			get {
				return mAllItemsEnabled;
			}
			set {
				if (mAllItemsEnabled != value) {
					mAllItemsEnabled = value;
					NotifyDataSetChanged ();
				}
			}
		}
		protected Context Context { get; private set; }

		public BaseListAdapter (Context context)
		{
			Context = context;
			Datas = new List<IListItem> ();
		}

		public override int GetItemViewType (int position)
		{
			int section;
			int row;
			GetActualPosition (position, out section, out row);
			if (row == -1) {
				return Datas [section].GetHeaderViewType ();
			} else
				return Datas [section].GetItemViewType (row);
		}

		/// <summary>
		/// Walks the sections in order, with rowi as the flat position of each section's first row.
		/// With a headed section of TotalRowCount 4 followed by a headerless one of TotalRowCount
		/// 2, position 0 gives (0,-1), position 2 gives (0,1) and position 5 gives (1,1). A
		/// position at or past Count leaves both outputs at -1, and callers index Datas with the
		/// section, so positions must stay below Count.
		/// </summary>
		public void GetActualPosition (int position, out int section, out int row)
		{
			section = -1;
			row = -1;
			int seci = 0;
			int rowi = 0;
			for (int i = 0; i < Datas.Count; i++) {
				var item = Datas [i];
				if (rowi <= position && position < rowi + item.TotalRowCount) {
					if (item.HasHeader) {
						if (position == rowi) {
							section = seci;
							row = -1;
						} else {
							section = seci;
							row = position - rowi - 1;
						}
					} else {
						section = seci;
						row = position - rowi;
					}
					return;
				}
				rowi += item.TotalRowCount;
				seci++;
			}
		}

		public override bool AreAllItemsEnabled ()
		{
			return Enabled && AllItemsEnabled;
		}

		public override bool IsEnabled (int position)
		{
			int section;
			int row;
			GetActualPosition (position, out section, out row);
			return IsEnabled (position, section, row);
		}

		/// <summary>
		/// The click handlers call this with indices from the view holder. A section's
		/// IsAllRowEnabled overrides its header and row flags, and the adapter-wide Enabled
		/// overrides everything.
		/// </summary>
		protected bool IsEnabled (int position, int section, int row)
		{
			if (Enabled) {
				if (Datas [section].IsAllRowEnabled) {
					return true;
				} else {
					if (row == -1) {
						return Datas [section].IsHeaderEnabled;
					} else {
						return Datas [section].IsRowEnabled (position, section, row);
					}
				}
			} else {
				return false;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			int section;
			int row;
			GetActualPosition (position, out section, out row);
			if (row == -1) {
				return JavaTypeConverter.ToJavaObject<string> (Datas [section].Header);
			} else {
				return JavaTypeConverter.ToJavaObject<object> (Datas [section].Items [row]);
			}
		}

		public override long GetItemId (int position)
		{
			// The id is only the flat position, so it changes whenever sections change.
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int section;
			int row;
			GetActualPosition (position, out section, out row);
			if (row == -1) {
				// A recycled view keeps its subscribed handler, so that handler is removed before
				// it is added again; otherwise one click would fire the callback once for every
				// earlier bind.
				if (convertView != null) {
					convertView.Click -= HandleHeaderClick;
				}
				convertView	= Datas [section].GetHeaderView (Context, position, section, row, convertView, parent);
				convertView.Click += HandleHeaderClick;
			} else {
				if (convertView != null) {
					convertView.Click -= HandleRowClick;
				}
				convertView	= Datas [section].GetItemView (Context, position, section, row, convertView, parent);
				convertView.Click += HandleRowClick;
			}

			return convertView;
		}

		void HandleHeaderClick (object sender, EventArgs e)
		{
			var item = sender as View;
			var holder = item.Tag as BaseAdapterItemHolder;
			if (holder != null) {
				if (IsEnabled (holder.Position, holder.SectionIndex, holder.RowIndex)) {
					int section = holder.SectionIndex;
					Datas [section].OnHeaderClick (item, holder.Position, holder.SectionIndex);
				}
			}
		}

		void HandleRowClick (object sender, EventArgs e)
		{
			var item = sender as View;
			var holder = item.Tag as BaseAdapterItemHolder;
			if (holder != null) {
				if (IsEnabled (holder.Position, holder.SectionIndex, holder.RowIndex)) {
					int section = holder.SectionIndex;
					Datas [section].OnRowClick (item, holder.Position, holder.SectionIndex, holder.RowIndex);
				}
			}
		}
	}
}
