// Stand-ins for outside libraries the app calls that no registry serves for .NET: Plugin.Clipboard (the clipboard keeps
// the text), Microsoft AppCenter (crash reporting and analytics service: inert), and ZXing.Net's Android BarcodeWriter
// (ZXing.Net's generic writer with a renderer to an Android.Graphics.Bitmap).
using System;
using ZXing.Common;
using ZXing.Rendering;

namespace Plugin.Clipboard.Abstractions {
    public interface IClipboard {
        void SetText( string text );
    }
}

namespace Plugin.Clipboard {
    public static class CrossClipboard {
        public static Plugin.Clipboard.Abstractions.IClipboard Current { get; } = new Board();

        sealed class Board : Plugin.Clipboard.Abstractions.IClipboard {
            internal string Text;
            public void SetText( string text ) { Text = text; }
        }
    }
}

namespace Microsoft.AppCenter {
    public class AppCenter {
        public static void Start( string appSecret, params Type[] services ) { }
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;
    }

    public enum LogLevel {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }
}

namespace Microsoft.AppCenter.Analytics {
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes {
    public class Crashes { }
}

namespace ZXing {
    public class BarcodeWriter : BarcodeWriter<Android.Graphics.Bitmap> {
        public BarcodeWriter() { Renderer = new BitmapRenderer(); }

        sealed class BitmapRenderer : IBarcodeRenderer<Android.Graphics.Bitmap> {
            public Android.Graphics.Bitmap Render( BitMatrix matrix, BarcodeFormat format, string content ) => Render( matrix, format, content, null );

            public Android.Graphics.Bitmap Render( BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options ) {
                var pixels = new int[matrix.Width * matrix.Height];
                for( int y = 0; y < matrix.Height; y++ ) {
                    for( int x = 0; x < matrix.Width; x++ ) {
                        pixels[y * matrix.Width + x] = matrix[x, y] ? Android.Graphics.Color.Black : Android.Graphics.Color.White;
                    }
                }
                return Android.Graphics.Bitmap.CreateBitmap( pixels, matrix.Width, matrix.Height, Android.Graphics.Bitmap.Config.Argb8888 );
            }
        }
    }
}
