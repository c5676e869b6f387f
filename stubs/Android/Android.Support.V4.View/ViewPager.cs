// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// ViewPager keeps the current page and its neighbours instantiated through the adapter (populated on the next turn of
// the main queue after the adapter is set, at once on a page change) and tells its listeners of page changes; an adapter
// tells its registered DataSetObservers when its data changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

namespace Android.Support.V4.View {
    public class ViewPager : ViewGroup {
        readonly List<(int position, Java.Lang.Object item)> items = new List<(int, Java.Lang.Object)>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        PagerAdapter adapter;
        int current;
        float drag;
        bool pending;

        public ViewPager( Context context ) : base( context ) { }

        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }

        public virtual PagerAdapter Adapter {
            get => adapter;
            set {
                if( adapter != null ) {
                    adapter.StartUpdate( this );
                    foreach( var i in items ) {
                        adapter.DestroyItem( this, i.position, i.item );
                    }
                    adapter.FinishUpdate( this );
                    adapter.Pager = null;
                }
                items.Clear();
                current = 0;
                adapter = value;
                if( value != null ) {
                    value.Pager = this;
                    RequestPopulate();
                }
            }
        }

        public virtual int CurrentItem {
            get => current;
            set => SetCurrentItem( value, false );
        }

        internal Android.Views.View CurrentPage =>
            items.Where( i => i.position == current ).Select( i => Children.FirstOrDefault( c => adapter.IsViewFromObject( c, i.item ) ) ).FirstOrDefault();

        public virtual void SetCurrentItem( int item, bool smoothScroll ) {
            if( adapter == null || adapter.Count == 0 ) {
                return;
            }
            item = Math.Clamp( item, 0, adapter.Count - 1 );
            bool changed = item != current;
            current = item;
            Populate();
            if( smoothScroll ) {
                Each( l => l.OnPageScrollStateChanged( ScrollStateSettling ) );
            }
            if( changed ) {
                Each( l => l.OnPageSelected( item ) );
            }
            Each( l => l.OnPageScrolled( item, 0, 0 ) );
            if( smoothScroll ) {
                Each( l => l.OnPageScrollStateChanged( ScrollStateIdle ) );
            }
        }

        void Each( Action<IOnPageChangeListener> call ) {
            foreach( var l in listeners.ToArray() ) {
                call( l );
            }
        }

        public virtual void AddOnPageChangeListener( IOnPageChangeListener listener ) => listeners.Add( listener );
        public virtual void RemoveOnPageChangeListener( IOnPageChangeListener listener ) => listeners.Remove( listener );

        public virtual bool IsFakeDragging { get; private set; }

        // A fake drag of more than half the screen turns the page; less springs back.
        public virtual bool BeginFakeDrag() {
            drag = 0;
            IsFakeDragging = true;
            Each( l => l.OnPageScrollStateChanged( ScrollStateDragging ) );
            return true;
        }

        public virtual void FakeDragBy( float xOffset ) { drag += xOffset; }

        public virtual void EndFakeDrag() {
            IsFakeDragging = false;
            SetCurrentItem( Math.Abs( drag ) > Resources.DisplayMetrics.WidthPixels / 2 ? current - Math.Sign( drag ) : current, true );
        }

        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        void RequestPopulate() {
            if( !pending ) {
                pending = true;
                Android.OS.Looper.Post( Populate );
            }
        }

        // Instantiates the current page and its neighbours, destroys the others.
        void Populate() {
            pending = false;
            if( adapter == null ) {
                return;
            }
            int count = adapter.Count;
            current = Math.Clamp( current, 0, Math.Max( 0, count - 1 ) );
            adapter.StartUpdate( this );
            foreach( var i in items.Where( i => Math.Abs( i.position - current ) > 1 || i.position >= count ).ToArray() ) {
                items.Remove( i );
                adapter.DestroyItem( this, i.position, i.item );
            }
            for( int p = Math.Max( 0, current - 1 ); p <= Math.Min( count - 1, current + 1 ); p++ ) {
                if( !items.Any( i => i.position == p ) ) {
                    items.Add( (p, adapter.InstantiateItem( this, p )) );
                }
            }
            adapter.FinishUpdate( this );
        }

        internal void DataSetChanged() {
            adapter.StartUpdate( this );
            for( int n = items.Count - 1; n >= 0; n-- ) {
                int position = adapter.GetItemPosition( items[n].item );
                if( position == PagerAdapter.PositionNone ) {
                    adapter.DestroyItem( this, items[n].position, items[n].item );
                    items.RemoveAt( n );
                }
                else if( position >= 0 ) {
                    items[n] = (position, items[n].item);
                }
            }
            adapter.FinishUpdate( this );
            Populate();
        }

        public interface IOnPageChangeListener : IJavaObject {
            void OnPageScrollStateChanged( int state );
            void OnPageScrolled( int position, float positionOffset, int positionOffsetPixels );
            void OnPageSelected( int position );
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object {
        public const int PositionNone = -2;
        public const int PositionUnchanged = -1;

        public PagerAdapter() { }

        internal ViewPager Pager { get; set; }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject( Android.Views.View view, Java.Lang.Object @object );
        readonly List<Android.Database.DataSetObserver> observers = new List<Android.Database.DataSetObserver>();

        public virtual void NotifyDataSetChanged() {
            Pager?.DataSetChanged();
            observers.ToList().ForEach( o => o.OnChanged() );
        }
        public virtual void RegisterDataSetObserver( Android.Database.DataSetObserver observer ) => observers.Add( observer );
        public virtual Java.Lang.Object InstantiateItem( ViewGroup container, int position ) => throw new NotSupportedException( "Required method instantiateItem was not overridden" );
        public virtual void DestroyItem( ViewGroup container, int position, Java.Lang.Object @object ) => throw new NotSupportedException( "Required method destroyItem was not overridden" );
        public virtual int GetItemPosition( Java.Lang.Object @object ) => PositionUnchanged;
        public virtual Android.OS.IParcelable SaveState() => null;
        public virtual void RestoreState( Android.OS.IParcelable state, Java.Lang.ClassLoader loader ) { }
        public virtual void StartUpdate( ViewGroup container ) { }
        public virtual void FinishUpdate( ViewGroup container ) { }
    }
}

namespace Android.Support.V4.App {
    // Each page is a fragment added to the manager in the pager's container, removed when the page goes away.
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter {
        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();
        FragmentTransaction transaction;

        public FragmentStatePagerAdapter( FragmentManager fm ) { manager = fm; }

        public abstract Fragment GetItem( int position );

        public override Java.Lang.Object InstantiateItem( ViewGroup container, int position ) {
            if( fragments.TryGetValue( position, out var f ) ) {
                return f;
            }
            f = GetItem( position );
            fragments[position] = f;
            (transaction ??= manager.BeginTransaction()).Add( container.Id, f );
            return f;
        }

        public override void DestroyItem( ViewGroup container, int position, Java.Lang.Object @object ) {
            fragments.Remove( position );
            (transaction ??= manager.BeginTransaction()).Remove( (Fragment)@object );
        }

        public override void FinishUpdate( ViewGroup container ) {
            transaction?.CommitNow();
            transaction = null;
        }

        public override bool IsViewFromObject( Android.Views.View view, Java.Lang.Object @object ) => ((Fragment)@object).View == view;
    }

    public class NotificationCompat : Java.Lang.Object {
        public const int PriorityMax = 2;

        public class Builder : Java.Lang.Object {
            public Builder( Android.Content.Context context ) { }
            public Builder( Android.Content.Context context, string channelId ) { }
            public virtual Builder SetContentIntent( Android.App.PendingIntent intent ) => this;
            public virtual Builder SetSmallIcon( int icon ) => this;
            public virtual Builder SetWhen( long when ) => this;
            public virtual Builder SetContentTitle( string title ) => this;
            public virtual Builder SetContentText( string text ) => this;
            public virtual Builder SetTicker( string tickerText ) => this;
            public virtual Builder SetPriority( int pri ) => this;
            public virtual Builder SetColor( int argb ) => this;
            public virtual Android.App.Notification Build() => new Android.App.Notification();
        }
    }

    public class ActivityCompat : Android.Support.V4.Content.ContextCompat {
        public static bool ShouldShowRequestPermissionRationale( Android.App.Activity activity, string permission ) => false;
    }
}

namespace Android.Support.V4.Content {
    public class ContextCompat : Java.Lang.Object {
        public static int GetColor( Android.Content.Context context, int id ) =>
            id == Android.Resource.Color.Transparent ? 0 : id == Android.Resource.Color.DarkerGray ? unchecked((int)0xFFAAAAAA) : Android.Content.Res.AppResources.Color( id );
        public static Android.Graphics.Drawables.Drawable GetDrawable( Android.Content.Context context, int id ) => new Android.Graphics.Drawables.ColorDrawable( 0 );
        public static Android.Content.Res.ColorStateList GetColorStateList( Android.Content.Context context, int id ) => new Android.Content.Res.ColorStateList( GetColor( context, id ) );
        public static Android.Content.PM.Permission CheckSelfPermission( Android.Content.Context context, string permission ) => Android.Content.PM.Permission.Granted;
    }
}

namespace Android.Support.V4.Widget {
    public class TextViewCompat : Java.Lang.Object {
        public static void SetTextAppearance( Android.Widget.TextView textView, int resId ) { }
    }
}
