/*
 * Android application class that, at process start, logs the device memory class and two calendar
 * objects, runs Resource.UpdateIdValues and passes itself to the shared AppState singleton. The
 * memory callbacks log available memory, plus total memory on API 16 and later.
 */
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Common.Util;

namespace VELSANIA {
    [Application( Theme = "@android:style/Theme.DeviceDefault" )]
    public class App : Application {
        /// <summary>
        /// The Android runtime uses this constructor to wrap the existing Java object, so it must
        /// stay.
        /// </summary>
        public App( System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer )
            : base( javaReference, transfer ) {}

        public override void OnCreate() {
            base.OnCreate();

            // MemoryClass is the per-app heap limit in megabytes.
            int memoryClass = ActivityManager.FromContext( this ).MemoryClass;
            D.LogD( $"{this} - {memoryClass}" );

            D.LogD( new ThaiBuddhistCalendar().ToString() );
            D.LogD( new UmAlQuraCalendar().ToString() );

            Resource.UpdateIdValues();

            // Runs last, so AppState starts after resource ids have been updated.
            UI.AppState.Instance.OnCreate( this );
        }

        public override void OnTrimMemory( [Android.Runtime.GeneratedEnum] TrimMemory level ) {
            base.OnTrimMemory( level );

            D.LogD( $"{this} - {level}" );

            var memoryInfo = new ActivityManager.MemoryInfo();
            ActivityManager.FromContext( this ).GetMemoryInfo( memoryInfo );

            // TotalMem only exists from API 16, so older devices log available memory alone.
            if( (int)Build.VERSION.SdkInt >= 16 ) {
                D.LogD( $"{this} - {memoryInfo.AvailMem}/{memoryInfo.TotalMem}" );
            }
            else {
                D.LogD( $"{this} - {memoryInfo.AvailMem}" );
            }
        }

        public override void OnLowMemory() {
            base.OnLowMemory();

            var memoryInfo = new ActivityManager.MemoryInfo();
            ActivityManager.FromContext( this ).GetMemoryInfo( memoryInfo );

            if( (int)Build.VERSION.SdkInt >= 16 ) {
                D.LogD( $"{this} - {memoryInfo.AvailMem}/{memoryInfo.TotalMem}" );
            }
            else {
                D.LogD( $"{this} - {memoryInfo.AvailMem}" );
            }
        }

        public override void OnTerminate() {
            base.OnTerminate();
            D.LogD( $"{this}" );
        }
    }
}
