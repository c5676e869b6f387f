// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// the main thread's message queue (android.os.Looper/MessageQueue). Posts from any thread go into one queue; the main thread
// runs them in due-time order; delayed posts run at their real due time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS {
    internal static class Looper {
        static readonly object gate = new object();
        static readonly PriorityQueue<Action, (long, long)> queue = new PriorityQueue<Action, (long, long)>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static long seq, lastActivity;
        static bool busy, quit;
        static Thread main;

        internal static readonly List<System.Exception> Crashes = new List<System.Exception>();

        internal static void Crash( System.Exception e ) {
            lock( Crashes ) {
                Crashes.Add( e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e );
            }
        }

        internal static bool IsMain => Thread.CurrentThread == main;
        static long Now => clock.ElapsedMilliseconds;

        internal static void Post( Action action, long delayMillis = 0 ) {
            lock( gate ) {
                queue.Enqueue( action, (Now + Math.Max( 0, delayMillis ), seq++) );
                lastActivity = Now;
                Monitor.PulseAll( gate );
            }
        }

        // Starts the main thread; it runs until Quit().
        internal static void Start() {
            Quit();
            lock( gate ) {
                queue.Clear();
                quit = false;
            }
            lock( Crashes ) {
                Crashes.Clear();
            }
            main = new Thread( Loop ) { IsBackground = true, Name = "main" };
            main.Start();
        }

        internal static void Quit() {
            lock( gate ) {
                quit = true;
                Monitor.PulseAll( gate );
            }
            if( main != null && !IsMain ) {
                main.Join( 5000 );
            }
        }

        static void Loop() {
            while( true ) {
                Action action;
                lock( gate ) {
                    while( true ) {
                        if( quit ) {
                            return;
                        }
                        if( queue.TryPeek( out action, out var key ) ) {
                            long wait = key.Item1 - Now;
                            if( wait <= 0 ) {
                                queue.Dequeue();
                                busy = true;
                                break;
                            }
                            Monitor.Wait( gate, (int)Math.Min( wait, int.MaxValue ) );
                        }
                        else {
                            Monitor.Wait( gate );
                        }
                    }
                }
                try {
                    action();
                }
                catch( System.Exception e ) {
                    Crash( e );
                }
                lock( gate ) {
                    busy = false;
                    lastActivity = Now;
                    Monitor.PulseAll( gate );
                }
            }
        }

        // Waits (on a thread other than main) until no message has run or been posted for quietMillis and none is due.
        internal static bool WaitIdle( int quietMillis, int timeoutMillis ) {
            long end = Now + timeoutMillis;
            lock( gate ) {
                while( true ) {
                    bool due = queue.TryPeek( out _, out var key ) && key.Item1 <= Now;
                    if( !busy && !due && Now - lastActivity >= quietMillis ) {
                        return true;
                    }
                    if( Now >= end ) {
                        return false;
                    }
                    Monitor.Wait( gate, 20 );
                }
            }
        }

        // Runs a function on the main thread and waits for its result.
        internal static T Call<T>( Func<T> func ) {
            if( IsMain || main == null || !main.IsAlive ) {
                return func();
            }
            T result = default;
            System.Exception error = null;
            using var done = new ManualResetEventSlim();
            Post( () => {
                try {
                    result = func();
                }
                catch( System.Exception e ) {
                    error = e;
                }
                done.Set();
            } );
            done.Wait();
            if( error != null ) {
                throw new InvalidOperationException( error.Message, error );
            }
            return result;
        }
    }
}
