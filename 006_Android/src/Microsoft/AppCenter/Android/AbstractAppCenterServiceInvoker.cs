/*
 * Lets managed code hold and call a Java AbstractAppCenterService instance whose Java class has no
 * managed subclass of its own. The runtime wraps such a handle in this invoker. Each property
 * getter forwards to the abstract Java getter through the shared _members table and turns the
 * returned Java string into a managed one.
 */
namespace Microsoft.AppCenter.Android
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']"
    [global::Android.Runtime.Register("com/microsoft/appcenter/AbstractAppCenterService", DoNotGenerateAcw = true)]
    internal class AbstractAppCenterServiceInvoker : global::Microsoft.AppCenter.Android.AbstractAppCenterService
    {

        /// <summary>
        /// Wraps an existing Java object handle. p1 says whether this peer takes over the reference
        /// or leaves it with the caller.
        /// </summary>
        public AbstractAppCenterServiceInvoker(nint p0, global::Android.Runtime.JniHandleOwnership p1) : base(p0, p1)
        {
        }

        /// <summary>
        /// One lookup table shared by every invoker instance. It resolves the Java class and caches
        /// method IDs under "name.signature" keys such as "getGroupName.()Ljava/lang/String;", so
        /// lookups are reused rather than repeated on each call.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/microsoft/appcenter/AbstractAppCenterService", typeof(AbstractAppCenterServiceInvoker));

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getGroupName' and count(parameter)=0]"
        protected override unsafe string GroupName
        {
            [global::Android.Runtime.Register("getGroupName", "()Ljava/lang/String;", "GetGetGroupNameHandler")]
            get
            {
                // The abstract invoke form always makes a virtual Java call, because the Java
                // method has no base body that could be called directly. TransferLocalRef lets
                // GetString free the returned local reference once the characters are copied.
                return global::Android.Runtime.JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("getGroupName.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getLoggerTag' and count(parameter)=0]"
        protected override unsafe string LoggerTag
        {
            [global::Android.Runtime.Register("getLoggerTag", "()Ljava/lang/String;", "GetGetLoggerTagHandler")]
            get
            {
                return global::Android.Runtime.JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("getLoggerTag.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter']/class[@name='AbstractAppCenterService']/method[@name='getServiceName' and count(parameter)=0]"
        public override unsafe string ServiceName
        {
            [global::Android.Runtime.Register("getServiceName", "()Ljava/lang/String;", "GetGetServiceNameHandler")]
            get
            {
                // A null Java string comes back as a null managed string, for this getter and the
                // two above.
                return global::Android.Runtime.JNIEnv.GetString(_members.InstanceMethods.InvokeAbstractObjectMethod("getServiceName.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

    }
}
