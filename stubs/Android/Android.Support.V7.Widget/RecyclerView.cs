// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// RecyclerView lays out every item (GetItemViewType, OnCreateViewHolder, OnBindViewHolder, reusing holders of the same
// type) on the next turn of the main queue after SetAdapter / Notify*; the item views are its children. Layout managers
// and decorations keep their settings only; the touch helper moves a row whose drag the app started (the phone's drag).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget {
    public class RecyclerView : ViewGroup {
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;
        LayoutManager layout;
        bool pending;

        public RecyclerView( Context context ) : base( context ) { }
        public RecyclerView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }

        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }

        public virtual void SetLayoutManager( LayoutManager layout ) {
            this.layout = layout;
            if( layout != null ) {
                layout.Recycler = this;
            }
            RequestLayout();
        }

        public virtual LayoutManager GetLayoutManager() => layout;

        public virtual void SetAdapter( Adapter adapter ) {
            if( this.adapter != null ) {
                this.adapter.Recycler = null;
            }
            this.adapter = adapter;
            holders.Clear();
            RemoveAllViews();
            if( adapter != null ) {
                adapter.Recycler = this;
            }
            RequestLayout();
        }

        internal Adapter CurrentAdapter => adapter;
        internal Helper.ItemTouchHelper TouchHelper { get; set; }
        internal ViewHolder HolderAt( int position ) => position >= 0 && position < holders.Count ? holders[position] : null;

        public virtual void AddItemDecoration( ItemDecoration decor ) { }
        public virtual int ComputeHorizontalScrollOffset() => ScrollX;
        public virtual int ComputeVerticalScrollOffset() => ScrollY;
        public virtual int GetChildAdapterPosition( View child ) => holders.FirstOrDefault( h => h.ItemView == child )?.AdapterPosition ?? -1;
        public virtual void OffsetChildrenHorizontal( int dx ) { }
        public virtual void OffsetChildrenVertical( int dy ) { }

        internal void RequestLayout() {
            if( !pending ) {
                pending = true;
                Android.OS.Looper.Post( Populate );
            }
        }

        // Without a layout manager nothing is laid out, as on Android.
        internal void Populate() {
            pending = false;
            var pool = holders.ToList();
            holders.Clear();
            RemoveAllViews();
            if( adapter == null || layout == null ) {
                return;
            }
            for( int i = 0; i < adapter.ItemCount; i++ ) {
                int type = adapter.GetItemViewType( i );
                var holder = pool.FirstOrDefault( h => h.ItemViewType == type );
                if( holder != null ) {
                    pool.Remove( holder );
                }
                else {
                    holder = adapter.OnCreateViewHolder( this, type );
                    holder.ItemViewType = type;
                }
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder( holder, i );
                holders.Add( holder );
                holder.ItemView.ParentGroup?.RemoveView( holder.ItemView );
                AddView( holder.ItemView, -1, null );
            }
        }

        public abstract class ViewHolder : Java.Lang.Object {
            public ViewHolder( View itemView ) { ItemView = itemView; }
            public View ItemView { get; set; }
            public int AdapterPosition { get; internal set; } = -1;
            internal int ItemViewType { get; set; }
        }

        public abstract class Adapter : Java.Lang.Object {
            public Adapter() { }

            internal RecyclerView Recycler { get; set; }

            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder( ViewHolder holder, int position );
            public abstract ViewHolder OnCreateViewHolder( ViewGroup parent, int viewType );
            public virtual int GetItemViewType( int position ) => 0;

            public void NotifyDataSetChanged() => Recycler?.RequestLayout();
            public void NotifyItemChanged( int position ) => Recycler?.RequestLayout();
            public void NotifyItemMoved( int fromPosition, int toPosition ) => Recycler?.RequestLayout();
            public void NotifyItemRemoved( int position ) => Recycler?.RequestLayout();
        }

        public abstract class LayoutManager : Java.Lang.Object {
            internal RecyclerView Recycler { get; set; }
            public virtual int ItemCount => Recycler?.CurrentAdapter?.ItemCount ?? 0;
        }

        public abstract class ItemDecoration : Java.Lang.Object {
            public virtual void GetItemOffsets( Android.Graphics.Rect outRect, View view, RecyclerView parent, State state ) { }
            public virtual void OnDraw( Android.Graphics.Canvas c, RecyclerView parent, State state ) { }
        }

        public class State : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager( Context context ) : this( context, Vertical, false ) { }
        public LinearLayoutManager( Context context, int orientation, bool reverseLayout ) { Orientation = orientation; }

        public virtual int Orientation { get; set; }
    }

    public class GridLayoutManager : LinearLayoutManager {
        readonly SpanSizeLookup lookup = new DefaultLookup();

        public GridLayoutManager( Context context, int spanCount ) : base( context ) { SpanCount = spanCount; }

        public virtual int SpanCount { get; set; }
        public virtual SpanSizeLookup GetSpanSizeLookup() => lookup;

        public abstract class SpanSizeLookup : Java.Lang.Object {
            public abstract int GetSpanSize( int position );
            public virtual int GetSpanIndex( int position, int spanCount ) => position % spanCount;
        }

        sealed class DefaultLookup : SpanSizeLookup {
            public override int GetSpanSize( int position ) => 1;
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager {
        public StaggeredGridLayoutManager( int spanCount, int orientation ) {
            SpanCount = spanCount;
            Orientation = orientation;
        }

        public virtual int Orientation { get; set; }
        public virtual int SpanCount { get; set; }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration {
        public const int Vertical = 1;
        public DividerItemDecoration( Context context, int orientation ) { }
    }

    public class SwitchCompat : Android.Widget.CompoundButton {
        public SwitchCompat( Context context ) : base( context ) { }
        public virtual bool ShowText { get; set; }
    }
}

namespace Android.Support.V7.Widget.Helper {
    public class ItemTouchHelper : RecyclerView.ItemDecoration {
        readonly Callback callback;
        RecyclerView recycler;
        RecyclerView.ViewHolder dragged;

        public ItemTouchHelper( Callback callback ) { this.callback = callback; }

        public virtual void AttachToRecyclerView( RecyclerView recyclerView ) {
            recycler = recyclerView;
            recyclerView.TouchHelper = this;
        }

        public virtual void StartDrag( RecyclerView.ViewHolder viewHolder ) { dragged = viewHolder; }

        // The finger, holding the dragged row, passes over the rows up to `to` (OnMove for each), then lets go (ClearView).
        internal bool DragTo( int to ) {
            if( dragged == null ) {
                return false;
            }
            for( int at = dragged.AdapterPosition; at != to && recycler.HolderAt( at + Math.Sign( to - at ) ) is RecyclerView.ViewHolder next; at += Math.Sign( to - at ) ) {
                callback.OnMove( recycler, recycler.HolderAt( at ), next );
                recycler.Populate();
            }
            callback.ClearView( recycler, recycler.HolderAt( to ) ?? dragged );
            dragged = null;
            return true;
        }

        public abstract class Callback : Java.Lang.Object {
            public abstract bool OnMove( RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target );
            public abstract void OnSwiped( RecyclerView.ViewHolder viewHolder, int direction );
            public virtual void ClearView( RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder ) { }
        }
    }
}
