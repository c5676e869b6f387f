// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Activity, Application and Service with their lifecycles (the phone drives them), their attributes, notifications
// (inert) and the activity manager's fixed memory figures.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App {
    public class Activity : ContextThemeWrapper {
        // Intents for other apps (a browser, settings ...), kept for the phone's screen print.
        internal static readonly List<Intent> Launched = new List<Intent>();

        public Activity() { Decor = new Android.Widget.FrameLayout( this ); }
        protected Activity( IntPtr javaReference, JniHandleOwnership transfer ) : this() { }

        // The window's content root; SetContentView puts the layout into it.
        internal Android.Widget.FrameLayout Decor { get; }
        internal bool IsFinishing { get; private set; }

        protected virtual void OnCreate( Bundle savedInstanceState ) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState( Bundle outState ) { }
        protected virtual void OnRestoreInstanceState( Bundle savedInstanceState ) { }
        protected virtual void OnNewIntent( Intent intent ) { }
        public virtual void OnTrimMemory( [GeneratedEnum] TrimMemory level ) { }

        internal virtual void PerformCreate( Bundle state ) => OnCreate( state );
        internal virtual void PerformStart() => OnStart();
        internal virtual void PerformResume() => OnResume();
        internal virtual void PerformPause() => OnPause();
        internal virtual void PerformStop() => OnStop();
        internal virtual void PerformDestroy() => OnDestroy();

        public virtual bool DispatchTouchEvent( MotionEvent ev ) => ev.Deliver();

        public virtual Intent Intent { get; set; }

        public void RunOnUiThread( Action action ) {
            if( Looper.IsMain ) {
                action();
            }
            else {
                Looper.Post( action );
            }
        }

        public virtual View FindViewById( int id ) => Decor.FindViewById( id );
        public T FindViewById<T>( int id ) where T : View => (T)FindViewById( id );

        public virtual void SetContentView( int layoutResID ) {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate( layoutResID, Decor, true );
        }

        public virtual void SetContentView( View view ) {
            Decor.RemoveAllViews();
            Decor.AddView( view );
        }

        // The running activity (single top) gets OnNewIntent between a pause and a resume; other targets are other apps.
        public virtual void StartActivity( Intent intent ) {
            if( intent.Component != null && intent.Component.IsInstanceOfType( this ) ) {
                Looper.Post( () => {
                    PerformPause();
                    Intent = intent;
                    OnNewIntent( intent );
                    PerformResume();
                } );
            }
            else {
                lock( Launched ) {
                    Launched.Add( intent );
                }
            }
        }

        public virtual void OnBackPressed() => Finish();
        public virtual void Finish() { IsFinishing = true; }

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From( this );
        public virtual View CurrentFocus => Decor.FindFocus();
        public virtual Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
    }

    public enum TrimMemory {
        RunningModerate = 5,
        UiHidden = 20,
        Complete = 80
    }

    public enum Result {
        Canceled = 0,
        Ok = -1
    }

    public class Application : ContextWrapper {
        internal static Application Current { get; private set; }

        protected Application( IntPtr javaReference, JniHandleOwnership transfer ) {
            Current = this;
            Android.Content.Res.AppResources.RegisterFrom( GetType() );
        }

        public static Context Context => Current;

        public virtual void OnCreate() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTerminate() { }
        public virtual void OnTrimMemory( [GeneratedEnum] TrimMemory level ) { }
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class ActivityAttribute : Attribute {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Assembly )]
    public sealed class ApplicationAttribute : Attribute {
        public string Theme { get; set; }
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class ServiceAttribute : Attribute { }

    public abstract class Service : ContextWrapper {
        public abstract IBinder OnBind( Intent intent );
        public virtual StartCommandResult OnStartCommand( Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId ) => StartCommandResult.Sticky;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public void StopSelf() => StopService( new Intent( this, GetType() ) );
        public virtual void OnConfigurationChanged( Android.Content.Res.Configuration newConfig ) { }
        public virtual void OnLowMemory() { }
        public virtual void OnRebind( Intent intent ) { }
        public virtual void OnTaskRemoved( Intent rootIntent ) { }
        public virtual void OnTrimMemory( [GeneratedEnum] TrimMemory level ) { }
        public virtual bool OnUnbind( Intent intent ) => false;
    }

    public enum StartCommandResult {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags {
        None = 0
    }

    public class NotificationManager : Java.Lang.Object {
        public virtual void Notify( int id, Notification notification ) { }
        public virtual void Cancel( int id ) { }
        public virtual void CancelAll() { }
        public virtual void CreateNotificationChannel( NotificationChannel channel ) { }
    }

    public sealed class NotificationChannel : Java.Lang.Object {
        public NotificationChannel( string id, string name, [GeneratedEnum] NotificationImportance importance ) { }
        public string Description { get; set; }
    }

    public sealed class PendingIntent : Java.Lang.Object {
        public static PendingIntent GetActivity( Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags ) => new PendingIntent();
    }

    [Flags]
    public enum PendingIntentFlags {
        UpdateCurrent = 134217728
    }

    public class Notification : Java.Lang.Object {
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public int LedARGB { get; set; }
        public int LedOnMS { get; set; }
        public int LedOffMS { get; set; }
    }

    [Flags]
    public enum NotificationDefaults {
        Vibrate = 2
    }

    [Flags]
    public enum NotificationFlags {
        ShowLights = 1,
        AutoCancel = 16
    }

    public enum NotificationImportance {
        Default = 3
    }

    public class ActivityManager : Java.Lang.Object {
        static readonly ActivityManager instance = new ActivityManager();
        public static ActivityManager FromContext( Context context ) => instance;

        public virtual void GetMemoryInfo( MemoryInfo outInfo ) {
            outInfo.TotalMem = 2L << 30;
            outInfo.AvailMem = 1L << 30;
        }

        public virtual int MemoryClass => 256;

        public class MemoryInfo : Java.Lang.Object {
            public MemoryInfo() { }
            public long AvailMem { get; set; }
            public long TotalMem { get; set; }
        }
    }
}
