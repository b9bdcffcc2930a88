// Stand-in for Android.Runtime (Mono.Android): JNI calls, values, collection wrappers and the attributes
// that the bindings use. There is no JVM: calls return defaults, and each handle is a fresh number that
// names the managed object it was made for, so a handle handed out is read back as the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>
    /// Handles come from one counter, and every wrapper here maps its handle to its object by weak
    /// reference; entries are never removed, and a handle whose object was collected reads back as
    /// null. Nothing reaches Java: the JNI calls that Mono.Android makes are empty here or return
    /// default values.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
        public string Name { get; }
        public string? Signature { get; }
        public string? Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing in this stub, whereas Mono.Android uses this call to refresh the app's
        /// resource ID fields.
        /// </summary>
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        /// <summary>
        /// This stub only does a managed `as` cast, so an object that is not already a TResult
        /// throws InvalidCastException; Mono.Android casts on the Java side and can wrap the same
        /// Java object in a new TResult peer.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance == null ? null : instance as TResult ?? throw new InvalidCastException($"{instance.GetType()} is not a {typeof(TResult)}");
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Hands back the delegate unchanged, whereas Mono.Android wraps it so that managed
        /// exceptions are marshaled at the JNI boundary.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public readonly struct JValue
    {
        // One 64-bit slot, as JNI's jvalue union.
        readonly long value;
        public JValue(IntPtr value) { this.value = value.ToInt64(); }
        public JValue(IJavaObject? value) { this.value = (value?.Handle ?? IntPtr.Zero).ToInt64(); }
        public JValue(bool value) { this.value = value ? 1 : 0; }
        public JValue(int value) { this.value = value; }
        public JValue(long value) { this.value = value; }
        public JValue(float value) { this.value = BitConverter.SingleToInt32Bits(value); }
        public JValue(double value) { this.value = BitConverter.DoubleToInt64Bits(value); }
        public override string ToString() => value.ToString();
    }

    public static unsafe class JNIEnv
    {
        static long lastHandle;
        static readonly Dictionary<IntPtr, WeakReference> targets = new();

        /// <summary>A fresh handle; when a target is given, the handle names it.</summary>
        internal static IntPtr NewHandle(object? target)
        {
            var handle = (IntPtr)Interlocked.Increment(ref lastHandle);
            if (target != null) Bind(handle, target);
            return handle;
        }

        internal static void Bind(IntPtr handle, object target)
        {
            lock (targets) targets[handle] = new WeakReference(target);
        }

        internal static object? Target(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (targets) return targets.TryGetValue(handle, out var target) ? target.Target : null;
        }

        public static IntPtr NewString(string? text) => text == null ? IntPtr.Zero : NewHandle(text);
        public static string? GetString(IntPtr value, JniHandleOwnership transfer) => Target(value) as string;
        public static IntPtr NewArray<T>(T[]? array) => array == null ? IntPtr.Zero : NewHandle(array);
        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (Target(src) is T[] source) Array.Copy(source, dest, Math.Min(source.Length, dest.Length));
        }
        public static IntPtr ToLocalJniHandle(IJavaObject? value) => value?.Handle ?? IntPtr.Zero;
        public static IntPtr GetObjectClass(IntPtr jobject) => NewHandle(Target(jobject)?.GetType());
        /// <summary>
        /// Gives the managed type's full name, or java.lang.Object when the handle names nothing,
        /// whereas Mono.Android asks the JVM for the object's Java class.
        /// </summary>
        public static string? GetClassNameFromInstance(IntPtr jobject) => Target(jobject)?.GetType().FullName ?? "java.lang.Object";
        /// <summary>
        /// True for any non-zero object whatever the class, where JNI checks the object against the
        /// class.
        /// </summary>
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => obj != IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => NewHandle(null);
        /// <summary>
        /// Returns the same number, so a global reference equals its local one and deleting either
        /// changes nothing; real JNI makes a separate reference that must be deleted.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters) => NewHandle(null);
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }

        /// <summary>
        /// Every call here returns zero, false or null and runs no Java method.
        /// </summary>
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => IntPtr.Zero;
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => false;
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => false;
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => 0;
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => 0;
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }
        // 003's Ingestion.Models.Exception passes JniArgumentValue* to these two.
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, Java.Interop.JniArgumentValue* parms) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, Java.Interop.JniArgumentValue* parms) { }
    }

    public class JavaCollection
    {
        public static IntPtr ToLocalJniHandle(ICollection? items) => items == null ? IntPtr.Zero : JNIEnv.NewHandle(items);
        public static ICollection? FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JNIEnv.Target(handle) as ICollection;
    }

    public class JavaCollection<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T>? items) => items == null ? IntPtr.Zero : JNIEnv.NewHandle(items);
    }

    public class JavaSet
    {
        public static IntPtr ToLocalJniHandle(ICollection? items) => items == null ? IntPtr.Zero : JNIEnv.NewHandle(items);
        public static ICollection? FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JNIEnv.Target(handle) as ICollection;
    }

    public class JavaSet<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T>? items) => items == null ? IntPtr.Zero : JNIEnv.NewHandle(items);
        public static ICollection<T>? FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JNIEnv.Target(handle) as ICollection<T>;
    }

    public class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T>? items) => items == null ? IntPtr.Zero : JNIEnv.NewHandle(items);
        public static IList<T>? FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JNIEnv.Target(handle) as IList<T>;
    }

    /// <summary>A Java array as the app hands it over (a string[] passed where a Java object is wanted).</summary>
    public class JavaArray<T> : Java.Lang.Object, IList<T>
    {
        readonly List<T> items;
        public JavaArray(IEnumerable<T> items) { this.items = items.ToList(); }
        public T this[int index] { get => items[index]; set => items[index] = value; }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => items.Add(item);
        public void Clear() => items.Clear();
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) => items.Insert(index, item);
        public bool Remove(T item) => items.Remove(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class JavaDictionary : Java.Lang.Object
    {
        readonly Dictionary<object, object> map = new();
        public ICollection Keys => map.Keys;
        public object this[object key] { get => map.TryGetValue(key, out var v) ? v : null; set => map[key] = value; }
    }

    public class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V>? dictionary) => dictionary == null ? IntPtr.Zero : JNIEnv.NewHandle(dictionary);
    }
}
