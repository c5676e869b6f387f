// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// touch events (the phone's taps), keys, windows, the display and the smaller Android.Views types; animations and the
// input method are inert (an animation ends at once).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Views {
    public class ContextThemeWrapper : ContextWrapper {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper( Context @base, int themeResId ) : base( @base ) { }
    }

    // A tap is a Down and an Up on a target view: parents may intercept the Down, then it bubbles from the target up to the
    // first view that handles it, which also gets the Up.
    public sealed class MotionEvent : Java.Lang.Object {
        readonly Gesture gesture;

        MotionEvent( MotionEventActions action, View target, Gesture gesture ) {
            Action = action;
            Target = target;
            this.gesture = gesture;
        }

        internal View Target { get; }

        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float GetX() => 0;
        public float GetY() => 0;
        public float GetX( int pointerIndex ) => 0;
        public float GetY( int pointerIndex ) => 0;
        public int FindPointerIndex( int pointerId ) => 0;
        public int GetPointerId( int pointerIndex ) => 0;
        public void OffsetLocation( float deltaX, float deltaY ) { }

        internal static void Tap( View target, Func<MotionEvent, bool> dispatch ) {
            var gesture = new Gesture();
            dispatch( new MotionEvent( MotionEventActions.Down, target, gesture ) );
            dispatch( new MotionEvent( MotionEventActions.Up, target, gesture ) );
        }

        internal bool Deliver() {
            if( Action != MotionEventActions.Down ) {
                return gesture.Handler?.DispatchTouch( this ) ?? false;
            }
            var path = new List<ViewGroup>();
            for( var p = Target.ParentGroup; p != null; p = p.ParentGroup ) {
                path.Insert( 0, p );
            }
            View start = Target;
            foreach( var g in path ) {
                if( g.OnInterceptTouchEvent( this ) ) {
                    start = g;
                    break;
                }
            }
            for( var v = start; v != null; v = v.ParentGroup ) {
                if( v.DispatchTouch( this ) ) {
                    gesture.Handler = v;
                    return true;
                }
            }
            return false;
        }

        sealed class Gesture {
            internal View Handler;
        }
    }

    public enum MotionEventActions {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    public class KeyEvent : Java.Lang.Object { }

    public enum Keycode {
        Back = 4
    }

    public interface IMenu : IJavaObject { }

    public interface IWindowManager : IJavaObject {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object {
        public virtual void GetMetrics( Android.Util.DisplayMetrics outMetrics ) {
            var m = Android.Content.Res.Resources.System.DisplayMetrics;
            outMetrics.Density = m.Density;
            outMetrics.WidthPixels = m.WidthPixels;
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams {
        public WindowManagerLayoutParams() : base( -1, -1 ) { }

        public int CopyFrom( WindowManagerLayoutParams o ) {
            Width = o.Width;
            Height = o.Height;
            return 0;
        }
    }

    public class ViewConfiguration : Java.Lang.Object {
        static readonly ViewConfiguration instance = new ViewConfiguration();
        public static ViewConfiguration Get( Context context ) => instance;
        public virtual int ScaledPagingTouchSlop => 32;
        public virtual int ScaledTouchSlop => 16;
    }

    public sealed class ViewTreeObserver : Java.Lang.Object {
        readonly List<IOnScrollChangedListener> listeners = new List<IOnScrollChangedListener>();

        public interface IOnScrollChangedListener : IJavaObject {
            void OnScrollChanged();
        }

        public void AddOnScrollChangedListener( IOnScrollChangedListener listener ) => listeners.Add( listener );
        public event EventHandler ScrollChanged;

        internal void OnScroll() {
            foreach( var l in listeners.ToArray() ) {
                l.OnScrollChanged();
            }
            ScrollChanged?.Invoke( this, EventArgs.Empty );
        }
    }

    [Flags]
    public enum GravityFlags {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17
    }

    [Flags]
    public enum SoftInput {
        StateVisible = 4
    }

    public abstract class Window : Java.Lang.Object {
        public virtual WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public virtual void SetSoftInputMode( SoftInput mode ) { }
    }

    internal sealed class PhoneWindow : Window { }
}

namespace Android.Views.Animations {
    public abstract class Animation : Java.Lang.Object {
        public virtual long Duration { get; set; }
        public virtual bool FillAfter { get; set; }
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal void Run() => Android.OS.Looper.Post( () => AnimationEnd?.Invoke( this, new AnimationEndEventArgs() ) );

        public class AnimationEndEventArgs : EventArgs { }
    }

    public class TranslateAnimation : Animation {
        public TranslateAnimation( float fromXDelta, float toXDelta, float fromYDelta, float toYDelta ) { }
    }

    public class AnimationUtils : Java.Lang.Object {
        public static Animation LoadAnimation( Context context, int id ) => new TranslateAnimation( 0, 0, 0, 0 );
    }
}

namespace Android.Views.InputMethods {
    public sealed class InputMethodManager : Java.Lang.Object {
        public bool ShowSoftInput( View view, ShowFlags flags ) => true;
        public bool HideSoftInputFromWindow( Android.OS.IBinder windowToken, HideSoftInputFlags flags ) => true;
        public void ToggleSoftInput( ShowFlags showFlags, HideSoftInputFlags hideFlags ) { }
    }

    [Flags]
    public enum ShowFlags {
        Implicit = 1,
        Forced = 2
    }

    [Flags]
    public enum HideSoftInputFlags {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public enum ImeAction {
        Unspecified = 0,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }
}
