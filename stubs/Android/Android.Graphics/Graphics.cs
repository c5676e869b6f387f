// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// Android.Graphics(.Drawables) — nothing is drawn; colors, rectangles and bitmaps keep their values.
using System;
using System.Globalization;

namespace Android.Graphics {
    public struct Color {
        readonly int argb;

        public Color( int argb ) { this.argb = argb; }
        public Color( int r, int g, int b ) { argb = unchecked((int)0xFF000000) | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Red => new Color( 255, 0, 0 );
        public static Color White => new Color( 255, 255, 255 );
        public static Color Black => new Color( 0, 0, 0 );
        public static Color DarkGray => new Color( 68, 68, 68 );

        public static implicit operator int( Color c ) => c.argb;
        public static Color Rgb( int red, int green, int blue ) => new Color( red, green, blue );

        // "#RRGGBB" or "#AARRGGBB", as android.graphics.Color.parseColor.
        public static Color ParseColor( string colorString ) {
            var hex = colorString?.TrimStart( '#' ) ?? "";
            if( (hex.Length != 6 && hex.Length != 8) || !uint.TryParse( hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v ) ) {
                throw new ArgumentException( "Unknown color: " + colorString );
            }
            return new Color( unchecked((int)(hex.Length == 6 ? v | 0xFF000000 : v)) );
        }

        public override string ToString() => "#" + ((uint)argb).ToString( "X8" );
    }

    public class Canvas : Java.Lang.Object { }

    public sealed class Rect : Java.Lang.Object {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect() { }
        public void Set( int left, int top, int right, int bottom ) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() => Right - Left;
    }

    public class Paint : Java.Lang.Object {
        public virtual float MeasureText( string text ) => (text?.Length ?? 0) * 8f;
    }

    [Flags]
    public enum PaintFlags {
        UnderlineText = 8
    }

    public class Typeface : Java.Lang.Object {
        public static Typeface Default { get; } = new Typeface();
    }

    public enum TypefaceStyle {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    // Reads only the size of a PNG or JPEG image (pixels stay blank); other data is no image (null), as on a phone.
    public static class BitmapFactory {
        public static Bitmap DecodeByteArray( byte[] data, int offset, int length ) {
            var b = data.AsSpan( offset, length ).ToArray();
            int Int( int at, int size ) => size == 4 ? b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3] : b[at] << 8 | b[at + 1];
            if( length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' ) {
                return Bitmap.CreateBitmap( new int[Int( 16, 4 ) * Int( 20, 4 )], Int( 16, 4 ), Int( 20, 4 ), Bitmap.Config.Argb8888 );
            }
            for( int at = 2; length > 4 && b[0] == 0xFF && b[1] == 0xD8 && at + 9 < length && b[at] == 0xFF; at += 2 + Int( at + 2, 2 ) ) {
                if( b[at + 1] >= 0xC0 && b[at + 1] <= 0xC3 ) {
                    return Bitmap.CreateBitmap( new int[Int( at + 7, 2 ) * Int( at + 5, 2 )], Int( at + 7, 2 ), Int( at + 5, 2 ), Bitmap.Config.Argb8888 );
                }
            }
            return null;
        }
    }

    public sealed class Bitmap : Java.Lang.Object {
        readonly int[] pixels;

        Bitmap( int[] pixels, int width, int height ) { this.pixels = pixels; Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        public void GetPixels( int[] pixels, int offset, int stride, int x, int y, int width, int height ) {
            for( int row = 0; row < height; row++ ) {
                Array.Copy( this.pixels, (y + row) * Width + x, pixels, offset + row * stride, width );
            }
        }

        public static Bitmap CreateBitmap( int[] colors, int width, int height, Config config ) => new Bitmap( (int[])colors.Clone(), width, height );

        public sealed class Config : Java.Lang.Object {
            public static Config Argb8888 { get; } = new Config();
        }
    }
}

namespace Android.Graphics.Drawables {
    public abstract class Drawable : Java.Lang.Object {
        public Android.Graphics.Rect Bounds { get; set; } = new Android.Graphics.Rect();
        public abstract void Draw( Android.Graphics.Canvas canvas );
        public virtual int IntrinsicHeight => -1;
        public virtual int IntrinsicWidth => -1;
        public virtual void SetBounds( int left, int top, int right, int bottom ) => Bounds.Set( left, top, right, bottom );
    }

    // The blank placeholder for any drawable resource (no art ships with the app).
    internal sealed class ColorDrawable : Drawable {
        internal ColorDrawable( int color ) { Color = color; }
        internal int Color { get; }
        public override void Draw( Android.Graphics.Canvas canvas ) { }
    }
}
