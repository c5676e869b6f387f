// The phone: does what Android does to start the app, and no more — creates the [Application] class through its
// (IntPtr, JniHandleOwnership) constructor and calls OnCreate, starts the MainLauncher activity (OnCreate, OnStart,
// OnResume) on the main thread of the Android stand-in — then acts on text commands as a user would:
//   tap <id-name or text> | type <id-name> <text> (a final \n presses the keyboard's action key) | item <list id-name> <index>
//   drag <list id-name> <from> <to> (the finger holds row `from` by the part that takes touches and lets go at place `to`)
//   dialog <button or item text, or a date / time for the picker in the dialog> | back | menu left|right | wait <seconds> | screen | quit
// After each command it lets the main queue run until it stays quiet (background work may still post back) and
// returns the screen (see Screen.cs). One phone at a time: the stand-in's main thread and windows are process-wide.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace AndroidHost {
    public sealed partial class Phone : IDisposable {
        public const string AppAssembly = "VELSANIA.MELVORIO.Poultry.App";

        readonly Assembly app;
        int crashesShown;
        bool started, quit;

        public Phone( string appAssembly = null ) { app = Assembly.Load( appAssembly ?? AppAssembly ); }

        // How long the main queue must stay quiet before a screen is taken, and the most a command may take.
        public int QuietMillis { get; set; } = 300;
        public int TimeoutMillis { get; set; } = 15000;

        public Application Application { get; private set; }
        public Activity Activity { get; private set; }
        public bool Finished { get; private set; }

        // Exceptions thrown on the main thread (on a phone each would end the app), oldest first.
        public IReadOnlyList<Exception> Crashes {
            get {
                lock( Looper.Crashes ) {
                    return Looper.Crashes.ToArray();
                }
            }
        }

        public string Start() {
            if( started ) {
                throw new InvalidOperationException( "The phone is already started" );
            }
            started = true;
            lock( Toast.Shown ) {
                Toast.Shown.Clear();
            }
            lock( Dialog.Showing ) {
                Dialog.Showing.Clear();
            }
            lock( PopupWindow.Showing ) {
                PopupWindow.Showing.Clear();
            }
            lock( Activity.Launched ) {
                Activity.Launched.Clear();
            }
            Looper.Start();
            var types = Types().ToArray();
            var appType = types.FirstOrDefault( t => typeof( Application ).IsAssignableFrom( t ) && t.GetCustomAttribute<ApplicationAttribute>() != null );
            var activityType = types.FirstOrDefault( t => typeof( Activity ).IsAssignableFrom( t ) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true )
                ?? throw new InvalidOperationException( "No [Activity(MainLauncher = true)] in " + app.GetName().Name );
            OnMain( () => {
                if( appType != null ) {
                    AppResources.RegisterFrom( appType );
                    Application = (Application)Activator.CreateInstance( appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                        new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null );
                    Application.OnCreate();
                }
                Activity = (Activity)Activator.CreateInstance( activityType );
                Activity.AttachBaseContext( Application );
                Activity.Intent = new Intent( Application, activityType ).SetAction( Intent.ActionMain );
                Activity.PerformCreate( null );
                Activity.PerformStart();
                Activity.PerformResume();
            } );
            return Settle( null );
        }

        public string Run( string command ) {
            if( quit ) {
                return "?? the phone is off";
            }
            if( !started ) {
                Start();
            }
            var parts = (command ?? "").Trim().Split( ' ', 2, StringSplitOptions.RemoveEmptyEntries );
            string verb = parts.Length > 0 ? parts[0] : "", rest = parts.Length > 1 ? parts[1].Trim() : "";
            string error = null;
            switch( verb ) {
                case "tap":
                    error = OnMain( () => Tap( rest ) );
                    break;
                case "type":
                    var words = rest.Split( ' ', 2 );
                    error = OnMain( () => Type( words[0], words.Length > 1 ? words[1] : "" ) );
                    break;
                case "item":
                    var args = rest.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
                    error = args.Length == 2 && int.TryParse( args[1], out int index ) ? OnMain( () => Item( args[0], index ) ) : "?? usage: item <list id-name> <index>";
                    break;
                case "drag":
                    var rows = rest.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
                    error = rows.Length == 3 && int.TryParse( rows[1], out int from ) && int.TryParse( rows[2], out int to )
                        ? OnMain( () => Drag( rows[0], from, to ) ) : "?? usage: drag <list id-name> <from> <to>";
                    break;
                case "dialog":
                    error = OnMain( () => DialogCommand( rest ) );
                    break;
                case "back":
                    error = OnMain( Back );
                    break;
                case "menu":
                    error = OnMain( () => Menu( rest ) );
                    break;
                case "wait":
                    if( double.TryParse( rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds ) ) {
                        Thread.Sleep( TimeSpan.FromSeconds( seconds ) );
                    }
                    else {
                        error = "?? usage: wait <seconds>";
                    }
                    break;
                case "screen":
                    break;
                case "quit":
                    Dispose();
                    return "";
                default:
                    error = "?? unknown command: " + command;
                    break;
            }
            return Settle( error );
        }

        public void Dispose() {
            if( quit || !started ) {
                return;
            }
            quit = true;
            if( !Finished && Activity != null ) {
                OnMain( Destroy );
            }
            ContextWrapper.StopAll();
            Looper.Quit();
        }

        // Lets the main queue run until quiet, finishes the activity if the app asked to, and returns the screen.
        // While the app shows that it works (a progress bar, or a dialog the user can't cancel), a user waits too.
        string Settle( string error ) {
            var end = DateTime.Now.AddMilliseconds( TimeoutMillis );
            bool idle;
            while( (idle = Looper.WaitIdle( QuietMillis, TimeoutMillis )) && DateTime.Now < end && Looper.Call( ShowsWork ) ) {
                Thread.Sleep( 50 );
            }
            if( !idle || DateTime.Now >= end ) {
                error = (error == null ? "" : error + "\n") + $"?? still busy after {TimeoutMillis} ms";
            }
            if( Activity != null && Activity.IsFinishing && !Finished ) {
                OnMain( Destroy );
                Looper.WaitIdle( QuietMillis, TimeoutMillis );
            }
            var screen = Screen();
            return error == null ? screen : error + "\n" + screen;
        }

        void Destroy() {
            Finished = true;
            Activity.PerformPause();
            Activity.PerformStop();
            Activity.PerformDestroy();
        }

        // Runs on the main thread; an exception there is a crash of the app.
        static string OnMain( Func<string> action ) => Looper.Call( () => {
            try {
                return action();
            }
            catch( Exception e ) {
                Looper.Crash( e );
                return null;
            }
        } );

        static void OnMain( Action action ) => OnMain( () => {
            action();
            return null;
        } );

        IEnumerable<Type> Types() {
            try {
                return app.GetTypes();
            }
            catch( ReflectionTypeLoadException e ) {
                return e.Types.Where( t => t != null );
            }
        }

        string Tap( string target ) {
            var view = FindOnTop( target );
            if( view != null ) {
                Touch( view );
                return null;
            }
            var dialog = TopDialog();
            var button = dialog?.Buttons.FirstOrDefault( b => b.Value.text == target );
            if( button?.Value.text != null ) {
                dialog.Click( button.Value.Key );
                return null;
            }
            return $"?? no view '{target}' on the {TopName()}";
        }

        string Type( string id, string text ) {
            var view = FindOnTop( id, byText: false );
            switch( view ) {
                case TextView edit:
                    bool enter = text.EndsWith( "\\n" );
                    edit.RequestFocus();
                    edit.Text = enter ? text.Substring( 0, text.Length - 2 ) : text;
                    if( enter ) {
                        edit.OnEditorAction( edit.ImeOptions == 0 ? Android.Views.InputMethods.ImeAction.Done : edit.ImeOptions );
                    }
                    return null;
                case SeekBar seek when int.TryParse( text, out int value ):
                    seek.Drag( value );
                    return null;
                case null:
                    return $"?? no view '{id}' on the {TopName()}";
                default:
                    return $"?? cannot type into {view.GetType().Name} '{id}'";
            }
        }

        string Item( string id, int index ) {
            switch( FindOnTop( id, byText: false ) ) {
                case ViewPager pager:
                    pager.SetCurrentItem( index, true );
                    return null;
                case ViewGroup list when list is AdapterView || list is RecyclerView:
                    var row = list.GetChildAt( index );
                    if( row == null ) {
                        return $"?? '{id}' has no item {index} (it has {list.ChildCount})";
                    }
                    Touch( row );
                    return null;
                case null:
                    return $"?? no view '{id}' on the {TopName()}";
                default:
                    return $"?? '{id}' is not a list or pager";
            }
        }

        string Drag( string id, int from, int to ) {
            if( !( FindOnTop( id, byText: false ) is RecyclerView list ) ) {
                return $"?? no list '{id}' on the {TopName()}";
            }
            var row = list.GetChildAt( from );
            if( row == null ) {
                return $"?? '{id}' has no item {from} (it has {list.ChildCount})";
            }
            bool moved = false;
            Touch( row.Find( v => v.TakesTouches ) ?? row, () => moved = list.TouchHelper?.DragTo( to ) == true );
            return moved ? null : $"?? item {from} of '{id}' does not move";
        }

        string DialogCommand( string text ) {
            var dialog = TopDialog();
            if( dialog == null ) {
                return "?? no dialog is open";
            }
            var button = dialog.Buttons.FirstOrDefault( b => b.Value.text == text );
            if( button.Value.text != null ) {
                dialog.Click( button.Key );
                return null;
            }
            if( FindShown( TopRoots(), v => v is DatePicker ) is DatePicker date && DateTime.TryParse( text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day ) ) {
                date.Pick( day );
                return null;
            }
            if( FindShown( TopRoots(), v => v is TimePicker ) is TimePicker time && TimeSpan.TryParse( text, CultureInfo.InvariantCulture, out var at ) ) {
                time.Hour = at.Hours;
                time.Minute = at.Minutes;
                return null;
            }
            var view = FindOnTop( text );
            if( view == null ) {
                return $"?? the dialog has no button or item '{text}'";
            }
            Touch( view );
            return null;
        }

        // The top window takes the back key: a popup is dismissed, a dialog cancelled, else the activity's OnBackPressed.
        string Back() {
            PopupWindow popup;
            lock( PopupWindow.Showing ) {
                popup = PopupWindow.Showing.LastOrDefault();
            }
            if( popup != null ) {
                popup.Dismiss();
            }
            else if( TopDialog() is Dialog dialog ) {
                dialog.Back();
            }
            else if( Finished ) {
                return "?? the app is closed";
            }
            else {
                Activity.OnBackPressed();
            }
            return null;
        }

        // A swipe from the edge: the activity's LeftMenu / RightMenu (the app's sliding menu) is toggled.
        string Menu( string side ) {
            var name = side == "left" ? "LeftMenu" : side == "right" ? "RightMenu" : null;
            if( name == null ) {
                return "?? usage: menu left|right";
            }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var type = Activity?.GetType();
            var menu = type?.GetProperty( name, all )?.GetValue( Activity ) ?? type?.GetField( name, all )?.GetValue( Activity );
            var toggle = menu?.GetType().GetMethod( "Toggle", System.Type.EmptyTypes );
            if( toggle == null ) {
                return $"?? the activity has no {name} to toggle";
            }
            toggle.Invoke( menu, null );
            return null;
        }

        // A finger on the view: through the activity's DispatchTouchEvent when the view is in the activity's window; `held`
        // runs while the finger is down.
        void Touch( View view, Action held = null ) {
            var root = view;
            while( root.ParentGroup != null ) {
                root = root.ParentGroup;
            }
            Func<MotionEvent, bool> dispatch = root == Activity.Decor ? Activity.DispatchTouchEvent : e => e.Deliver();
            MotionEvent.Tap( view, e => {
                bool handled = dispatch( e );
                if( e.Action == MotionEventActions.Down ) {
                    held?.Invoke();
                }
                return handled;
            } );
        }
    }
}
