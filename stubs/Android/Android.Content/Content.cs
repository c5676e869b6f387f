// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.Content — contexts, intents (extras in a Bundle), dialog interfaces, receivers and their attributes.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content {
    public abstract class Context : Java.Lang.Object {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";

        public abstract AssetManager Assets { get; }
        public abstract ContentResolver ContentResolver { get; }
        public abstract Context CreateConfigurationContext( Configuration overrideConfiguration );
        public abstract PackageManager PackageManager { get; }
        public abstract string PackageName { get; }
        public abstract Resources Resources { get; }
        public abstract Java.Lang.Object GetSystemService( string name );

        public string GetString( int resId ) => AppResources.GetString( resId );
        public TypedArray ObtainStyledAttributes( int[] attrs ) => new TypedArray();
    }

    public class ContextWrapper : Context {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<Type, Android.App.Service> running = new Dictionary<Type, Android.App.Service>();
        Context baseContext;

        public ContextWrapper() { }
        public ContextWrapper( Context @base ) { baseContext = @base; }

        internal void AttachBaseContext( Context @base ) { baseContext = @base; }

        public virtual Context BaseContext => baseContext ?? this;
        public virtual Context ApplicationContext => (Context)Android.App.Application.Current ?? this;
        public override Resources Resources => Resources.System;
        public override AssetManager Assets => AssetManager.Instance;
        public override ContentResolver ContentResolver => ContentResolver.Instance;
        public override Context CreateConfigurationContext( Configuration overrideConfiguration ) => this;
        public override PackageManager PackageManager => PackageManager.Instance;
        public override string PackageName => PackageManager.Instance.Name;

        public override Java.Lang.Object GetSystemService( string name ) {
            if( name == LayoutInflaterService ) {
                return Android.Views.LayoutInflater.From( this );
            }
            lock( services ) {
                if( !services.TryGetValue( name ?? "", out var service ) ) {
                    service = name switch {
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        NotificationService => new Android.App.NotificationManager(),
                        WindowService => new Android.Views.WindowManager(),
                        _ => null
                    };
                    services[name ?? ""] = service;
                }
                return service;
            }
        }

        // Services run on the main thread: created once, then OnStartCommand for each start.
        public virtual ComponentName StartService( Intent service ) {
            Looper.Post( () => {
                Android.App.Service s;
                lock( running ) {
                    running.TryGetValue( service.Component, out s );
                }
                if( s == null ) {
                    s = (Android.App.Service)Activator.CreateInstance( service.Component );
                    s.AttachBaseContext( Android.App.Application.Current );
                    lock( running ) {
                        running[service.Component] = s;
                    }
                    s.OnCreate();
                }
                s.OnStartCommand( service, 0, 1 );
            } );
            return new ComponentName();
        }

        public virtual bool StopService( Intent name ) {
            Android.App.Service s;
            lock( running ) {
                if( running.TryGetValue( name.Component, out s ) ) {
                    running.Remove( name.Component );
                }
            }
            if( s != null ) {
                Looper.Post( s.OnDestroy );
            }
            return s != null;
        }

        internal static void StopAll() {
            lock( running ) {
                running.Clear();
            }
        }
    }

    public class Intent : Java.Lang.Object {
        Bundle extras;

        public Intent() { }
        public Intent( Context packageContext, Type type ) { Component = type; }
        public Intent( string action ) { Action = action; }
        public Intent( string action, Android.Net.Uri uri ) { Action = action; Data = uri; }

        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionView = "android.intent.action.VIEW";
        internal const string ActionMain = "android.intent.action.MAIN";

        internal Type Component { get; }
        internal Android.Net.Uri Data { get; private set; }

        public virtual string Action { get; private set; }
        public virtual Bundle Extras => extras == null ? null : new Bundle( extras );

        public virtual Intent AddFlags( ActivityFlags flags ) => this;
        public virtual Java.Lang.Object GetParcelableExtra( string name ) => extras?.GetParcelable( name ) as Java.Lang.Object;
        public virtual string GetStringExtra( string name ) => extras?.GetString( name );
        public virtual Intent PutExtra( string name, string value ) => Put( name, value );
        public virtual Intent PutExtra( string name, int value ) => Put( name, value );
        public virtual Intent PutExtra( string name, bool value ) => Put( name, value );
        public virtual Intent PutExtra( string name, IParcelable value ) => Put( name, value );
        public virtual Intent SetAction( string action ) { Action = action; return this; }
        public virtual Intent SetData( Android.Net.Uri data ) { Data = data; return this; }

        Intent Put( string name, object value ) {
            (extras ??= new Bundle()).Put( name, value );
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} cmp={Component?.Name} dat={Data} }}";
    }

    public interface IDialogInterface : IJavaObject {
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject {
        void OnClick( IDialogInterface dialog, int which );
    }

    public interface IDialogInterfaceOnKeyListener : IJavaObject {
        bool OnKey( IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e );
    }

    public class DialogClickEventArgs : EventArgs {
        internal DialogClickEventArgs( int which ) { Which = which; }
        public int Which { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object {
        public abstract void OnReceive( Context context, Intent intent );
    }

    [AttributeUsage( AttributeTargets.Class )]
    public sealed class BroadcastReceiverAttribute : Attribute {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
    public sealed class IntentFilterAttribute : Attribute {
        public IntentFilterAttribute( string[] actions ) { }
    }

    public class ComponentName : Java.Lang.Object { }

    public abstract class ContentResolver : Java.Lang.Object {
        internal static readonly ContentResolver Instance = new Resolver();
        sealed class Resolver : ContentResolver { }
    }

    [Flags]
    public enum ActivityFlags {
        SingleTop = 536870912
    }
}
