// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// adapter views. A list asks its adapter for Count and GetView when the adapter is set and on NotifyDataSetChanged (on
// the next turn of the main queue, as a layout pass) and keeps every item view as a child, so the phone can print and
// tap them; a tap on a row that does not handle it itself is the list's ItemClick.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget {
    public interface IAdapter : IJavaObject {
        int Count { get; }
        Java.Lang.Object GetItem( int position );
        long GetItemId( int position );
        View GetView( int position, View convertView, ViewGroup parent );
        int GetItemViewType( int position );
    }

    public interface IListAdapter : IAdapter {
        bool IsEnabled( int position );
    }

    public interface IExpandableListAdapter : IJavaObject {
        int GroupCount { get; }
        int GetChildrenCount( int groupPosition );
        View GetGroupView( int groupPosition, bool isExpanded, View convertView, ViewGroup parent );
        View GetChildView( int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent );
    }

    public abstract class AdapterView : ViewGroup {
        public AdapterView( Context context ) : base( context ) { }
        public AdapterView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public virtual int FirstVisiblePosition => 0;
        public virtual int LastVisiblePosition => ChildCount - 1;
        public virtual void SetSelection( int position ) { }

        public virtual bool PerformItemClick( View view, int position, long id ) {
            ItemClick?.Invoke( this, new ItemClickEventArgs( this, view, position, id ) );
            return ItemClick != null;
        }

        public class ItemClickEventArgs : EventArgs {
            internal ItemClickEventArgs( AdapterView parent, View view, int position, long id ) {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }
            public int Position { get; }
            public View View { get; }
            public AdapterView Parent { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter {
        public AdapterView( Context context ) : base( context ) { }
        public AdapterView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }
        public abstract T Adapter { get; set; }
    }

    public abstract class AbsListView : AdapterView<IListAdapter> {
        readonly HashSet<int> checkedItems = new HashSet<int>();
        readonly List<int> rowTypes = new List<int>();
        IListAdapter adapter;
        bool layoutPending;

        public AbsListView( Context context ) : base( context ) { }
        public AbsListView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }

        public override IListAdapter Adapter {
            get => adapter;
            set {
                if( adapter is BaseAdapter old ) {
                    old.Changed -= RequestLayout;
                }
                adapter = value;
                if( adapter is BaseAdapter now ) {
                    now.Changed += RequestLayout;
                }
                checkedItems.Clear();
                rowTypes.Clear(); // as Android, a new adapter gets no rows of the old one to recycle
                RequestLayout();
            }
        }

        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }

        internal void RequestLayout() {
            if( !layoutPending ) {
                layoutPending = true;
                Android.OS.Looper.Post( () => {
                    layoutPending = false;
                    Populate();
                } );
            }
        }

        // As Android recycles rows: the row that stood at a position is the convertView of the item now there, if of its type.
        internal virtual void Populate() {
            var old = Children.ToList();
            var oldTypes = rowTypes.ToList();
            RemoveAllViews();
            rowTypes.Clear();
            for( int i = 0; i < (adapter?.Count ?? 0); i++ ) {
                int type = adapter.GetItemViewType( i );
                var convert = i < oldTypes.Count && oldTypes[i] == type ? old[i] : null;
                AddView( adapter.GetView( i, convert, this ), -1, null );
                rowTypes.Add( type );
            }
        }

        internal virtual int PositionOf( View row ) => IndexOf( row );
        internal int IndexOf( View row ) => Children.ToList().IndexOf( row );

        public override bool OnTouchEvent( MotionEvent e ) {
            if( e.Action == MotionEventActions.Up && Enabled ) {
                var row = e.Target;
                while( row != null && row.ParentGroup != this ) {
                    row = row.ParentGroup;
                }
                int position = row == null ? -1 : PositionOf( row );
                if( position >= 0 && (adapter?.IsEnabled( position ) ?? true) ) {
                    PerformItemClick( row, position, adapter?.GetItemId( position ) ?? position );
                }
            }
            return true;
        }

        public override bool PerformItemClick( View view, int position, long id ) {
            if( ChoiceMode == ChoiceMode.Single ) {
                checkedItems.Clear();
                checkedItems.Add( position );
            }
            return base.PerformItemClick( view, position, id );
        }

        public virtual ChoiceMode ChoiceMode { get; set; }
        public virtual void ClearChoices() => checkedItems.Clear();
        internal bool IsItemChecked( int position ) => checkedItems.Contains( position );

        public virtual void SetItemChecked( int position, bool value ) {
            if( ChoiceMode == ChoiceMode.Single && value ) {
                checkedItems.Clear();
            }
            if( value ) {
                checkedItems.Add( position );
            }
            else {
                checkedItems.Remove( position );
            }
        }

        public virtual int PointToPosition( int x, int y ) => -1;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public class ScrollStateChangedEventArgs : EventArgs {
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView {
        public ListView( Context context ) : base( context ) { }
        public ListView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }

        public virtual void SetSelectionFromTop( int position, int y ) => SetSelection( position );
    }

    // Rows are the groups, each followed by its children when expanded; a tap on a group row expands or collapses it.
    public class ExpandableListView : ListView {
        readonly HashSet<int> expanded = new HashSet<int>();
        readonly List<(int group, int child)> rows = new List<(int, int)>();

        public ExpandableListView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }

        public virtual IExpandableListAdapter ExpandableListAdapter { get; private set; }

        public virtual void SetAdapter( IExpandableListAdapter adapter ) {
            ExpandableListAdapter = adapter;
            expanded.Clear();
            RequestLayout();
        }

        public virtual bool IsGroupExpanded( int groupPosition ) => expanded.Contains( groupPosition );

        internal override void Populate() {
            if( ExpandableListAdapter == null ) {
                base.Populate();
                return;
            }
            RemoveAllViews();
            rows.Clear();
            var a = ExpandableListAdapter;
            for( int g = 0; g < a.GroupCount; g++ ) {
                rows.Add( (g, -1) );
                AddView( a.GetGroupView( g, IsGroupExpanded( g ), null, this ), -1, null );
                int n = IsGroupExpanded( g ) ? a.GetChildrenCount( g ) : 0;
                for( int c = 0; c < n; c++ ) {
                    rows.Add( (g, c) );
                    AddView( a.GetChildView( g, c, c == n - 1, null, this ), -1, null );
                }
            }
        }

        public override bool PerformItemClick( View view, int position, long id ) {
            if( ExpandableListAdapter != null && position < rows.Count && rows[position].child < 0 ) {
                int g = rows[position].group;
                if( !expanded.Remove( g ) ) {
                    expanded.Add( g );
                }
                Populate();
                return true;
            }
            return base.PerformItemClick( view, position, id );
        }
    }

    public enum ScrollState {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2
    }

    public enum ChoiceMode {
        None = 0,
        Single = 1
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter {
        internal event Action Changed;

        public BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem( int position );
        public abstract long GetItemId( int position );
        public abstract View GetView( int position, View convertView, ViewGroup parent );

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        public virtual int GetItemViewType( int position ) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool IsEnabled( int position ) => true;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool HasStableIds => false;
    }

    public abstract class BaseAdapter<T> : BaseAdapter {
        public BaseAdapter() { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem( int position ) => Java.Lang.Object.Box( this[position] );
    }

    // Item views: the given layout (or a plain TextView) with the item's text in its first TextView.
    public class ArrayAdapter : BaseAdapter {
        readonly Context context;
        readonly int resource;
        internal readonly List<object> Items = new List<object>();

        public ArrayAdapter( Context context, int textViewResourceId ) {
            this.context = context;
            resource = textViewResourceId;
        }

        public override int Count => Items.Count;
        public override Java.Lang.Object GetItem( int position ) => Java.Lang.Object.Box( Items[position] );
        public override long GetItemId( int position ) => position;

        public override View GetView( int position, View convertView, ViewGroup parent ) {
            var view = convertView ?? (Android.Content.Res.AppResources.Name( "Layout", resource ) != null
                ? LayoutInflater.From( context ).Inflate( resource, parent, false )
                : new TextView( context ));
            if( view.Find( v => v is TextView ) is TextView text ) {
                text.Text = Items[position]?.ToString();
            }
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter {
        public ArrayAdapter( Context context, int textViewResourceId ) : base( context, textViewResourceId ) { }
        public ArrayAdapter( Context context, int textViewResourceId, IList<T> objects ) : base( context, textViewResourceId ) { Items.AddRange( objects.Cast<object>() ); }
        public ArrayAdapter( Context context, int textViewResourceId, T[] objects ) : base( context, textViewResourceId ) { Items.AddRange( objects.Cast<object>() ); }
    }

    // Binds each map's `from` keys to the `to` views of the item layout (text views get the value's text).
    public class SimpleAdapter : BaseAdapter {
        readonly Context context;
        readonly IList<IDictionary<string, object>> data;
        readonly int resource;
        readonly string[] from;
        readonly int[] to;

        public SimpleAdapter( Context context, IList<IDictionary<string, object>> data, int resource, string[] from, int[] to ) {
            this.context = context;
            this.data = data;
            this.resource = resource;
            this.from = from;
            this.to = to;
        }

        public IViewBinder ViewBinder { get; set; }

        public override int Count => data.Count;
        public override Java.Lang.Object GetItem( int position ) => Java.Lang.Object.Box( data[position] );
        public override long GetItemId( int position ) => position;

        public override View GetView( int position, View convertView, ViewGroup parent ) {
            var view = convertView ?? LayoutInflater.From( context ).Inflate( resource, parent, false );
            for( int i = 0; i < to.Length && i < from.Length; i++ ) {
                var target = view.FindViewById( to[i] );
                data[position].TryGetValue( from[i], out var value );
                if( target == null || ViewBinder != null && ViewBinder.SetViewValue( target, Java.Lang.Object.Box( value ), value?.ToString() ?? "" ) ) {
                    continue;
                }
                if( target is TextView text ) {
                    text.Text = value?.ToString() ?? "";
                }
                else if( target is ImageView image && value is int res ) {
                    image.SetImageResource( res );
                }
            }
            return view;
        }

        public interface IViewBinder : IJavaObject {
            bool SetViewValue( View view, Java.Lang.Object data, string textRepresentation );
        }
    }
}
