// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// support-v4 fragments. A fragment moves through its lifecycle states as its manager's host does (OnAttach → OnCreate →
// OnCreateView, its view put into the container → OnActivityCreated → OnStart → OnResume, and back down); a dialog
// fragment shows the dialog of OnCreateDialog (with the OnCreateView content) while started.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App {
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object {
        internal const int Initial = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        FragmentManager children;
        int state;

        public Fragment() { }

        internal FragmentManager Manager { get; set; }
        internal int ContainerId { get; set; }
        internal string FragmentTag { get; set; }
        internal bool Hidden { get; set; }
        internal int State => state;

        public virtual void OnCreate( Bundle savedInstanceState ) { }
        public virtual View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState ) => null;
        public virtual void OnActivityCreated( Bundle savedInstanceState ) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnAttach( Context context ) { }
        public virtual void OnSaveInstanceState( Bundle outState ) { }
        public virtual void OnHiddenChanged( bool hidden ) { }
        public virtual void OnConfigurationChanged( Android.Content.Res.Configuration newConfig ) { }
        public virtual void OnRequestPermissionsResult( int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults ) { }
        public virtual void OnActivityResult( int requestCode, int resultCode, Intent data ) { }

        public Bundle Arguments { get; set; }
        public FragmentActivity Activity { get; private set; }
        public Context Context => Activity;
        public bool IsResumed => state == Resumed;
        public bool IsAdded => Manager?.Host != null && Manager.IsAdded( this );
        public bool IsHidden => Hidden;
        public string Tag => FragmentTag;
        public bool RetainInstance { get; set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => children ??= new FragmentManager( null, this );
        public Fragment TargetFragment { get; private set; }
        public View View { get; private set; }
        public Android.Content.Res.Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException( "Fragment " + this + " not attached to Activity" )).Resources;
        public Fragment ParentFragment => Manager?.Parent;
        public bool HasOptionsMenu { get; set; }

        // The system grants every permission at once.
        public void RequestPermissions( string[] permissions, int requestCode ) =>
            Looper.Post( () => OnRequestPermissionsResult( requestCode, permissions, permissions.Select( p => Android.Content.PM.Permission.Granted ).ToArray() ) );

        public virtual void SetTargetFragment( Fragment fragment, int requestCode ) { TargetFragment = fragment; }

        public virtual void StartActivity( Intent intent ) => Activity.StartActivity( intent );
        // The system's ringtone picker answers here; other apps are only launched.
        public virtual void StartActivityForResult( Intent intent, int requestCode ) {
            if( intent.Action == Android.Media.RingtoneManager.ActionRingtonePicker ) {
                Android.Media.RingtoneManager.Pick( Activity, intent, ( result, data ) => OnActivityResult( requestCode, (int)result, data ) );
            }
            else {
                Activity.StartActivity( intent );
            }
        }

        // State changes come first, then the callback (IsResumed is true inside OnResume); child fragments follow their parent.
        internal void MoveTo( int target ) {
            while( state < target ) {
                state++;
                switch( state ) {
                    case Created:
                        Activity = Manager.Host;
                        OnAttach( Activity );
                        OnCreate( null );
                        break;
                    case ActivityCreated:
                        CreateView();
                        OnActivityCreated( null );
                        break;
                    case Started:
                        OnStart();
                        Shown();
                        break;
                    case Resumed:
                        OnResume();
                        break;
                }
                children?.MoveTo( state );
            }
            while( state > target ) {
                children?.MoveTo( state - 1 );
                switch( state-- ) {
                    case Resumed:
                        OnPause();
                        break;
                    case Started:
                        OnStop();
                        break;
                    case ActivityCreated:
                        OnDestroyView();
                        DestroyView();
                        break;
                    case Created:
                        OnDestroy();
                        OnDetach();
                        Activity = null;
                        break;
                }
            }
        }

        internal virtual void CreateView() {
            ViewGroup container = null;
            if( ContainerId != 0 ) {
                container = Manager.FindContainer( ContainerId ) ?? throw new Java.Lang.IllegalArgumentException(
                    $"No view found for id 0x{ContainerId:x} ({Android.Content.Res.AppResources.Name( "Id", ContainerId )}) for fragment {GetType().Name}" );
            }
            SetView( OnCreateView( LayoutInflater.From( Activity ), container, null ) );
            if( View != null ) {
                View.Visibility = Hidden ? ViewStates.Gone : View.Visibility;
                container?.AddView( View );
            }
        }

        internal void SetView( View view ) {
            View = view;
            if( view != null ) {
                view.Owner = this;
            }
        }

        internal virtual void Shown() { }

        internal virtual void DestroyView() {
            View?.ParentGroup?.RemoveView( View );
            View = null;
        }

        internal void SetHidden( bool hidden ) {
            if( Hidden == hidden ) {
                return;
            }
            Hidden = hidden;
            if( View != null ) {
                View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            OnHiddenChanged( hidden );
        }

        public override string ToString() => GetType().Name + (FragmentTag == null ? "" : " " + FragmentTag);
    }

    public class FragmentActivity : Android.App.Activity {
        FragmentManager manager;

        public FragmentActivity() { }
        protected FragmentActivity( IntPtr javaReference, JniHandleOwnership transfer ) : base( javaReference, transfer ) { }

        public virtual FragmentManager SupportFragmentManager => manager ??= new FragmentManager( this, null );

        internal override void PerformCreate( Bundle state ) {
            base.PerformCreate( state );
            SupportFragmentManager.MoveTo( Fragment.Created );
        }

        internal override void PerformStart() {
            SupportFragmentManager.MoveTo( Fragment.ActivityCreated );
            SupportFragmentManager.ExecutePendingTransactions();
            base.PerformStart();
            SupportFragmentManager.MoveTo( Fragment.Started );
        }

        internal override void PerformResume() {
            base.PerformResume();
            SupportFragmentManager.MoveTo( Fragment.Resumed );
        }

        internal override void PerformPause() {
            SupportFragmentManager.MoveTo( Fragment.Started );
            base.PerformPause();
        }

        internal override void PerformStop() {
            SupportFragmentManager.MoveTo( Fragment.ActivityCreated );
            base.PerformStop();
        }

        internal override void PerformDestroy() {
            SupportFragmentManager.MoveTo( Fragment.Initial );
            base.PerformDestroy();
        }

        public override void OnBackPressed() {
            if( !SupportFragmentManager.PopBackStackImmediate() ) {
                base.OnBackPressed();
            }
        }
    }

    public class DialogFragment : Fragment {
        public const int StyleNormal = 0;

        bool dismissed, viewDestroyed;
        FragmentTransaction backStackEntry;

        public DialogFragment() { }

        public virtual void Show( FragmentManager manager, string tag ) {
            dismissed = false;
            manager.BeginTransaction().Add( this, tag ).Commit();
        }

        public virtual int Show( FragmentTransaction transaction, string tag ) {
            dismissed = false;
            viewDestroyed = false;
            transaction.Add( this, tag );
            int id = transaction.Commit();
            backStackEntry = id >= 0 ? transaction : null;
            return id;
        }

        public virtual void Dismiss() => DismissInternal();
        public virtual void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal() {
            if( dismissed ) {
                return;
            }
            dismissed = true;
            Dialog?.Dismiss();
            viewDestroyed = true;
            if( backStackEntry != null ) {
                Manager?.PopBackStack( backStackEntry );
                backStackEntry = null;
            }
            else {
                Manager?.BeginTransaction().Remove( this ).Commit();
            }
        }

        public virtual void SetStyle( int style, int theme ) { }
        public virtual Android.App.Dialog OnCreateDialog( Bundle savedInstanceState ) => new Android.App.Dialog( Activity );

        public virtual void OnDismiss( IDialogInterface dialog ) {
            if( !viewDestroyed ) {
                DismissInternal();
            }
        }

        public virtual Android.App.Dialog Dialog { get; private set; }

        // Added without a container, it shows a dialog: OnCreateDialog, with the OnCreateView view as its content.
        internal override void CreateView() {
            if( ContainerId != 0 ) {
                base.CreateView();
                return;
            }
            Dialog = OnCreateDialog( null );
            SetView( OnCreateView( LayoutInflater.From( Activity ), null, null ) );
            if( Dialog != null ) {
                Dialog.Owner = this;
                Dialog.Content = View ?? Dialog.Content;
                Dialog.Dismissed = d => OnDismiss( d );
            }
        }

        internal override void Shown() {
            if( Dialog != null && !dismissed ) {
                viewDestroyed = false;
                Dialog.Show();
            }
        }

        internal override void DestroyView() {
            if( Dialog != null ) {
                viewDestroyed = true;
                Dialog.Dismiss();
                Dialog = null;
            }
            base.DestroyView();
        }
    }
}
