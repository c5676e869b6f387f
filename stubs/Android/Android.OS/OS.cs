// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.OS — Bundle as a dictionary, Handler over the main queue, Build with fixed values.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS {
    public class Bundle : Java.Lang.Object, IParcelable {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }

        internal Bundle( Bundle other ) { map = new Dictionary<string, object>( other.map ); }
        internal void Put( string key, object value ) { map[key] = value; }
        internal T Get<T>( string key, T fallback ) => map.TryGetValue( key, out var v ) && v is T t ? t : fallback;

        public bool ContainsKey( string key ) => map.ContainsKey( key );
        public bool GetBoolean( string key ) => Get( key, false );
        public bool GetBoolean( string key, bool defaultValue ) => Get( key, defaultValue );
        public void PutBoolean( string key, bool value ) => Put( key, value );
        public string GetString( string key ) => Get<string>( key, null );
        public string GetString( string key, string defaultValue ) => Get<string>( key, null ) ?? defaultValue;
        public void PutString( string key, string value ) => Put( key, value );
        public int GetInt( string key ) => Get( key, 0 );
        public int GetInt( string key, int defaultValue ) => Get( key, defaultValue );
        public void PutInt( string key, int value ) => Put( key, value );
        public long GetLong( string key ) => Get( key, 0L );
        public void PutLong( string key, long value ) => Put( key, value );
        public float GetFloat( string key ) => Get( key, 0f );
        public void PutFloat( string key, float value ) => Put( key, value );
        public string[] GetStringArray( string key ) => Get<string[]>( key, null );
        public void PutStringArray( string key, string[] value ) => Put( key, value );
        internal IParcelable GetParcelable( string key ) => Get<IParcelable>( key, null );
    }

    public interface IParcelable : IJavaObject { }

    public interface IBinder : IJavaObject { }

    internal sealed class Binder : Java.Lang.Object, IBinder { }

    public sealed class Message : Java.Lang.Object { }

    public class Handler : Java.Lang.Object {
        public Handler() { }
        public bool Post( Action action ) { Looper.Post( action ); return true; }
        public bool Post( Java.Lang.IRunnable r ) { Looper.Post( r.Run ); return true; }
        public bool PostDelayed( Java.Lang.IRunnable r, long delayMillis ) { Looper.Post( r.Run, delayMillis ); return true; }
    }

    public class Build : Java.Lang.Object {
        public class VERSION : Java.Lang.Object {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
            public static string Release => "8.0.0";
        }
        public static string Manufacturer => "Headless";
        public static string Model => "AndroidHost";
    }

    public enum BuildVersionCodes {
        GingerbreadMr1 = 10,
        Honeycomb = 11,
        JellyBean = 16,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        O = 26
    }
}
