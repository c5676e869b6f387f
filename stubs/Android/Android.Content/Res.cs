// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.Content.Res and Android.Content.PM. Resource ids are the app's `Resource` class (found by name, both ways);
// values (strings, colors, dimensions) come from the app's output `Resources/values/*.xml`, assets from its `Assets/`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res {
    internal static class AppResources {
        static readonly object gate = new object();
        static readonly Dictionary<string, (Dictionary<int, string> names, Dictionary<string, int> ids)> kinds = new Dictionary<string, (Dictionary<int, string>, Dictionary<string, int>)>();
        static Dictionary<(string, string), string> values;
        static Type resource;

        internal static string Folder => Path.Combine( AppContext.BaseDirectory, "Resources" );

        // The app's resource class: `<namespace of the [Application] class>.Resource` in its assembly.
        internal static void RegisterFrom( Type applicationType ) {
            var type = applicationType.Assembly.GetType( applicationType.Namespace + ".Resource" );
            if( type != null ) {
                Register( type );
            }
        }

        internal static void Register( Type resourceClass ) {
            lock( gate ) {
                resource = resourceClass;
                kinds.Clear();
            }
        }

        static (Dictionary<int, string> names, Dictionary<string, int> ids) Kind( string kind ) {
            lock( gate ) {
                if( !kinds.TryGetValue( kind, out var maps ) ) {
                    maps = (new Dictionary<int, string>(), new Dictionary<string, int>());
                    var nested = resource?.GetNestedType( kind, BindingFlags.Public );
                    foreach( var f in nested?.GetFields( BindingFlags.Public | BindingFlags.Static ) ?? new FieldInfo[0] ) {
                        if( f.FieldType == typeof( int ) ) {
                            int id = (int)f.GetValue( null );
                            maps.ids[f.Name] = id;
                            maps.names.TryAdd( id, f.Name );
                        }
                    }
                    kinds[kind] = maps;
                }
                return maps;
            }
        }

        internal static string Name( string kind, int id ) => Kind( kind ).names.TryGetValue( id, out var n ) ? n : null;
        internal static int Id( string kind, string name ) => Kind( kind ).ids.TryGetValue( name, out var id ) ? id : 0;

        // `<string name="x">`, `<color ...>`, `<dimen ...>` of Resources/values/*.xml, by kind ("string", "color", "dimen").
        internal static string Value( string kind, string name ) {
            lock( gate ) {
                if( values == null ) {
                    values = new Dictionary<(string, string), string>();
                    var dir = Path.Combine( Folder, "values" );
                    foreach( var file in Directory.Exists( dir ) ? Directory.GetFiles( dir, "*.xml" ).OrderBy( f => f ) : Enumerable.Empty<string>() ) {
                        foreach( var e in XDocument.Load( file ).Root.Elements() ) {
                            var n = (string)e.Attribute( "name" );
                            if( n != null ) {
                                values[(e.Name.LocalName, n)] = e.Value;
                            }
                        }
                    }
                }
                return values.TryGetValue( (kind, name), out var v ) ? v : null;
            }
        }

        internal static string GetString( int id ) {
            if( id == Android.Resource.String.Ok ) {
                return "OK";
            }
            if( id == Android.Resource.String.Cancel ) {
                return "Cancel";
            }
            var name = Name( "String", id ) ?? throw new Resources.NotFoundException( id );
            return Value( "string", name ) ?? name;
        }

        // A `@string/x` reference or plain text, as a layout attribute holds it.
        internal static string Text( string text ) =>
            text != null && text.StartsWith( "@string/" ) ? Value( "string", text.Substring( 8 ) ) ?? text.Substring( 8 ) : text;

        internal static int Color( int id ) {
            var v = Value( "color", Name( "Color", id ) ?? "" );
            return v == null ? unchecked((int)0xFF000000) : Android.Graphics.Color.ParseColor( v );
        }

        internal static float Dimension( int id ) {
            var v = Value( "dimen", Name( "Dimension", id ) ?? "" );
            var digits = new string( (v ?? "").TakeWhile( c => char.IsDigit( c ) || c == '.' ).ToArray() );
            float.TryParse( digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f );
            return v != null && v.EndsWith( "px" ) ? f : f * Resources.System.DisplayMetrics.Density;
        }
    }

    public class Resources : Java.Lang.Object {
        internal static readonly Resources System = new Resources();
        readonly Configuration configuration = new Configuration();
        readonly Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics { Density = 2f, WidthPixels = 720, HeightPixels = 1280 };

        public virtual float GetDimension( int id ) => AppResources.Dimension( id );

        public virtual int GetIdentifier( string name, string defType, string defPackage ) =>
            defPackage == "android" || string.IsNullOrEmpty( defType ) ? 0 : AppResources.Id( char.ToUpperInvariant( defType[0] ) + defType.Substring( 1 ), name );

        public virtual Configuration Configuration => configuration;
        public virtual Android.Util.DisplayMetrics DisplayMetrics => metrics;

        public class NotFoundException : Java.Lang.RuntimeException {
            internal NotFoundException( int id ) : base( "Resource ID #0x" + id.ToString( "x" ) ) { }
            internal NotFoundException( string message ) : base( message ) { }
        }
    }

    public class Configuration : Java.Lang.Object {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public HardKeyboardHidden HardKeyboardHidden { get; set; } = HardKeyboardHidden.Yes;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public enum Orientation {
        Portrait = 1,
        Landscape = 2
    }

    public enum HardKeyboardHidden {
        Yes = 2
    }

    public sealed class AssetManager : Java.Lang.Object {
        internal static readonly AssetManager Instance = new AssetManager();
        public Stream Open( string fileName ) => File.OpenRead( Path.Combine( AppContext.BaseDirectory, "Assets", fileName ) );
    }

    public class TypedArray : Java.Lang.Object {
        public virtual Android.Graphics.Drawables.Drawable GetDrawable( int index ) => new Android.Graphics.Drawables.ColorDrawable( 0 );
        public virtual void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object {
        internal ColorStateList( int color ) { }
    }
}

namespace Android.Content.PM {
    public enum LaunchMode {
        Multiple = 0,
        SingleTop = 1
    }

    public enum ScreenOrientation {
        Unspecified = -1
    }

    public enum Permission {
        Denied = -1,
        Granted = 0
    }

    // Only the app's own package is installed.
    public abstract class PackageManager : Java.Lang.Object {
        internal static readonly PackageManager Instance = new Manager();
        internal string Name => "com." + (Android.App.Application.Current?.GetType().Namespace ?? "app").ToLowerInvariant() + ".app";

        public abstract PackageInfo GetPackageInfo( string packageName, [Android.Runtime.GeneratedEnum] PackageInfoFlags flags );

        sealed class Manager : PackageManager {
            public override PackageInfo GetPackageInfo( string packageName, PackageInfoFlags flags ) =>
                packageName == Name ? new PackageInfo() : throw new Java.Lang.Exception( "NameNotFoundException: " + packageName );
        }
    }

    public class PackageInfo : Java.Lang.Object { }

    [Flags]
    public enum PackageInfoFlags {
        None = 0
    }
}
