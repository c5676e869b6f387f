using System;
using System.Linq;
using System.Reflection;

namespace VELSANIA {
    public partial class Resource {
        // As Xamarin's generated one: the library resource classes (Resource classes deriving from this one) get the
        // app's values of the fields they declare, by kind and name.
        public static void UpdateIdValues() {
            const BindingFlags statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
            foreach( var library in typeof( Resource ).Assembly.GetTypes().Where( t => t.IsSubclassOf( typeof( Resource ) ) ) ) {
                foreach( var kind in library.GetNestedTypes() ) {
                    var app = typeof( Resource ).GetNestedType( kind.Name );
                    foreach( var field in kind.GetFields( statics ).Where( f => !f.IsLiteral && !f.IsInitOnly && f.FieldType == typeof( int ) ) ) {
                        var value = app?.GetField( field.Name, statics );
                        if( value != null ) {
                            field.SetValue( null, value.GetValue( null ) );
                        }
                    }
                }
            }
        }

        public partial class Drawable {
            // The drawable of an icon name the server or a plugin gives ("ic_menu_alarm"), 0 if the app has none.
            public static int GetResourceId( string iconPath ) {
                var field = string.IsNullOrEmpty( iconPath ) ? null : typeof( Drawable ).GetField( System.IO.Path.GetFileNameWithoutExtension( iconPath ), BindingFlags.Public | BindingFlags.Static );
                return field == null ? 0 : (int)field.GetValue( null );
            }

            // The icon of a location type ("Farm", "House", "Section", ...); a farm's for an unknown type.
            public static int GetLocationResourceId( string locationType ) {
                int id = GetResourceId( "ic_server_location_" + (locationType ?? string.Empty).ToLowerInvariant() );
                return id != 0 ? id : ic_server_location_farm;
            }
        }
    }
}
