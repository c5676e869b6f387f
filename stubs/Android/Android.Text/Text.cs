// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.Text(.Format, .Method) — text change events, input types and filters (a length filter is applied).
using System;
using System.Collections.Generic;

namespace Android.Text {
    public class TextChangedEventArgs : EventArgs {
        internal TextChangedEventArgs( string text ) { Text = text; }
        public IEnumerable<char> Text { get; }
    }

    [Flags]
    public enum InputTypes {
        ClassText = 1,
        ClassNumber = 2,
        TextVariationPassword = 128,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288
    }

    public interface IInputFilter : Android.Runtime.IJavaObject { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter {
        public InputFilterLengthFilter( int max ) { Max = max; }
        internal int Max { get; }
    }

    public class TextUtils : Java.Lang.Object {
        public sealed class TruncateAt : Java.Lang.Object {
            public static TruncateAt Middle { get; } = new TruncateAt();
        }
    }

    public class TextPaint : Android.Graphics.Paint { }
}

namespace Android.Text.Format {
    public class DateFormat : Java.Lang.Object {
        public static bool Is24HourFormat( Android.Content.Context context ) => true;
    }
}

namespace Android.Text.Method {
    public interface IMovementMethod : Android.Runtime.IJavaObject { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
