// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// the support-v4 FragmentManager. A committed transaction runs on the main queue (or at ExecutePendingTransactions /
// PopBackStackImmediate); with AddToBackStack it is kept, and popping it undoes it: fragments it removed come back
// (their views made anew), fragments it added are destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App {
    public class FragmentManager : Java.Lang.Object {
        readonly FragmentActivity activity;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<Fragment> active = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        readonly List<Action> pending = new List<Action>();
        int state;

        // A child manager starts in its parent fragment's state.
        internal FragmentManager( FragmentActivity activity, Fragment parent ) {
            this.activity = activity;
            Parent = parent;
            state = parent?.State ?? Fragment.Initial;
        }

        internal Fragment Parent { get; }
        internal FragmentActivity Host => Parent?.Activity ?? activity;
        public IList<Fragment> Fragments => added.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction( this );
        public Fragment FindFragmentByTag( string tag ) => tag == null ? null : Find( f => f.FragmentTag == tag );
        public Fragment FindFragmentById( int id ) => Find( f => f.ContainerId == id );
        Fragment Find( Func<Fragment, bool> match ) => added.LastOrDefault( match ) ?? active.LastOrDefault( match );

        public int BackStackEntryCount => backStack.Count;
        public void PopBackStack() => Enqueue( () => Pop( null ) );

        public bool PopBackStackImmediate() {
            ExecutePendingTransactions();
            return Pop( null );
        }

        internal void PopBackStack( FragmentTransaction entry ) => Enqueue( () => Pop( entry ) );

        public bool ExecutePendingTransactions() {
            bool any = false;
            while( true ) {
                Action next;
                lock( pending ) {
                    if( pending.Count == 0 ) {
                        return any;
                    }
                    next = pending[0];
                    pending.RemoveAt( 0 );
                }
                next();
                any = true;
            }
        }

        internal bool IsAdded( Fragment f ) => added.Contains( f );

        internal ViewGroup FindContainer( int id ) => (Parent != null ? Parent.View?.FindViewById( id ) : activity.FindViewById( id )) as ViewGroup;

        internal void Enqueue( Action action ) {
            lock( pending ) {
                pending.Add( action );
            }
            Looper.Post( () => ExecutePendingTransactions() );
        }

        internal void MoveTo( int newState ) {
            bool up = newState > state;
            state = newState;
            foreach( var f in up ? added.ToArray() : added.AsEnumerable().Reverse().ToArray() ) {
                f.MoveTo( newState );
            }
        }

        internal void Execute( FragmentTransaction t ) {
            foreach( var op in t.Ops ) {
                switch( op.Command ) {
                    case FragmentTransaction.Cmd.Add:
                        Add( op.Fragment, op.ContainerId, op.Tag );
                        break;
                    case FragmentTransaction.Cmd.Replace:
                        foreach( var old in added.Where( f => f.ContainerId == op.ContainerId && f != op.Fragment ).ToArray() ) {
                            op.Removed.Add( old );
                            Remove( old, t.OnBackStack );
                        }
                        Add( op.Fragment, op.ContainerId, op.Tag );
                        break;
                    case FragmentTransaction.Cmd.Remove:
                        Remove( op.Fragment, t.OnBackStack );
                        break;
                    case FragmentTransaction.Cmd.Hide:
                    case FragmentTransaction.Cmd.Show:
                        op.Fragment.SetHidden( op.Command == FragmentTransaction.Cmd.Hide );
                        break;
                }
            }
            if( t.OnBackStack ) {
                backStack.Add( t );
            }
        }

        // Pops the last entry, or down to and with `entry`.
        bool Pop( FragmentTransaction entry ) {
            if( backStack.Count == 0 || entry != null && !backStack.Contains( entry ) ) {
                return false;
            }
            FragmentTransaction t;
            do {
                t = backStack[backStack.Count - 1];
                backStack.RemoveAt( backStack.Count - 1 );
                foreach( var op in t.Ops.AsEnumerable().Reverse() ) {
                    switch( op.Command ) {
                        case FragmentTransaction.Cmd.Add:
                            Remove( op.Fragment, false );
                            break;
                        case FragmentTransaction.Cmd.Replace:
                            Remove( op.Fragment, false );
                            foreach( var old in op.Removed ) {
                                Add( old, old.ContainerId, old.FragmentTag );
                            }
                            break;
                        case FragmentTransaction.Cmd.Remove:
                            Add( op.Fragment, op.Fragment.ContainerId, op.Fragment.FragmentTag );
                            break;
                        case FragmentTransaction.Cmd.Hide:
                        case FragmentTransaction.Cmd.Show:
                            op.Fragment.SetHidden( op.Command == FragmentTransaction.Cmd.Show );
                            break;
                    }
                }
            } while( entry != null && t != entry );
            return true;
        }

        void Add( Fragment f, int containerId, string tag ) {
            if( added.Contains( f ) ) {
                throw new Java.Lang.IllegalStateException( "Fragment already added: " + f );
            }
            if( f.Manager != null && f.Manager != this ) {
                throw new Java.Lang.IllegalStateException( "Fragment " + f + " is already attached to another FragmentManager" );
            }
            f.Manager = this;
            f.ContainerId = containerId;
            f.FragmentTag = tag ?? f.FragmentTag;
            added.Add( f );
            if( !active.Contains( f ) ) {
                active.Add( f );
            }
            f.MoveTo( state );
        }

        // Kept for the back stack, a removed fragment only loses its view; otherwise it is destroyed and detached.
        void Remove( Fragment f, bool keep ) {
            added.Remove( f );
            f.MoveTo( keep ? Math.Min( state, Fragment.Created ) : Fragment.Initial );
            if( !keep ) {
                active.Remove( f );
                f.Manager = null;
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object {
        internal enum Cmd { Add, Replace, Remove, Hide, Show }

        internal sealed class Op {
            internal Cmd Command;
            internal Fragment Fragment;
            internal int ContainerId;
            internal string Tag;
            internal readonly List<Fragment> Removed = new List<Fragment>();
        }

        readonly FragmentManager manager;
        bool committed;

        internal FragmentTransaction( FragmentManager manager ) { this.manager = manager; }

        internal readonly List<Op> Ops = new List<Op>();
        internal bool OnBackStack { get; private set; }

        FragmentTransaction Do( Cmd command, Fragment fragment, int containerId = 0, string tag = null ) {
            Ops.Add( new Op { Command = command, Fragment = fragment, ContainerId = containerId, Tag = tag } );
            return this;
        }

        public FragmentTransaction Add( Fragment fragment, string tag ) => Do( Cmd.Add, fragment, 0, tag );
        public FragmentTransaction Add( int containerViewId, Fragment fragment ) => Do( Cmd.Add, fragment, containerViewId );
        public FragmentTransaction Add( int containerViewId, Fragment fragment, string tag ) => Do( Cmd.Add, fragment, containerViewId, tag );
        public FragmentTransaction Replace( int containerViewId, Fragment fragment ) => Do( Cmd.Replace, fragment, containerViewId );
        public FragmentTransaction Replace( int containerViewId, Fragment fragment, string tag ) => Do( Cmd.Replace, fragment, containerViewId, tag );
        public FragmentTransaction Remove( Fragment fragment ) => Do( Cmd.Remove, fragment );
        public FragmentTransaction Hide( Fragment fragment ) => Do( Cmd.Hide, fragment );
        public FragmentTransaction Show( Fragment fragment ) => Do( Cmd.Show, fragment );

        public FragmentTransaction AddToBackStack( string name ) {
            OnBackStack = true;
            return this;
        }

        public int Commit() {
            if( committed ) {
                throw new Java.Lang.IllegalStateException( "commit already called" );
            }
            committed = true;
            manager.Enqueue( () => manager.Execute( this ) );
            return OnBackStack ? manager.BackStackEntryCount : -1;
        }

        public int CommitAllowingStateLoss() => Commit();

        internal void CommitNow() {
            committed = true;
            manager.Execute( this );
        }
    }
}
