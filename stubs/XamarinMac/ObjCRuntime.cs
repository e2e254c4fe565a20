// Plain stand-in for the macOS binding ObjCRuntime (native handles; no Objective-C runtime here).
using System;
using Foundation;

namespace ObjCRuntime
{
    /// <summary>A native object pointer. Nothing native lives behind it here.</summary>
    public readonly struct NativeHandle : IEquatable<NativeHandle>
    {
        public static readonly NativeHandle Zero = default;

        readonly IntPtr handle;

        public NativeHandle(IntPtr handle) { this.handle = handle; }

        public IntPtr Handle => handle;

        public static implicit operator IntPtr(NativeHandle value) => value.handle;
        public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);
        public static bool operator ==(NativeHandle left, NativeHandle right) => left.handle == right.handle;
        public static bool operator !=(NativeHandle left, NativeHandle right) => left.handle != right.handle;

        public bool Equals(NativeHandle other) => handle == other.handle;
        public override bool Equals(object obj) => obj is NativeHandle other && Equals(other);
        public override int GetHashCode() => handle.GetHashCode();
        public override string ToString() => "0x" + handle.ToString("x");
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
        /// <summary>
        /// Finds the managed object that stands for a handle. Only objects made by this stand-in have
        /// handles, so a foreign pointer gives null.
        /// </summary>
        public static NSObject GetNSObject(IntPtr ptr) => NSObject.FromHandle(ptr);
    }
}
