// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// the Android.Widget views other than lists — text, buttons, check boxes, images, progress, layouts, pickers — keeping
// their values in fields, plus Toast (kept for the phone's screen print) and PopupWindow.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget {
    public class TextView : View {
        string text = "";
        Android.Text.IInputFilter[] filters;

        public TextView( Context context ) : base( context ) { }

        // Like android.widget.TextView.setText, every assignment notifies the text watchers.
        public string Text {
            get => text;
            set {
                text = value ?? "";
                int max = filters?.OfType<Android.Text.InputFilterLengthFilter>().Select( f => f.Max ).DefaultIfEmpty( int.MaxValue ).Min() ?? int.MaxValue;
                if( text.Length > max ) {
                    text = text.Substring( 0, max );
                }
                TextChanged?.Invoke( this, new Android.Text.TextChangedEventArgs( text ) );
            }
        }

        public virtual void SetText( int resid ) => Text = Context.GetString( resid );

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        internal bool OnEditorAction( Android.Views.InputMethods.ImeAction action ) {
            var args = new EditorActionEventArgs( action );
            EditorAction?.Invoke( this, args );
            return EditorAction != null && args.Handled;
        }

        public class EditorActionEventArgs : EventArgs {
            internal EditorActionEventArgs( Android.Views.InputMethods.ImeAction actionId ) { ActionId = actionId; }
            public bool Handled { get; set; } = true;
            public Android.Views.InputMethods.ImeAction ActionId { get; }
        }

        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public virtual Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint();
        public virtual Android.Graphics.PaintFlags PaintFlags { get; set; }
        public virtual Android.Graphics.Typeface Typeface { get; set; }
        public string Hint { get; set; }
        public virtual Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public virtual Android.Text.InputTypes InputType { get; set; }

        public virtual void SetCompoundDrawablesRelative( Android.Graphics.Drawables.Drawable start, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable end, Android.Graphics.Drawables.Drawable bottom ) { }
        public virtual void SetCompoundDrawablesWithIntrinsicBounds( int left, int top, int right, int bottom ) { }
        public virtual Android.Graphics.Drawables.Drawable[] GetCompoundDrawables() => new Android.Graphics.Drawables.Drawable[4];
        public virtual void SetTextColor( Android.Graphics.Color color ) { }
        public virtual void SetTextColor( Android.Content.Res.ColorStateList colors ) { }
        public virtual void SetTextSize( ComplexUnitType unit, float size ) { }
        public virtual void SetTypeface( Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style ) { Typeface = tf; }
        public virtual void SetWidth( int pixels ) { }
        public virtual void SetFilters( Android.Text.IInputFilter[] filters ) { this.filters = filters; }
        public int Length() => text.Length;
    }

    public class EditText : TextView {
        public EditText( Context context ) : base( context ) {
            Focusable = true;
            Clickable = true;
        }
        public EditText( Context context, IAttributeSet attrs ) : this( context ) { }
        public virtual void SelectAll() { }
        public virtual void SetSelection( int index ) { }
    }

    public class AutoCompleteTextView : EditText {
        public AutoCompleteTextView( Context context ) : base( context ) { }
        public virtual IListAdapter Adapter { get; set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
    }

    public class Button : TextView {
        public Button( Context context ) : base( context ) { Clickable = true; }
    }

    public abstract class CompoundButton : Button {
        bool isChecked;
        IOnCheckedChangeListener listener;

        public CompoundButton( Context context ) : base( context ) { }

        public virtual bool Checked {
            get => isChecked;
            set {
                if( isChecked != value ) {
                    isChecked = value;
                    listener?.OnCheckedChanged( this, value );
                    CheckedChange?.Invoke( this, new CheckedChangeEventArgs( value ) );
                }
            }
        }

        internal virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick() {
            Toggle();
            return base.PerformClick();
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs {
            internal CheckedChangeEventArgs( bool isChecked ) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public interface IOnCheckedChangeListener : IJavaObject {
            void OnCheckedChanged( CompoundButton buttonView, bool isChecked );
        }

        public virtual void SetOnCheckedChangeListener( IOnCheckedChangeListener listener ) { this.listener = listener; }
    }

    public class CheckBox : CompoundButton {
        public CheckBox( Context context ) : base( context ) { }
    }

    public class RadioButton : CompoundButton {
        public RadioButton( Context context ) : base( context ) { }
        internal override void Toggle() => Checked = true;
    }

    public class CheckedTextView : TextView {
        public CheckedTextView( Context context ) : base( context ) { }
        public virtual bool Checked { get; set; }
    }

    public class ImageView : View {
        public ImageView( Context context ) : base( context ) { }
        // A picture drawn by the app (a QR code...) is kept for the phone's screen print; resources are blank art.
        internal Android.Graphics.Bitmap Bitmap { get; private set; }
        public virtual void SetImageResource( int resId ) { Bitmap = null; }
        public virtual void SetImageDrawable( Android.Graphics.Drawables.Drawable drawable ) { Bitmap = null; }
        public virtual void SetImageBitmap( Android.Graphics.Bitmap bm ) { Bitmap = bm; }
        public virtual void SetColorFilter( Android.Graphics.Color color ) { }
        public virtual void SetScaleType( ScaleType scaleType ) { }

        public class ScaleType : Java.Lang.Object {
            public static ScaleType Center { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView {
        public ImageButton( Context context ) : base( context ) { Clickable = true; }
    }

    public class ProgressBar : View {
        int max = 100, progress;

        public ProgressBar( Context context ) : base( context ) { }

        public virtual int Max {
            get => max;
            set => max = Math.Max( 0, value );
        }

        public virtual int Progress {
            get => progress;
            set => SetProgress( value, false );
        }

        internal void SetProgress( int value, bool fromUser ) {
            value = Math.Clamp( value, 0, max );
            if( value != progress ) {
                progress = value;
                OnProgressChanged( fromUser );
            }
        }

        internal virtual void OnProgressChanged( bool fromUser ) { }
    }

    public abstract class AbsSeekBar : ProgressBar {
        public AbsSeekBar( Context context ) : base( context ) { Focusable = true; }
    }

    public class SeekBar : AbsSeekBar {
        public SeekBar( Context context ) : base( context ) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        // The phone drags the thumb to a value.
        internal void Drag( int value ) {
            StartTrackingTouch?.Invoke( this, new StartTrackingTouchEventArgs() );
            SetProgress( value, true );
        }

        internal override void OnProgressChanged( bool fromUser ) => ProgressChanged?.Invoke( this, new ProgressChangedEventArgs( Progress, fromUser ) );

        public class ProgressChangedEventArgs : EventArgs {
            internal ProgressChangedEventArgs( int progress, bool fromUser ) { Progress = progress; FromUser = fromUser; }
            public int Progress { get; }
            internal bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs { }
    }

    public class LinearLayout : ViewGroup {
        public LinearLayout( Context context ) : base( context ) { }
        public LinearLayout( Context context, IAttributeSet attrs ) : base( context, attrs ) {
            Orientation = (attrs as AttributeSet)?["orientation"] == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }
        internal override ViewGroup.LayoutParams GenerateLayoutParams( int width, int height ) => new LayoutParams( width, height );
        public virtual Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams {
            public LayoutParams( int width, int height ) : base( width, height ) { }
        }
    }

    public class RelativeLayout : ViewGroup {
        public RelativeLayout( Context context ) : base( context ) { }
        public RelativeLayout( Context context, IAttributeSet attrs ) : base( context, attrs ) { }
        public RelativeLayout( Context context, IAttributeSet attrs, int defStyleAttr ) : base( context, attrs, defStyleAttr ) { }

        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }
        internal override ViewGroup.LayoutParams GenerateLayoutParams( int width, int height ) => new LayoutParams( width, height );

        public new class LayoutParams : MarginLayoutParams {
            public LayoutParams( int width, int height ) : base( width, height ) { }
            public virtual void AddRule( LayoutRules verb, int anchor ) { }
        }
    }

    public enum LayoutRules {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3
    }

    public class FrameLayout : ViewGroup {
        public FrameLayout( Context context ) : base( context ) { }
        public FrameLayout( Context context, IAttributeSet attrs ) : base( context, attrs ) { }
        public FrameLayout( Context context, IAttributeSet attrs, int defStyleAttr ) : base( context, attrs, defStyleAttr ) { }
        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }
    }

    public class ScrollView : FrameLayout {
        public ScrollView( Context context ) : base( context ) { }
    }

    public class HorizontalScrollView : FrameLayout {
        public HorizontalScrollView( Context context ) : base( context ) { }
        public HorizontalScrollView( Context context, IAttributeSet attrs ) : base( context, attrs ) { }
    }

    public class AbsoluteLayout : ViewGroup {
        public AbsoluteLayout( Context context ) : base( context ) { }
        protected override void OnLayout( bool changed, int l, int t, int r, int b ) { }
    }

    public class DatePicker : FrameLayout {
        IOnDateChangedListener listener;

        public DatePicker( Context context ) : base( context ) { }

        internal DateTime Date { get; private set; } = DateTime.Today;
        public virtual CalendarView CalendarView => calendar ??= new CalendarView( Context );
        CalendarView calendar;

        public virtual void Init( int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener ) {
            Date = new DateTime( year, monthOfYear + 1, dayOfMonth );
            listener = onDateChangedListener;
        }

        internal void Pick( DateTime date ) {
            Date = date.Date;
            listener?.OnDateChanged( this, date.Year, date.Month - 1, date.Day );
        }

        public interface IOnDateChangedListener : IJavaObject {
            void OnDateChanged( DatePicker view, int year, int monthOfYear, int dayOfMonth );
        }
    }

    public class CalendarView : FrameLayout {
        public CalendarView( Context context ) : base( context ) { }
        public virtual bool ShowWeekNumber { get; set; }
        public virtual int FocusedMonthDateColor { get; set; }
    }

    public class TimePicker : FrameLayout {
        public TimePicker( Context context ) : base( context ) {
            Hour = DateTime.Now.Hour;
            Minute = DateTime.Now.Minute;
        }

        public virtual Java.Lang.Integer CurrentHour {
            get => Hour;
            set => Hour = (int)value;
        }

        public virtual Java.Lang.Integer CurrentMinute {
            get => Minute;
            set => Minute = (int)value;
        }

        public virtual int Hour { get; set; }
        public virtual int Minute { get; set; }
        public virtual void SetIs24HourView( Java.Lang.Boolean is24HourView ) { }
    }

    public enum Orientation {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength {
        Short = 0,
        Long = 1
    }

    // Shown toasts are kept until the phone prints them.
    public class Toast : Java.Lang.Object {
        internal static readonly List<string> Shown = new List<string>();
        readonly string text;

        Toast( string text ) { this.text = text; }

        public static Toast MakeText( Context context, string text, ToastLength duration ) => new Toast( text );
        public static Toast MakeText( Context context, int resId, ToastLength duration ) => new Toast( context.GetString( resId ) );

        public virtual void Show() {
            lock( Shown ) {
                Shown.Add( text );
            }
        }
    }

    // A shown popup is a window above the activity: the phone prints it, taps into it and dismisses it with `back`.
    public class PopupWindow : Java.Lang.Object {
        internal static readonly List<PopupWindow> Showing = new List<PopupWindow>();

        public PopupWindow( Context context ) { }

        public virtual View ContentView { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool Touchable { get; set; } = true;
        public virtual bool OutsideTouchable { get; set; }
        public virtual int Width { get; set; }
        public virtual int Height { get; set; }

        public virtual void Dismiss() {
            lock( Showing ) {
                Showing.Remove( this );
            }
        }

        public virtual void ShowAsDropDown( View anchor, int xoff, int yoff ) {
            lock( Showing ) {
                Showing.Remove( this );
                Showing.Add( this );
            }
        }
    }
}
