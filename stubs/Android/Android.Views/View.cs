// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// View and ViewGroup keep their state in fields; the phone raises their events (touch → click) as a finger would.
// Nothing is measured or drawn: sizes stay 0 unless the app lays views out itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views {
    public class View : Java.Lang.Object {
        internal const int NoId = -1;
        static View focused;

        EventHandler click;
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        ViewTreeObserver observer;
        int scrollX, scrollY;

        public View( Context context ) { Context = context; }

        internal ViewGroup ParentGroup { get; set; }
        public virtual IViewParent Parent => ParentGroup;
        // The fragment or dialog whose content this view is (for the screen print).
        internal object Owner { get; set; }

        public virtual ViewStates Visibility { get; set; }
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual int Id { get; set; } = NoId;
        public virtual Context Context { get; }
        public virtual Resources Resources => Context?.Resources ?? Resources.System;
        public virtual bool Enabled { get; set; } = true;
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual IBinder WindowToken { get; } = new Binder();
        public virtual IBinder ApplicationWindowToken => WindowToken;
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Selected { get; set; }
        public string ContentDescription { get; set; }
        public virtual Android.Graphics.Drawables.Drawable Background { get; set; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public virtual int PaddingLeft { get; private set; }
        public virtual int PaddingRight { get; private set; }
        public virtual int PaddingTop { get; private set; }
        public virtual int PaddingBottom { get; private set; }

        public event EventHandler Click {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public T FindViewById<T>( int id ) where T : View => (T)FindViewById( id );
        public View FindViewById( int id ) => id == NoId ? null : Find( v => v.Id == id );
        public View FindViewWithTag( Java.Lang.Object tag ) => tag == null ? null : Find( v => tag.Equals( v.Tag ) );

        // Depth-first, this view first, as Android searches.
        internal virtual View Find( Func<View, bool> match ) => match( this ) ? this : null;

        public bool Post( Action action ) {
            Looper.Post( action );
            return true;
        }

        public virtual void SetOnClickListener( IOnClickListener l ) {
            clickListener = l;
            Clickable |= l != null;
        }

        public virtual void SetOnTouchListener( IOnTouchListener l ) { touchListener = l; }
        internal bool TakesTouches => touchListener != null || Touch != null;

        public virtual bool PerformClick() {
            if( click == null && clickListener == null ) {
                return false;
            }
            clickListener?.OnClick( this );
            click?.Invoke( this, EventArgs.Empty );
            return true;
        }

        // A touch reaches the listener, then the Touch event (handled unless a handler says not), then OnTouchEvent.
        internal bool DispatchTouch( MotionEvent e ) {
            if( Enabled && touchListener != null && touchListener.OnTouch( this, e ) ) {
                return true;
            }
            if( Enabled && Touch != null ) {
                var args = new TouchEventArgs( e );
                Touch( this, args );
                if( args.Handled ) {
                    return true;
                }
            }
            return OnTouchEvent( e );
        }

        public virtual bool OnTouchEvent( MotionEvent e ) {
            if( !Clickable ) {
                return false;
            }
            if( Enabled && e.Action == MotionEventActions.Up ) {
                RequestFocusFromTouch();
                PerformClick();
            }
            return true;
        }

        public virtual void Invalidate() { }

        public virtual void SetPadding( int left, int top, int right, int bottom ) {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual View FindFocus() => focused != null && Find( v => v == focused ) != null ? focused : null;

        public bool RequestFocus() {
            if( focused != this ) {
                var old = focused;
                focused = this;
                old?.FocusChange?.Invoke( old, new FocusChangeEventArgs( false ) );
                FocusChange?.Invoke( this, new FocusChangeEventArgs( true ) );
            }
            return true;
        }

        public bool RequestFocusFromTouch() => (Focusable || FocusableInTouchMode) && RequestFocus();

        public virtual void ClearFocus() {
            if( focused == this ) {
                focused = null;
                FocusChange?.Invoke( this, new FocusChangeEventArgs( false ) );
            }
        }

        internal static View Focused => focused;

        public void Layout( int l, int t, int r, int b ) {
            int ow = Width, oh = Height;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if( ow != Width || oh != Height ) {
                OnSizeChanged( Width, Height, ow, oh );
            }
        }

        public void Measure( int widthMeasureSpec, int heightMeasureSpec ) => OnMeasure( widthMeasureSpec, heightMeasureSpec );
        protected virtual void OnMeasure( int widthMeasureSpec, int heightMeasureSpec ) => SetMeasuredDimension( 0, 0 );

        protected void SetMeasuredDimension( int measuredWidth, int measuredHeight ) {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        protected virtual void OnSizeChanged( int w, int h, int oldw, int oldh ) { }
        protected virtual void OnScrollChanged( int l, int t, int oldl, int oldt ) { }

        public virtual void SetBackgroundColor( Android.Graphics.Color color ) { Background = new Android.Graphics.Drawables.ColorDrawable( color ); }
        public virtual void SetBackgroundResource( int resid ) { Background = new Android.Graphics.Drawables.ColorDrawable( 0 ); }

        // Animations take no time: the end is posted at once.
        public virtual void StartAnimation( Android.Views.Animations.Animation animation ) => animation?.Run();
        public void ClearAnimation() { }

        public virtual ViewTreeObserver ViewTreeObserver => observer ??= new ViewTreeObserver();

        public int ScrollX {
            get => scrollX;
            set => ScrollTo( value, scrollY );
        }

        public int ScrollY {
            get => scrollY;
            set => ScrollTo( scrollX, value );
        }

        public virtual void ScrollTo( int x, int y ) {
            int ox = scrollX, oy = scrollY;
            if( ox == x && oy == y ) {
                return;
            }
            scrollX = x;
            scrollY = y;
            OnScrollChanged( x, y, ox, oy );
            ScrollChange?.Invoke( this, new ScrollChangeEventArgs( this, x, y, ox, oy ) );
            observer?.OnScroll();
        }

        public virtual float GetX() => Left;

        public class KeyEventArgs : EventArgs {
            public bool Handled { get; set; } = true;
            public Keycode KeyCode { get; internal set; }
        }

        public class FocusChangeEventArgs : EventArgs {
            internal FocusChangeEventArgs( bool hasFocus ) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class ScrollChangeEventArgs : EventArgs {
            public ScrollChangeEventArgs( View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY ) {
                ScrollX = scrollX;
                ScrollY = scrollY;
            }
            public int ScrollX { get; }
            public int ScrollY { get; }
        }

        public class TouchEventArgs : EventArgs {
            internal TouchEventArgs( MotionEvent e ) { Event = e; }
            public bool Handled { get; set; } = true;
            public MotionEvent Event { get; }
        }

        public interface IOnClickListener : IJavaObject {
            void OnClick( View v );
        }

        public interface IOnTouchListener : IJavaObject {
            bool OnTouch( View v, MotionEvent e );
        }
    }

    public interface IViewParent : IJavaObject {
        IViewParent Parent { get; }
    }

    public abstract class ViewGroup : View, IViewParent {
        readonly List<View> children = new List<View>();

        public ViewGroup( Context context ) : base( context ) { }
        public ViewGroup( Context context, IAttributeSet attrs ) : base( context ) { }
        public ViewGroup( Context context, IAttributeSet attrs, int defStyleAttr ) : base( context ) { }

        internal IReadOnlyList<View> Children => children;

        protected abstract void OnLayout( bool changed, int l, int t, int r, int b );

        public virtual void AddView( View child ) => AddView( child, -1, null );
        public virtual void AddView( View child, LayoutParams @params ) => AddView( child, -1, @params );

        internal void AddView( View child, int index, LayoutParams layoutParams ) {
            if( child.ParentGroup != null ) {
                throw new Java.Lang.IllegalStateException( "The specified child already has a parent. You must call removeView() on the child's parent first." );
            }
            child.ParentGroup = this;
            child.LayoutParameters = layoutParams ?? child.LayoutParameters ?? GenerateLayoutParams( LayoutParams.WrapContent, LayoutParams.WrapContent );
            children.Insert( index < 0 || index > children.Count ? children.Count : index, child );
        }

        public virtual void RemoveView( View view ) {
            if( children.Remove( view ) ) {
                view.ParentGroup = null;
            }
        }

        public virtual void RemoveAllViews() {
            foreach( var c in children ) {
                c.ParentGroup = null;
            }
            children.Clear();
        }

        public virtual int ChildCount => children.Count;
        public virtual View GetChildAt( int index ) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual bool OnInterceptTouchEvent( MotionEvent ev ) => false;
        public virtual void RequestDisallowInterceptTouchEvent( bool disallowIntercept ) { }
        public virtual void SetClipChildren( bool clipChildren ) { }

        internal override View Find( Func<View, bool> match ) {
            if( match( this ) ) {
                return this;
            }
            foreach( var c in children.ToArray() ) {
                var found = c.Find( match );
                if( found != null ) {
                    return found;
                }
            }
            return null;
        }

        // The layout parameters a child gets in this group (generateLayoutParams).
        internal virtual LayoutParams GenerateLayoutParams( int width, int height ) => new MarginLayoutParams( width, height );

        public class LayoutParams : Java.Lang.Object {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams( int width, int height ) {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams {
            public MarginLayoutParams( int width, int height ) : base( width, height ) { }

            public int LeftMargin;
            public int TopMargin;
            public int RightMargin;
            public int BottomMargin;
        }
    }

    public enum ViewStates {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }
}
