/*
 * Shows the plugins the server supports, with a name and version on each row. OnCreate reads every
 * ServerSupportedPluginsTable row from the server database once, but the list view does not exist
 * yet at that point. The adapter is therefore built in UpdateUiServerSupportedPlugins, which acts
 * only while the fragment is resumed and is called again from OnResume. A nested BaseAdapter
 * renders each row as two text views and reuses recycled rows through a holder kept in the view's
 * Tag.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	public class PluginVersionFragment : BaseFragment
	{
		private ListView mListView;
		private List<ServerSupportedPluginsTable> mServerSupportedPlugins;
		/// <summary>
		/// Guards the database read in OnCreate so it runs once per fragment instance.
		/// </summary>
		public bool IsLoaded { get; set; }

		public List<ServerSupportedPluginsTable> ServerSupportedPlugins
		{
			get
			{
				return mServerSupportedPlugins;
			}
			set
			{
				// The comparison is by reference: assigning the same list instance again does not
				// refresh the view, while a new list does.
				if (mServerSupportedPlugins != value)
				{
					mServerSupportedPlugins = value;
					UpdateUiServerSupportedPlugins();
				}
			}
		}

		/// <summary>
		/// ServerSupportedPluginsの取得・更新
		/// </summary>
		void UpdateUiServerSupportedPlugins()
		{
			// Updates made before the fragment resumes are skipped here and picked up by the call
			// in OnResume.
			if (this.IsResumed)
			{
				// Update UI of ServerSupportedPlugins.
				if (this.ServerSupportedPlugins != null && mListView != null)
				{
					var adapter = new PluginListAdapter(this.Context, this.ServerSupportedPlugins);
					mListView.Adapter = adapter;
				}
			}
		}

		/// <summary>
		/// Configured as a content page with a title and no side menus.
		/// </summary>
		public PluginVersionFragment()
		{
			this.HasLeftMenu = false;
			this.HasRightMenu = false;
			this.HasTitle = true;
			this.IsContentFragment = true;
		}

		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			if (!this.IsLoaded)
			{
				ServerSupportedPlugins = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ServerSupportedPluginsTable>();
				this.IsLoaded = true;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			View contentView = base.CreateView(inflater, viewGroup, bundle, Resource.Layout.plugin_version_view);

			// FindViewById searches every descendant of the returned view, so the list is found
			// even inside a wrapping layout.
			mListView = contentView.FindViewById<ListView>(Resource.Id.PluginVersion_ListView);

			InitializeTitleBar();

			return contentView;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

		/// <summary>
		/// Fragmentが画面に表示状態になった時
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();

			UpdateUiServerSupportedPlugins();
		}

		/// <summary>
		/// Fragmentが遷移（停止）する時
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
		}

		/// <summary>
		/// Fragment内の、TitleBarの初期化処理
		/// </summary>
		void InitializeTitleBar()
		{
			// The title bar icon and text are set after the view has been created.
			this.TitleBarIcon = Resource.Drawable.ic_menu_about;
			this.TitleBarTitle = Strings.PluginVersion_Title;
		}

		class PluginListAdapter : BaseAdapter
		{
			Context mContext;
			List<ServerSupportedPluginsTable> mDatas;

			public PluginListAdapter(Context context, List<ServerSupportedPluginsTable> datas)
			{
				this.mContext = context;
				this.mDatas = datas;
			}

			#region implemented abstract members of BaseAdapter

			public override Java.Lang.Object GetItem(int position)
			{
				// The .NET row is wrapped as a Java object to match the adapter's signature, and
				// GetView unwraps it again.
				return JavaTypeConverter.ToJavaObject(mDatas[position]);
			}

			public override long GetItemId(int position)
			{
				// Positions double as ids, so an id refers to whatever row sits at that position.
				return position;
			}

			class PluginInfoRowHolder : BaseAdapterItemHolder
			{
				public TextView TextTitle;
				public TextView TextContent;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				Java.Lang.Object item = GetItem(position);
                ServerSupportedPluginsTable plugin = JavaTypeConverter.ToNetObject<ServerSupportedPluginsTable>(item);

                PluginInfoRowHolder rowHolder;
				// A null convertView means no recycled row is available: one is inflated and its
				// text views are cached in a holder stored in Tag. Otherwise the stored holder is
				// reused, which avoids repeated FindViewById calls.
				if (convertView == null)
				{
                    convertView = LayoutInflater.From(mContext).Inflate(Resource.Layout.plugin_version_row_view, null);

					rowHolder = new PluginInfoRowHolder();
					rowHolder.RowIndex = position;

					// binds the child views of convertView
					rowHolder.TextTitle = convertView.FindViewById<TextView>(Resource.Id.PluginVersionRow_Txt_Title);
					rowHolder.TextContent = convertView.FindViewById<TextView>(Resource.Id.PluginVersionRow_Txt_Content);

					convertView.Tag = rowHolder;
				}
				else
				{
					rowHolder = (PluginInfoRowHolder)convertView.Tag;
					rowHolder.RowIndex = position;
				}

                // Update the UI of ListViewRows.

                rowHolder.TextTitle.Text = plugin.Name;
                rowHolder.TextContent.Text = plugin.Version;
 
				return convertView;
			}

			#endregion

			#region implemented abstract members of BaseAdapter

			public override int Count
			{
				get
				{
					// Counts the list given to the constructor; a new list on the fragment
					// produces a new adapter rather than changing this one.
					return mDatas.Count;
				}
			}

			#endregion
		}
	}
}
