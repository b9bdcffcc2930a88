// Stand-in for Java.Lang (Mono.Android): the managed peers of java.lang. Each peer gets a fresh handle
// that names it, so GetObject reads a handed-out handle back as the same object. No JVM stands behind it.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IJavaPeerable
    {
        public Class Class => Class.FromType(GetType());
        public Class GetClass() => Class;
        public static implicit operator Object(string[] value) => value == null ? null : new JavaArray<string>(value);
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public Object() { SetHandle(JNIEnv.NewHandle(null), JniHandleOwnership.TransferLocalRef); }

        public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }

        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            if (value != IntPtr.Zero && JNIEnv.Target(value) == null)
                JNIEnv.Bind(value, this);
        }

        /// <summary>
        /// Ignores transfer and only returns the peer that JNIEnv.Target finds for the handle,
        /// whereas Mono.Android can also create a new peer for a handle that has none.
        /// </summary>
        public static T? GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => JNIEnv.Target(handle) as T;

        public static T? GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => JNIEnv.Target(handle) as T;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty here, whereas Mono.Android's Dispose releases the peer's Java reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        public Throwable() { Handle = JNIEnv.NewHandle(this); }
        public Throwable(string? message) : base(message) { Handle = JNIEnv.NewHandle(this); }
        public Throwable(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

        public IntPtr Handle { get; }

        public void Dispose() { }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string? message) : base(message) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed partial class Class : Object
    {
        internal Class(System.Type type) { Type = type; }
        internal System.Type Type { get; }
        /// <summary>
        /// The .NET type's full name, not the Java class name that Java's getName gives.
        /// </summary>
        public string Name => Type?.FullName;
        public static Class FromType(System.Type type) => new Class(type);
    }

    [Register("java/lang/Thread", DoNotGenerateAcw = true)]
    public partial class Thread : Object
    {
    }

    [Register("java/lang/Iterable", "", "Java.Lang.IIterableInvoker")]
    public interface IIterable : IJavaObject, IJavaPeerable
    {
    }

    [Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
    public interface IRunnable : IJavaObject, IJavaPeerable
    {
        void Run();
    }
}
