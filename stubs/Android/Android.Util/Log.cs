// Stand-in for the Android platform (Xamarin.Android's Mono.Android): android.util.Log, written to standard error.
using System;

namespace Android.Util {
    public enum LogPriority {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }

    public static class Log {
        /// <summary>Lowest priority that is printed; the phone raises it to keep its screen readable.</summary>
        public static LogPriority MinPriority = LogPriority.Warn;

        public static int WriteLine( LogPriority priority, string tag, string msg ) {
            if( priority >= MinPriority ) {
                Console.Error.WriteLine( $"{priority} {tag}: {msg}" );
            }
            return 0;
        }

        public static int WriteLine( LogPriority priority, string tag, string format, params object[] args ) {
            return WriteLine( priority, tag, args == null || args.Length == 0 ? format : string.Format( format, args ) );
        }
    }
}
