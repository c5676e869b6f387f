// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.Util — attribute sets (a layout element's XML attributes) and display metrics.
using System.Collections.Generic;

namespace Android.Util {
    public interface IAttributeSet : Android.Runtime.IJavaObject { }

    // The attributes of one layout XML element, by name without namespace prefix ("id", "text", "layout_width").
    internal sealed class AttributeSet : Java.Lang.Object, IAttributeSet {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        internal string this[string name] => Values.TryGetValue( name, out var v ) ? v : null;
    }

    public class DisplayMetrics : Java.Lang.Object {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public enum ComplexUnitType {
        Px = 0,
        Dip = 1,
        Sp = 2
    }
}
