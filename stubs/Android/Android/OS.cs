// Stand-in for Android.OS (Mono.Android): bundles, the build info, and the main thread: one message queue
// (Looper.MainLooper) that the start's thread runs, and that Handler, RunOnUiThread and a
// SynchronizationContext post to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject { }
    public interface IBinder : IJavaObject { }
    public class Binder : Java.Lang.Object, IBinder { }

    public enum BuildVersionCodes { N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34, VanillaIceCream = 35, Baklava = 36 }

    public static partial class Build
    {
        public static string Manufacturer => "Stand-in";
        public static string Model => "Stand-in device";
        public static partial class VERSION
        {
            /// <summary>
            /// This is always API 35 here, so every version check takes its newest branch; on a
            /// device it is the running OS level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.VanillaIceCream;
            public static string Release => "15";
        }
    }

    public partial class Bundle : Java.Lang.Object, IParcelable
    {
        internal readonly Dictionary<string, object> map = new();
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public ICollection<string> KeySet() => map.Keys.ToList();
        public bool IsEmpty => map.Count == 0;
        public int Size() => map.Count;
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();
        public void PutAll(Bundle b) { foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public object Get(string key) => map.TryGetValue(key, out var v) ? v : null;
        T Get<T>(string key, T def) => map.TryGetValue(key, out var v) && v is T t ? t : def;
        public void PutString(string key, string value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutLong(string key, long value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutDouble(string key, double value) => map[key] = value;
        public void PutFloat(string key, float value) => map[key] = value;
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public void PutIntArray(string key, int[] value) => map[key] = value;
        public void PutLongArray(string key, long[] value) => map[key] = value;
        public void PutByteArray(string key, byte[] value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public void PutBinder(string key, IBinder value) => map[key] = value;
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        /// <summary>
        /// An int stored under the key is widened here; Android returns the default for any value
        /// that is not a long.
        /// </summary>
        public long GetLong(string key, long defaultValue = 0) => map.TryGetValue(key, out var v) && v is long l ? l : v is int i ? i : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);
        public double GetDouble(string key, double defaultValue = 0) => Get(key, defaultValue);
        public float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public long[] GetLongArray(string key) => Get<long[]>(key, null);
        public T GetParcelable<T>(string key) where T : class => Get<T>(key, null);
        public Java.Lang.Object GetParcelable(string key) => Get<Java.Lang.Object>(key, null);
        public Bundle WithString(string key, string value) { PutString(key, value); return this; }
        public Bundle WithInt(string key, int value) { PutInt(key, value); return this; }
        public Bundle WithLong(string key, long value) { PutLong(key, value); return this; }
        public Bundle WithBoolean(string key, bool value) { PutBoolean(key, value); return this; }
        public override string ToString() => "Bundle[" + string.Join(", ", map.Select(kv => kv.Key + "=" + kv.Value)) + "]";
    }

    /// <summary>A message queue run by one thread. The main one is run by the start's thread (DeviceHost.RunUntilIdle).</summary>
    public partial class Looper : Java.Lang.Object
    {
        sealed class Message { public Action Action; public long Due; public long Seq; }
        static long seq;
        readonly List<Message> queue = new();
        readonly object gate = new();
        internal System.Threading.Thread thread;

        public static Looper MainLooper { get; } = new Looper();
        /// <summary>
        /// This does nothing here; Android makes a looper for the calling thread and throws if that
        /// thread already has one.
        /// </summary>
        public static void Prepare() { }
        public bool IsCurrentThread => thread == System.Threading.Thread.CurrentThread;
        public Java.Lang.Thread Thread => new Java.Lang.Thread();

        internal static long Now => Environment.TickCount64;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (gate)
            {
                queue.Add(new Message { Action = action, Due = Now + Math.Max(0, delayMillis), Seq = Interlocked.Increment(ref seq) });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Takes the next message that is due, waiting up to timeout for one; null when none came.</summary>
        internal Action Next(int timeoutMillis, long maxDelay)
        {
            var until = Now + timeoutMillis;
            lock (gate)
            {
                while (true)
                {
                    var now = Now;
                    var next = queue.Where(m => m.Due - now <= maxDelay).OrderBy(m => m.Due).ThenBy(m => m.Seq).FirstOrDefault();
                    if (next != null && next.Due <= now)
                    {
                        queue.Remove(next);
                        return next.Action;
                    }
                    long wait = Math.Min(until - now, next != null ? next.Due - now : long.MaxValue);
                    if (until - now <= 0 && next == null) return null;
                    if (wait <= 0) { if (next == null) return null; continue; }
                    Monitor.Wait(gate, (int)Math.Min(wait, int.MaxValue));
                    if (Now >= until && !queue.Any(m => m.Due - Now <= maxDelay)) return null;
                }
            }
        }
    }

    public partial class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        /// <summary>
        /// This always binds to the main looper here; Android uses the calling thread's looper and
        /// throws on a thread without one.
        /// </summary>
        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper ?? Looper.MainLooper; }
        public Looper Looper => looper;
        public bool Post(Action action) { looper.Enqueue(action, 0); return true; }
        public bool Post(Java.Lang.IRunnable runnable) { looper.Enqueue(runnable.Run, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { looper.Enqueue(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) { looper.Enqueue(runnable.Run, delayMillis); return true; }
    }

    /// <summary>Posts continuations of async code that runs on the main thread back to the main queue.</summary>
    internal sealed class MainSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Enqueue(() => d(state), 0);
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MainLooper.IsCurrentThread) d(state);
            else
            {
                using var done = new ManualResetEventSlim();
                Looper.MainLooper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }
        }
        public override SynchronizationContext CreateCopy() => this;
    }

    public partial class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        public void Cancel() => IsCanceled = true;
    }
}
