// Stand-in for Java.Interop: the peer members, references and argument values that the bindings call.
// There is no JVM: invocations return defaults, and references are fresh numbers, except that a peer's
// Java side keeps what its one-argument setters were given and its getters answer it ("setX"/"getX", "isX").
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>
    /// Peers have no Java object in this stub. Instance calls put the argument of each one-argument
    /// setter into a table keyed by the peer and held weakly, so the values go away with the peer,
    /// and matching getters read from that table. Constructors and static calls only give fresh
    /// handles or defaults, where Java.Interop would call the JVM.
    /// </summary>
    public interface IJavaPeerable : IDisposable
    {
    }

    public readonly struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    public readonly struct JniArgumentValue
    {
        // One 64-bit slot, as JNI's jvalue union.
        readonly long value;
        public JniArgumentValue(IntPtr value) { this.value = value.ToInt64(); }
        public JniArgumentValue(bool value) { this.value = value ? 1 : 0; }
        public JniArgumentValue(int value) { this.value = value; }
        public JniArgumentValue(long value) { this.value = value; }
        public JniArgumentValue(float value) { this.value = BitConverter.SingleToInt32Bits(value); }
        public JniArgumentValue(double value) { this.value = BitConverter.DoubleToInt64Bits(value); }
        internal long Value => value;
        public override string ToString() => value.ToString();
    }

    public sealed class JniType
    {
        internal JniType(string name) { Name = name; PeerReference = new JniObjectReference(JNIEnv.NewHandle(name)); }
        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }
        public string[] TypeParameters { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods();
            StaticMethods = new JniStaticMethods();
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }

        public sealed unsafe class JniInstanceMethods
        {
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new JniObjectReference(JNIEnv.NewHandle(null));
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => InvokeVirtualObjectMethod(encodedMember, self, parameters);
            /// <summary>
            /// The stored handle stays resolvable while the peer lives, because the table also
            /// keeps the set object itself; without a stored value the reference is default.
            /// </summary>
            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Get(encodedMember, self, out var v) ? new JniObjectReference((IntPtr)v) : default;
            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => InvokeVirtualBooleanMethod(encodedMember, self, parameters);
            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Get(encodedMember, self, out var v) && v != 0;
            public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => InvokeVirtualInt32Method(encodedMember, self, parameters);
            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Get(encodedMember, self, out var v) ? (int)v : 0;
            public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Get(encodedMember, self, out var v) ? BitConverter.Int32BitsToSingle((int)v) : 0;
            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Set(encodedMember, self, parameters);
            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JavaSide.Set(encodedMember, self, parameters);
        }

        /// <summary>The Java side of the peers: the values their one-argument setters were given, by property name.</summary>
        static unsafe class JavaSide
        {
            // The value, and for objects the object itself, which the Java side holds on to.
            static readonly ConditionalWeakTable<IJavaPeerable, Dictionary<string, (long value, object target)>> fields = new();

            // "setName.(X)V" with one argument X stores it under "Name".
            public static void Set(string member, IJavaPeerable self, JniArgumentValue* parameters)
            {
                int dot = member.IndexOf('.');
                // For "setName.(Ljava/lang/String;)V", dot is 7 and the span is
                // "Ljava/lang/String;", so the value is kept under "Name". Two arguments or a
                // non-void return store nothing.
                if (self == null || parameters == null || dot < 4 || !member.StartsWith("set") || !member.EndsWith(")V") || !OneType(member.AsSpan(dot + 2, member.Length - dot - 4))) return;
                var f = fields.GetOrCreateValue(self);
                long value = parameters[0].Value;
                lock (f) f[member[3..dot]] = (value, member[dot + 2] is 'L' or '[' ? JNIEnv.Target((IntPtr)value) : null);
            }

            // "getName.()X" or "isName.()Z" answers what "setName" was given.
            public static bool Get(string member, IJavaPeerable self, out long value)
            {
                value = 0;
                int dot = member.IndexOf('.');
                if (self == null || dot < 0 || string.CompareOrdinal(member, dot, ".()", 0, 3) != 0) return false;
                string name = member.StartsWith("get") ? member[3..dot] : member.StartsWith("is") ? member[2..dot] : null;
                if (name == null || !fields.TryGetValue(self, out var f)) return false;
                lock (f)
                {
                    if (!f.TryGetValue(name, out var kept)) return false;
                    value = kept.value;
                    return true;
                }
            }

            // Whether a JNI argument list holds exactly one type: "I", "Z", "[B", "Ljava/lang/String;" ...
            static bool OneType(ReadOnlySpan<char> args)
            {
                int i = 0;
                while (i < args.Length && args[i] == '[') i++;
                if (i >= args.Length) return false;
                if (args[i] == 'L') { int end = args.IndexOf(';'); return end == args.Length - 1; }
                return i == args.Length - 1;
            }
        }

        public sealed unsafe class JniStaticMethods
        {
            /// <summary>
            /// Static calls always give defaults here and touch no stored values, unlike
            /// Java.Interop, which invokes the static Java method.
            /// </summary>
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
            public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => false;
            public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => 0;
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }
        }
    }
}
