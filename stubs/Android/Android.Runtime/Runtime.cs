// Stand-in for the Android platform (Xamarin.Android's Mono.Android and support libraries) so the app runs headless on .NET:
// the Java-interop types of Android.Runtime; there is no Java side, so handles and registrations are inert.
using System;
using System.Collections.Generic;

namespace Android.Runtime {
    public enum JniHandleOwnership {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public interface IJavaObject : IDisposable { }

    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field )]
    public sealed class RegisterAttribute : Attribute {
        public RegisterAttribute( string name ) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage( AttributeTargets.Parameter | AttributeTargets.ReturnValue )]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class Extensions {
        public static TResult JavaCast<TResult>( this IJavaObject instance ) where TResult : class, IJavaObject => (TResult)instance;
    }

    public static class ResourceIdManager {
        public static void UpdateIdValues() { }
    }

    public class JavaList<T> : List<T> { }
}
