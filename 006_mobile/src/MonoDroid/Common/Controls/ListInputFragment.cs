using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// An input that picks items of a list: between Min and Max of them (Max -1: any number; Max 1: one, a tap selects
	/// it). The items come from Initialize.
	/// </summary>
	public abstract class ListInputFragment<T> : BaseInputFragment
	{
		private ListView mListView;
		private ItemAdapter mAdapter;

		public int Min { get; set; }

		public int Max { get; set; } = -1;

		public bool IsInitialized { get; private set; }

		public List<ListItemSelectable<T>> Value { get; private set; } = new List<ListItemSelectable<T>>();

		public void Initialize(List<ListItemSelectable<T>> items)
		{
			Value = items;
			IsInitialized = true;
			UpdateIsValid();
			RunOnUiThread(() => mAdapter?.NotifyDataSetChanged());
		}

		public static string GetFormattedListDisplayValue(IEnumerable<ListItemSelectable<T>> items)
		{
			return string.Join(", ", items.Where(item => item.IsSelected).Select(item => item.Caption));
		}

		public override string GetNewValue()
		{
			return string.Join(",", Value.Where(item => item.IsSelected).Select(item => item.Id));
		}

		public override string GetNewDisplayValue()
		{
			return GetFormattedListDisplayValue(Value);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.list_input_fragment);
			mAdapter = new ItemAdapter(this);
			mListView = view.FindViewById<ListView>(Resource.Id.list);
			mListView.Adapter = mAdapter;
			mListView.ItemClick += HandleItemClick;
			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			mListView.ItemClick -= HandleItemClick;
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var item = Value[e.Position];
			if (Max == 1)
			{
				bool select = !item.IsSelected || Min == 1;
				Value.ForEach(other => other.IsSelected = false);
				item.IsSelected = select;
			}
			else if (item.IsSelected || Max < 0 || Value.Count(other => other.IsSelected) < Max)
			{
				item.IsSelected = !item.IsSelected;
			}
			UpdateIsValid();
			mAdapter.NotifyDataSetChanged();
		}

		private void UpdateIsValid()
		{
			int count = Value.Count(item => item.IsSelected);
			IsValid = count >= Min && (Max < 0 || count <= Max);
		}

		private class ItemAdapter : BaseAdapter
		{
			private readonly ListInputFragment<T> mFragment;

			public ItemAdapter(ListInputFragment<T> fragment)
			{
				mFragment = fragment;
			}

			public override int Count
			{
				get { return mFragment.Value.Count; }
			}

			public override Java.Lang.Object GetItem(int position)
			{
				return JavaTypeConverter.ToJavaObject(mFragment.Value[position]);
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var item = mFragment.Value[position];
				var row = convertView as CheckedTextView ?? new CheckedTextView(parent.Context);
				row.Text = string.IsNullOrEmpty(item.SubCaption) ? item.Caption : item.Caption + "\n" + item.SubCaption;
				row.Checked = item.IsSelected;
				return row;
			}
		}
	}
}
