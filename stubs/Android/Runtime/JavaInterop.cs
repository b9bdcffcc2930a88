// Stand-in for Java.Interop: the peer members, references and argument values that the bindings call.
// There is no JVM: invocations return defaults, and references are fresh numbers.
using System;
using Android.Runtime;

namespace Java.Interop
{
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
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;
            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
            public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
            public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { }
        }

        public sealed unsafe class JniStaticMethods
        {
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => default;
            public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => false;
            public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => 0;
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) { }
        }
    }
}
