// Plain stand-in for the macOS binding ObjCRuntime (native handles; no Objective-C runtime here).
using System;
using Foundation;

namespace ObjCRuntime
{
    /// <summary>A native object pointer. Nothing native lives behind it here.</summary>
    public readonly struct NativeHandle
    {
        public static readonly NativeHandle Zero = default;

        public NativeHandle(IntPtr handle) { Handle = handle; }

        public IntPtr Handle { get; }

        public static implicit operator IntPtr(NativeHandle value) => value.Handle;
        public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);
    }

    /// <summary>Base of the Core* wrappers: nothing native to release, so Dispose leaves the object usable.</summary>
    public abstract class NativeObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public static class Runtime
    {
        /// <summary>The managed object for a native pointer: none, as no native objects exist here.</summary>
        public static NSObject GetNSObject(IntPtr ptr) => null;
    }
}
