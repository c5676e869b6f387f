// The phone's screen print: the activity's visible view tree, then the open windows above it (dialogs, popups), then what
// came up since the last print (toasts, intents for other apps, crashes). One view a line, indented by depth:
//   Type #id-name "text" hint "hint" [x] 3/10 (picture 150x150) (disabled) {Fragment}
// A plot shows its title, its number of series and each series' title and number of points.
// Plain layouts and images without an id are left out (their children are shown in their place); an image's description
// is its text; Gone and invisible views are left out with their children; list and recycler rows are prefixed [i], a pager
// shows its current page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace AndroidHost {
    public sealed partial class Phone {
        static readonly HashSet<Type> plain = new HashSet<Type> {
            typeof( View ), typeof( ImageView ), typeof( LinearLayout ), typeof( RelativeLayout ), typeof( FrameLayout ),
            typeof( ScrollView ), typeof( HorizontalScrollView ), typeof( AbsoluteLayout )
        };

        public string Screen() => Looper.Call( () => {
            var sb = new StringBuilder();
            if( Activity == null ) {
                sb.AppendLine( "(no activity)" );
            }
            else {
                sb.AppendLine( Activity.GetType().Name + (Finished ? " (finished)" : "") );
                if( !Finished ) {
                    Print( sb, Activity.Decor, 1, "" );
                }
            }
            foreach( var dialog in Dialogs() ) {
                sb.Append( "== " ).Append( dialog.GetType().Name );
                if( dialog.Owner != null ) {
                    sb.Append( " {" ).Append( dialog.Owner.GetType().Name ).Append( '}' );
                }
                sb.AppendLine( dialog.Title == null ? "" : " " + Quote( dialog.Title ) );
                if( !string.IsNullOrEmpty( dialog.Message ) ) {
                    sb.Append( "  " ).AppendLine( Quote( dialog.Message ) );
                }
                foreach( var root in new[] { dialog.List, dialog.Content } ) {
                    if( root != null ) {
                        Print( sb, root, 1, "" );
                    }
                }
                if( dialog.Buttons.Count > 0 ) {
                    sb.Append( ' ' ).AppendLine( string.Concat( dialog.Buttons.Values.Select( b => " [" + b.text + "]" ) ) );
                }
            }
            lock( PopupWindow.Showing ) {
                foreach( var popup in PopupWindow.Showing ) {
                    sb.AppendLine( "== Popup" );
                    if( popup.ContentView != null ) {
                        Print( sb, popup.ContentView, 1, "" );
                    }
                }
            }
            lock( Toast.Shown ) {
                foreach( var toast in Toast.Shown ) {
                    sb.Append( "== Toast " ).AppendLine( Quote( toast ) );
                }
                Toast.Shown.Clear();
            }
            lock( Activity.Launched ) {
                foreach( var intent in Activity.Launched ) {
                    sb.Append( "== Intent " ).AppendLine( intent.ToString() );
                }
                Activity.Launched.Clear();
            }
            var crashes = Crashes;
            foreach( var e in crashes.Skip( crashesShown ) ) {
                sb.Append( "!! " ).Append( e.GetType().Name ).Append( ": " ).AppendLine( e.Message );
                Console.Error.WriteLine( e );
            }
            crashesShown = crashes.Count;
            return sb.ToString().TrimEnd();
        } );

        void Print( StringBuilder sb, View view, int depth, string prefix ) {
            if( view.Visibility != ViewStates.Visible ) {
                return;
            }
            var line = Describe( view );
            if( line != null || prefix.Length > 0 ) {
                sb.Append( ' ', depth * 2 ).Append( prefix ).AppendLine( line ?? view.GetType().Name );
                depth++;
            }
            switch( view ) {
                case ViewPager pager:
                    if( pager.CurrentPage != null ) {
                        Print( sb, pager.CurrentPage, depth, $"[page {pager.CurrentItem}/{pager.Adapter.Count}] " );
                    }
                    break;
                case ViewGroup list when list is AbsListView || list is RecyclerView:
                    for( int i = 0; i < list.ChildCount; i++ ) {
                        bool chosen = list is AbsListView l && l.IsItemChecked( i );
                        Print( sb, list.GetChildAt( i ), depth, $"[{i}]{(chosen ? " (x)" : "")} " );
                    }
                    break;
                case ViewGroup group:
                    foreach( var child in group.Children.ToArray() ) {
                        Print( sb, child, depth, "" );
                    }
                    break;
            }
        }

        // One line for a view, or null for a plain layout / image / empty label with no id.
        static string Describe( View view ) {
            var id = view.Id == -1 ? null : AppResources.Name( "Id", view.Id );
            var sb = new StringBuilder( view.GetType().Name );
            if( id != null ) {
                sb.Append( " #" ).Append( id );
            }
            switch( view ) {
                case TextView text:
                    if( text.Text.Length > 0 ) {
                        sb.Append( ' ' ).Append( Quote( text.Text ) );
                    }
                    else if( !string.IsNullOrEmpty( text.Hint ) ) {
                        sb.Append( " hint " ).Append( Quote( text.Hint ) );
                    }
                    else if( id == null && view.Owner == null && view.GetType().Assembly == typeof( View ).Assembly ) {
                        return null;
                    }
                    if( view is CompoundButton c ) {
                        sb.Append( c.Checked ? " [x]" : " [ ]" );
                    }
                    else if( view is CheckedTextView ct ) {
                        sb.Append( ct.Checked ? " [x]" : " [ ]" );
                    }
                    break;
                case ProgressBar progress:
                    sb.Append( ' ' ).Append( progress.Progress ).Append( '/' ).Append( progress.Max );
                    break;
                case DatePicker date:
                    sb.Append( ' ' ).Append( date.Date.ToString( "yyyy-MM-dd" ) );
                    break;
                case TimePicker time:
                    sb.Append( $" {time.Hour:00}:{time.Minute:00}" );
                    break;
                case ImageView image when image.ContentDescription != null:
                    sb.Append( ' ' ).Append( Quote( image.ContentDescription ) );
                    break;
                case Android.Webkit.WebView web when web.Data != null:
                    sb.Append( ' ' ).Append( Quote( web.Data.Length > 60 ? web.Data.Substring( 0, 60 ) + "..." : web.Data ) );
                    break;
                case ImageView image when image.Bitmap != null:
                    sb.Append( $" (picture {image.Bitmap.Width}x{image.Bitmap.Height})" );
                    break;
                case OxyPlot.Xamarin.Android.PlotView plot when plot.Model != null:
                    sb.Append( ' ' ).Append( Quote( plot.Model.Title ?? "" ) ).Append( ' ' ).Append( plot.Model.Series.Count ).Append( " series" );
                    foreach( var series in plot.Model.Series.OfType<OxyPlot.Series.DataPointSeries>() ) {
                        sb.Append( ' ' ).Append( Quote( series.Title ?? "" ) ).Append( ' ' )
                            .Append( series.ItemsSource?.Cast<object>().Count() ?? series.Points.Count ).Append( " points" );
                    }
                    break;
                default:
                    if( id == null && view.Owner == null && plain.Contains( view.GetType() ) ) {
                        return null;
                    }
                    break;
            }
            if( !view.Enabled ) {
                sb.Append( " (disabled)" );
            }
            if( view.Owner != null ) {
                sb.Append( " {" ).Append( view.Owner.GetType().Name ).Append( '}' );
            }
            return sb.ToString();
        }

        static string Quote( string text ) => "\"" + text.Replace( "\n", "\\n" ) + "\"";

        static List<Dialog> Dialogs() {
            lock( Dialog.Showing ) {
                return Dialog.Showing.ToList();
            }
        }

        static Dialog TopDialog() => Dialogs().LastOrDefault();

        static bool Shown( View v ) {
            for( ; v != null; v = v.ParentGroup ) {
                if( v.Visibility != ViewStates.Visible || v.ParentGroup is ViewPager pager && pager.CurrentPage != v ) {
                    return false;
                }
            }
            return true;
        }

        static View FindShown( View[] roots, Func<View, bool> match ) =>
            roots.Where( r => r != null ).Select( r => r.Find( v => match( v ) && Shown( v ) ) ).FirstOrDefault( v => v != null );

        bool ShowsWork() => TopDialog() is Dialog dialog ? !dialog.cancelable : FindShown( TopRoots(), v => v is ProgressBar && !( v is AbsSeekBar ) ) != null;

        // The window that takes touches: the last popup, else the last dialog, else the activity.
        View[] TopRoots() {
            lock( PopupWindow.Showing ) {
                if( PopupWindow.Showing.LastOrDefault() is PopupWindow popup ) {
                    return new[] { popup.ContentView };
                }
            }
            if( TopDialog() is Dialog dialog ) {
                return new View[] { dialog.List, dialog.Content };
            }
            return Finished || Activity == null ? new View[0] : new View[] { Activity.Decor };
        }

        string TopName() => PopupWindow.Showing.Count > 0 ? "popup" : TopDialog() != null ? "dialog" : "screen";

        // A shown view of the top window with that id name, else (byText) one whose text is that, clickable ones first.
        View FindOnTop( string target, bool byText = true ) {
            var roots = TopRoots();
            int id = AppResources.Id( "Id", target );
            View Search( Func<View, bool> match ) => FindShown( roots, match );
            bool Labelled( View v ) => v is TextView t && t.Text == target || v is ImageView && v.ContentDescription == target;
            return (id != 0 ? Search( v => v.Id == id ) : null)
                ?? (byText ? Search( v => Labelled( v ) && v.Clickable ) ?? Search( Labelled ) : null);
        }
    }
}
