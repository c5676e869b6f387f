// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// LayoutInflater reads the app's `Resources/layout/<name>.xml` (name from its Resource.Layout by value) and creates the
// views: Android widgets by simple name, support widgets by Java name, project views by full C# class name (through
// their (Context, IAttributeSet) constructor). Ids come from Resource.Id by name. A missing layout or id throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views {
    public class LayoutInflater : Java.Lang.Object {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly Context context;

        LayoutInflater( Context context ) { this.context = context; }

        public static LayoutInflater From( Context context ) => new LayoutInflater( context );
        public static LayoutInflater FromContext( Context context ) => new LayoutInflater( context );
        public virtual LayoutInflater CloneInContext( Context newContext ) => new LayoutInflater( newContext );

        public virtual View Inflate( int resource, ViewGroup root ) => Inflate( resource, root, root != null );

        public virtual View Inflate( int resource, ViewGroup root, bool attachToRoot ) {
            var top = Load( resource );
            if( top.Name.LocalName == "merge" ) {
                if( root == null || !attachToRoot ) {
                    throw new InvalidOperationException( "<merge /> can be used only with a valid ViewGroup root and attachToRoot=true" );
                }
                AddChildren( top, root );
                return root;
            }
            var view = Create( top, root );
            if( root != null && attachToRoot ) {
                root.AddView( view, -1, null );
                return root;
            }
            return view;
        }

        static XElement Load( int resource ) {
            var name = AppResources.Name( "Layout", resource ) ?? throw new Resources.NotFoundException( resource );
            var file = Path.Combine( AppResources.Folder, "layout", name + ".xml" );
            if( !File.Exists( file ) ) {
                throw new Resources.NotFoundException( $"Resource ID #0x{resource:x} (layout/{name}): no file {file}" );
            }
            return XDocument.Load( file ).Root;
        }

        void AddChildren( XElement element, ViewGroup parent ) {
            foreach( var child in element.Elements() ) {
                if( child.Name.LocalName == "include" ) {
                    var layout = (string)child.Attribute( "layout" ) ?? "";
                    var id = AppResources.Id( "Layout", layout.Substring( layout.IndexOf( '/' ) + 1 ) );
                    var top = Load( id != 0 ? id : throw new Resources.NotFoundException( "include " + layout ) );
                    if( top.Name.LocalName == "merge" ) {
                        AddChildren( top, parent );
                    }
                    else {
                        var view = Create( top, parent );
                        Apply( view, Attributes( child ) );
                        parent.AddView( view, -1, null );
                    }
                }
                else {
                    parent.AddView( Create( child, parent ), -1, null );
                }
            }
        }

        View Create( XElement element, ViewGroup parent ) {
            var attrs = Attributes( element );
            var type = TypeOf( element.Name.LocalName == "view" ? (string)element.Attribute( "class" ) : element.Name.LocalName );
            var ctor = type.GetConstructor( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof( Context ), typeof( IAttributeSet ) }, null );
            View view;
            try {
                view = ctor != null ? (View)ctor.Invoke( new object[] { context, attrs } ) : (View)Activator.CreateInstance( type, context );
            }
            catch( TargetInvocationException e ) {
                throw e.InnerException ?? e;
            }
            Apply( view, attrs );
            if( parent != null ) {
                view.LayoutParameters = parent.GenerateLayoutParams( Size( attrs["layout_width"] ), Size( attrs["layout_height"] ) );
            }
            if( view is ViewGroup group ) {
                AddChildren( element, group );
            }
            return view;
        }

        static AttributeSet Attributes( XElement element ) {
            var attrs = new AttributeSet();
            foreach( var a in element.Attributes() ) {
                if( !a.IsNamespaceDeclaration ) {
                    attrs.Values[a.Name.LocalName] = a.Value;
                }
            }
            return attrs;
        }

        static void Apply( View view, AttributeSet attrs ) {
            var id = attrs["id"];
            if( id != null && !id.StartsWith( "@android:" ) ) {
                var name = id.Substring( id.IndexOf( '/' ) + 1 );
                view.Id = AppResources.Id( "Id", name ) is int v && v != 0 ? v : throw new Resources.NotFoundException( "no Resource.Id." + name + " for " + id );
            }
            if( attrs["visibility"] is string visibility ) {
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            if( attrs["enabled"] == "false" ) {
                view.Enabled = false;
            }
            if( view is Android.Widget.TextView text ) {
                if( attrs["text"] != null ) {
                    text.Text = AppResources.Text( attrs["text"] );
                }
                if( attrs["hint"] != null ) {
                    text.Hint = AppResources.Text( attrs["hint"] );
                }
            }
            if( view is Android.Widget.CompoundButton check && attrs["checked"] == "true" ) {
                check.Checked = true;
            }
        }

        static int Size( string value ) =>
            value == null || value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : int.TryParse( new string( value.TakeWhile( char.IsDigit ).ToArray() ), out var n ) ? n : 0;

        // TextView → Android.Widget.TextView; android.support.v7.widget.RecyclerView → Android.Support.V7.Widget.RecyclerView;
        // a project view by its C# full name (or the Java name of its [Register]).
        static Type TypeOf( string tag ) {
            lock( types ) {
                if( types.TryGetValue( tag, out var known ) ) {
                    return known;
                }
                var own = typeof( View ).Assembly;
                Type type = null;
                if( !tag.Contains( '.' ) ) {
                    type = new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select( ns => own.GetType( ns + tag ) ).FirstOrDefault( t => t != null );
                }
                else if( tag.StartsWith( "android." ) ) {
                    type = own.GetType( string.Join( ".", tag.Split( '.' ).Select( s => char.ToUpperInvariant( s[0] ) + s.Substring( 1 ) ) ) );
                }
                if( type == null ) {
                    var all = AppDomain.CurrentDomain.GetAssemblies().Where( a => !a.IsDynamic ).ToArray();
                    type = all.Select( a => a.GetType( tag ) ).FirstOrDefault( t => t != null )
                        ?? all.SelectMany( Types ).FirstOrDefault( t => t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name == tag );
                }
                if( type == null || !typeof( View ).IsAssignableFrom( type ) ) {
                    throw new InvalidOperationException( "Binary XML file: Error inflating class " + tag );
                }
                return types[tag] = type;
            }
        }

        static IEnumerable<Type> Types( Assembly a ) {
            try {
                return a.GetTypes();
            }
            catch( ReflectionTypeLoadException e ) {
                return e.Types.Where( t => t != null );
            }
        }
    }
}
