// Stand-ins for the push notification service the app calls (Google Play services and Firebase Cloud Messaging, from
// the Xamarin.GooglePlayServices and Xamarin.Firebase bindings): inert — the device has no Play services, so no push
// token ever comes and the app polls instead.
using Android.Content;

namespace Android.Gms.Common {
    public class GoogleApiAvailability : Java.Lang.Object {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public virtual int IsGooglePlayServicesAvailable( Context context ) => ConnectionResult.ServiceMissing;
    }

    public sealed class ConnectionResult : Java.Lang.Object {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }
}

namespace Firebase {
    public sealed class FirebaseApp : Java.Lang.Object {
        public static FirebaseApp InitializeApp( Context context ) => new FirebaseApp();
    }
}

namespace Firebase.Iid {
    public class FirebaseInstanceId : Java.Lang.Object {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public virtual string Token => null;
    }
}
