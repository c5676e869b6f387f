// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// framework resource ids (Android.Resource), and the small inert corners: media, net, provider, bluetooth, web view.
// Namespaces the app imports without using get a placeholder each so its `using` lines compile.
namespace Android {
    public sealed class Resource : Java.Lang.Object {
        public sealed class Attribute : Java.Lang.Object {
            public const int ListDivider = 16843284;
        }

        public sealed class Color : Java.Lang.Object {
            public const int Transparent = 17170445;
            public const int DarkerGray = 17170432;
        }

        public sealed class Drawable : Java.Lang.Object {
            public const int IcDialogAlert = 17301543;
            public const int ArrowUpFloat = 17301540;
            public const int ArrowDownFloat = 17301539;
        }

        public sealed class String : Java.Lang.Object {
            public const int Ok = 17039370;
            public const int Cancel = 17039360;
        }

        public sealed class Style : Java.Lang.Object {
            public const int ThemeLight = 16973836;
            public const int TextAppearanceDeviceDefaultSmall = 16974258;
            public const int TextAppearanceDeviceDefaultMedium = 16974256;
        }
    }
}

namespace Android.Animation { internal static class Placeholder { } }
namespace Android.Annotation { internal static class Placeholder { } }
namespace Android.Database { internal static class Placeholder { } }
namespace Android.InputMethodServices { internal static class Placeholder { } }
namespace Android.Locations { internal static class Placeholder { } }
namespace Android.OS.Storage { internal static class Placeholder { } }
namespace Android.Speech { internal static class Placeholder { } }
namespace Org.Json { internal static class Placeholder { } }

namespace Android.Bluetooth {
    public sealed class BluetoothClass : Java.Lang.Object { }
}

namespace Android.Media {
    public class RingtoneManager : Java.Lang.Object {
        public const string ActionRingtonePicker = "android.intent.action.RINGTONE_PICKER";
        public const string ExtraRingtoneDefaultUri = "android.intent.extra.ringtone.DEFAULT_URI";
        public const string ExtraRingtoneExistingUri = "android.intent.extra.ringtone.EXISTING_URI";
        public const string ExtraRingtonePickedUri = "android.intent.extra.ringtone.PICKED_URI";
        public const string ExtraRingtoneShowDefault = "android.intent.extra.ringtone.SHOW_DEFAULT";
        public const string ExtraRingtoneTitle = "android.intent.extra.ringtone.TITLE";
        public const string ExtraRingtoneType = "android.intent.extra.ringtone.TYPE";

        // The system's ringtone picker, as a dialog of a few tones: OK answers the checked tone's uri (None: no uri), Cancel nothing.
        internal static void Pick( Android.Content.Context context, Android.Content.Intent intent, System.Action<Android.App.Result, Android.Content.Intent> answer ) {
            var fallback = intent.GetParcelableExtra( ExtraRingtoneDefaultUri ) ?? Android.Provider.Settings.System.DefaultNotificationUri;
            var uris = new[] { fallback.ToString(), null, "content://media/internal/audio/media/1", "content://media/internal/audio/media/2" };
            var existing = intent.GetParcelableExtra( ExtraRingtoneExistingUri )?.ToString();
            int chosen = existing == Android.Provider.Settings.System.DefaultNotificationUri.ToString() ? 0 : System.Array.IndexOf( uris, existing );
            new Android.App.AlertDialog.Builder( context ).SetTitle( intent.GetStringExtra( ExtraRingtoneTitle ) )
                .SetSingleChoiceItems( new[] { "Default", "None", "Chime", "Bell" }, chosen, ( s, e ) => chosen = e.Which )
                .SetPositiveButton( "OK", ( s, e ) => answer( Android.App.Result.Ok, new Android.Content.Intent().PutExtra( ExtraRingtonePickedUri,
                    chosen == 1 ? null : Android.Net.Uri.Parse( uris[System.Math.Max( chosen, 0 )] ) ) ) )
                .SetNegativeButton( "Cancel", ( s, e ) => answer( Android.App.Result.Canceled, null ) ).Show();
        }
    }

    [System.Flags]
    public enum RingtoneType {
        Notification = 2
    }
}

namespace Android.Net {
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable {
        readonly string text;
        Uri( string text ) { this.text = text; }
        public static Uri Parse( string uriString ) => new StringUri( uriString );
        public static Uri FromParts( string scheme, string ssp, string fragment ) => new StringUri( scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment) );
        public override string ToString() => text;
        sealed class StringUri : Uri { internal StringUri( string text ) : base( text ) { } }
    }
}

namespace Android.Provider {
    public sealed class Settings : Java.Lang.Object {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public sealed class Secure : Java.Lang.Object {
            public const string AndroidId = "android_id";
            public static string GetString( Android.Content.ContentResolver resolver, string name ) => name == AndroidId ? "a0d1e2a3d4e5a6d7" : null;
        }

        public sealed class System : Java.Lang.Object {
            public static Android.Net.Uri DefaultNotificationUri => Android.Net.Uri.Parse( "content://settings/system/notification_sound" );
        }
    }
}

namespace Android.Webkit {
    // Keeps what was loaded last, for the screen print.
    public class WebView : Android.Widget.AbsoluteLayout {
        public WebView( Android.Content.Context context ) : base( context ) { }
        public virtual WebSettings Settings { get; } = new Defaults();
        internal string Data { get; private set; }

        public virtual void LoadDataWithBaseURL( string baseUrl, string data, string mimeType, string encoding, string historyUrl ) { Data = data; }
        public virtual void LoadUrl( string url, System.Collections.Generic.IDictionary<string, string> additionalHttpHeaders ) { Data = url; }

        sealed class Defaults : WebSettings {
            public override string DefaultTextEncodingName { get; set; } = "UTF-8";
        }
    }

    public abstract class WebSettings : Java.Lang.Object {
        public abstract string DefaultTextEncodingName { get; set; }
    }
}
