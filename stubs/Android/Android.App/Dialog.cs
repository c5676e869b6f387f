// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// dialogs. A shown dialog stays open (a window above the activity, printed by the phone) until dismissed; an alert
// keeps its title, message, item list, custom view and buttons; a button click runs its handler, then dismisses.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App {
    public class Dialog : Java.Lang.Object, IDialogInterface {
        internal static readonly List<Dialog> Showing = new List<Dialog>();
        internal const int Positive = -1, Negative = -2, Neutral = -3;

        internal bool cancelable = true;
        IDialogInterfaceOnKeyListener keyListener;

        public Dialog( Context context ) { Context = context; }

        internal Context Context { get; }
        // The DialogFragment that shows this dialog (for the screen print).
        internal object Owner { get; set; }
        internal string Title { get; set; }
        internal string Message { get; set; }
        internal ListView List { get; set; }
        internal View Content { get; set; }
        internal readonly SortedDictionary<int, (string text, Action<int> click)> Buttons = new SortedDictionary<int, (string, Action<int>)>( Comparer<int>.Create( ( a, b ) => b.CompareTo( a ) ) );
        internal Action<Dialog> Dismissed { get; set; }
        internal bool IsShowing { get { lock( Showing ) { return Showing.Contains( this ); } } }

        public virtual void Show() {
            lock( Showing ) {
                if( !Showing.Contains( this ) ) {
                    Showing.Add( this );
                }
            }
        }

        public void Dismiss() {
            bool was;
            lock( Showing ) {
                was = Showing.Remove( this );
            }
            // As on Android, the dismiss listener gets a message on the main queue: what the click's handler posts runs first.
            var dismissed = Dismissed;
            if( was && dismissed != null ) {
                Looper.Post( () => dismissed( this ) );
            }
        }

        // The back key: the key listener first, then a cancelable dialog is dismissed.
        internal void Back() {
            if( keyListener != null && keyListener.OnKey( this, Keycode.Back, new KeyEvent() ) ) {
                return;
            }
            if( cancelable ) {
                Dismiss();
            }
        }

        internal void Click( int which ) {
            Buttons[which].click?.Invoke( which );
            Dismiss();
        }

        internal Action<int> Handler( EventHandler<DialogClickEventArgs> handler ) =>
            handler == null ? null : which => handler( this, new DialogClickEventArgs( which ) );

        // An item list as AlertDialog shows it: a ListView whose item click reports `which`.
        internal void SetList( IListAdapter adapter, Action<int> click, bool dismiss, int checkedItem = -1 ) {
            List = new ListView( Context ) { Adapter = adapter };
            if( checkedItem >= -1 && !dismiss ) {
                List.ChoiceMode = ChoiceMode.Single;
                List.SetItemChecked( checkedItem, true );
            }
            List.ItemClick += ( s, e ) => {
                click?.Invoke( e.Position );
                if( dismiss ) {
                    Dismiss();
                }
            };
        }

        public virtual void SetCanceledOnTouchOutside( bool cancel ) { }
        public virtual void SetTitle( string title ) { Title = title; }

        public virtual void SetDismissMessage( Message msg ) {
            if( msg == null ) {
                Dismissed = null;
            }
        }

        public virtual void SetCancelable( bool flag ) { cancelable = flag; }
        public virtual void SetOnKeyListener( IDialogInterfaceOnKeyListener onKeyListener ) { keyListener = onKeyListener; }
        public virtual Window Window { get; } = new PhoneWindow();
    }

    public class AlertDialog : Dialog {
        protected AlertDialog( Context context ) : base( context ) { }

        public virtual void SetMessage( string message ) { Message = message; }

        // As Android's AlertController: a button with no text is not shown.
        internal void SetButton( int which, string text, EventHandler<DialogClickEventArgs> handler ) {
            if( string.IsNullOrEmpty( text ) ) {
                Buttons.Remove( which );
            }
            else {
                Buttons[which] = (text, Handler( handler ));
            }
        }

        public class Builder : Java.Lang.Object {
            readonly Context context;
            readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();

            public Builder( Context context ) { this.context = context; }

            Builder Step( Action<AlertDialog> step ) {
                steps.Add( step );
                return this;
            }

            public virtual AlertDialog Create() {
                var dialog = new AlertDialog( context );
                foreach( var step in steps ) {
                    step( dialog );
                }
                return dialog;
            }

            public virtual AlertDialog Show() {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            public virtual Builder SetAdapter( IListAdapter adapter, IDialogInterfaceOnClickListener listener ) =>
                Step( d => d.SetList( adapter, which => listener?.OnClick( d, which ), true ) );
            public virtual Builder SetIcon( int iconId ) => this;
            public virtual Builder SetMessage( string message ) => Step( d => d.Message = message );
            public virtual Builder SetTitle( string title ) => Step( d => d.Title = title );
            public virtual Builder SetView( View view ) => Step( d => d.Content = view );
            public virtual Builder SetPositiveButton( string text, EventHandler<DialogClickEventArgs> handler ) => Step( d => d.SetButton( Positive, text, handler ) );
            public virtual Builder SetPositiveButton( int textId, EventHandler<DialogClickEventArgs> handler ) => SetPositiveButton( context.GetString( textId ), handler );
            public virtual Builder SetNegativeButton( string text, EventHandler<DialogClickEventArgs> handler ) => Step( d => d.SetButton( Negative, text, handler ) );
            public virtual Builder SetNegativeButton( int textId, EventHandler<DialogClickEventArgs> handler ) => SetNegativeButton( context.GetString( textId ), handler );
            public virtual Builder SetNeutralButton( string text, EventHandler<DialogClickEventArgs> handler ) => Step( d => d.SetButton( Neutral, text, handler ) );
            public virtual Builder SetNeutralButton( int textId, EventHandler<DialogClickEventArgs> handler ) => SetNeutralButton( context.GetString( textId ), handler );
            public virtual Builder SetOnKeyListener( IDialogInterfaceOnKeyListener onKeyListener ) => Step( d => d.SetOnKeyListener( onKeyListener ) );

            public virtual Builder SetSingleChoiceItems( string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler ) =>
                Step( d => d.SetList( new ArrayAdapter<string>( context, 0, items ), d.Handler( handler ), false, checkedItem ) );
        }
    }

    public class ProgressDialog : AlertDialog {
        public ProgressDialog( Context context ) : base( context ) { }
        public bool Indeterminate { get; set; }
    }

    // OK reports the picker's date (the phone may pick another one first).
    public class DatePickerDialog : AlertDialog {
        public DatePickerDialog( Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth ) : base( context ) {
            var picker = new DatePicker( context );
            picker.Init( year, monthOfYear, dayOfMonth, null );
            Content = picker;
            Buttons[Positive] = ("OK", w => callBack?.Invoke( this, new DateSetEventArgs( picker.Date ) ));
            Buttons[Negative] = ("Cancel", null);
        }

        public class DateSetEventArgs : EventArgs {
            internal DateSetEventArgs( DateTime date ) { Date = date; }
            public DateTime Date { get; }
            public int Year => Date.Year;
            public int Month => Date.Month - 1;
            public int DayOfMonth => Date.Day;
        }
    }

    public class TimePickerDialog : AlertDialog {
        public TimePickerDialog( Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView ) : base( context ) {
            var picker = new TimePicker( context ) { Hour = hourOfDay, Minute = minute };
            Content = picker;
            Buttons[Positive] = ("OK", w => callBack?.Invoke( this, new TimeSetEventArgs( picker.Hour, picker.Minute ) ));
            Buttons[Negative] = ("Cancel", null);
        }

        public class TimeSetEventArgs : EventArgs {
            internal TimeSetEventArgs( int hourOfDay, int minute ) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}

namespace Android.Support.V7.App {
    public class AppCompatDialog : Android.App.Dialog {
        public AppCompatDialog( Context context ) : base( context ) { }
    }

    public class AlertDialog : AppCompatDialog {
        protected AlertDialog( Context context ) : base( context ) { }

        public class Builder : Java.Lang.Object {
            readonly Context context;
            View view;

            public Builder( Context context ) { this.context = context; }
            public virtual AlertDialog Create() => new AlertDialog( context ) { Content = view };
            public virtual Builder SetView( View view ) { this.view = view; return this; }
        }
    }
}
