// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// the Java.Lang, Java.Util (and imported but unused Java.*) types the app calls; Java objects are plain .NET objects.
using System;
using Android.Runtime;

namespace Java.Lang {
    public class Object : IJavaObject, IDisposable {
        public Object() { }
        public void Dispose() { }
        public override string ToString() => GetType().FullName + "@" + GetHashCode().ToString( "x" );
        public Class Class => new Class( GetType() );

        public static implicit operator Object( string value ) => value == null ? null : new Boxed( value );
        public static implicit operator Object( int value ) => (Integer)value;
        public static explicit operator int( Object value ) => (int)(Integer)value;

        internal static Object Box( object value ) => value == null ? null : value as Object ?? new Boxed( value );
    }

    // A .NET value (a string, or any object) wrapped as a Java object, as Xamarin wraps them.
    internal sealed class Boxed : Object {
        internal readonly object Value;
        internal Boxed( object value ) { Value = value; }
        public override string ToString() => Value.ToString();
        public override bool Equals( object o ) => o is Boxed b && Equals( b.Value, Value );
        public override int GetHashCode() => Value.GetHashCode();
    }

    public sealed class Class : Object {
        readonly Type type;
        internal Class( Type type ) { this.type = type; }
        public string Name => type.FullName;
        public string SimpleName => type.Name;
    }

    public sealed class Integer : Object {
        readonly int value;
        Integer( int value ) { this.value = value; }
        public static implicit operator Integer( int value ) => new Integer( value );
        public static explicit operator int( Integer value ) => value.value;
        public override string ToString() => value.ToString();
        public override bool Equals( object o ) => o is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }

    public sealed class Boolean : Object {
        internal readonly bool Value;
        Boolean( bool value ) { Value = value; }
        public static implicit operator Boolean( bool value ) => new Boolean( value );
        public override string ToString() => Value ? "true" : "false";
        public override bool Equals( object o ) => o is Boolean b && b.Value == Value;
        public override int GetHashCode() => Value ? 1 : 0;
    }

    public class Throwable : System.Exception {
        public Throwable() { }
        public Throwable( string message ) : base( message ) { }
    }

    public class Exception : Throwable {
        public Exception() { }
        public Exception( string message ) : base( message ) { }
    }

    public class RuntimeException : Exception {
        public RuntimeException() { }
        public RuntimeException( string message ) : base( message ) { }
    }

    public class IllegalArgumentException : RuntimeException {
        public IllegalArgumentException() { }
        public IllegalArgumentException( string message ) : base( message ) { }
    }

    public class IllegalStateException : RuntimeException {
        public IllegalStateException( string message ) : base( message ) { }
    }

    public interface IRunnable : IJavaObject {
        void Run();
    }

    public class ClassLoader : Object { }

    public sealed class Math : Object {
        public static float Abs( float f ) => System.Math.Abs( f );
    }

    public sealed class JavaSystem : Object {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util {
    public sealed class Locale : Java.Lang.Object {
        readonly string language, country;
        public Locale( string language ) : this( language, "" ) { }
        public Locale( string language, string country ) { this.language = language ?? ""; this.country = country ?? ""; }
        public static Locale Default { get; set; } = new Locale( "en", "US" );
        public override string ToString() => country.Length == 0 ? language : language + "_" + country;
    }
}

namespace Java.Interop { internal static class Placeholder { } }
namespace Java.Lang.Reflect { internal static class Placeholder { } }
namespace Java.Text { internal static class Placeholder { } }
