/*
 * Turns Java listener callbacks from the analytics channel into .NET events. The constructor
 * creates the Java peer and stores a sender object. Each callback wraps its log, plus the
 * exception on failure, in event args and invokes the matching delegate field with that sender.
 * `__IsEmpty` reports whether any of the three delegates is still attached.
 */
using System;
using Java.Interop;
using Microsoft.AppCenter.Android.Ingestion.Models;
using Java.Lang;

namespace Microsoft.AppCenter.Analytics.Android.Channel
{
    [global::Android.Runtime.Register("mono/com/microsoft/appcenter/analytics/channel/AnalyticsListenerImplementor")]
    internal sealed class IAnalyticsListenerImplementor : global::Java.Lang.Object, global::Android.Runtime.IJavaObject, IAnalyticsListener
    {
        /// <summary>
        /// The base call begins creating the Java object with the no-argument constructor;
        /// `FinishCreateInstance` completes it on this object's handle.
        /// </summary>
        public IAnalyticsListenerImplementor(object e)
            : base(global::Android.Runtime.JNIEnv.StartCreateInstance("mono/com/microsoft/appcenter/analytics/channel/AnalyticsListenerImplementor", "()V", System.Array.Empty<global::Android.Runtime.JValue>()), global::Android.Runtime.JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance(((global::Java.Lang.Object)this).Handle, "()V", System.Array.Empty<global::Android.Runtime.JValue>());
            this.sender = e;
        }

        public void OnBeforeSending(ILog e)
        {
            // The delegate is read into a local once, so an unsubscribe between the null check and
            // the call cannot make the call fail.
            System.EventHandler<BeforeSendingEventArgs> handler = this.OnBeforeSendingHandler;
            if (handler != null)
            {
                handler(sender, new BeforeSendingEventArgs(e));
            }
        }

        public void OnSendingFailed(ILog e, Java.Lang.Exception v)
        {
            System.EventHandler<SendingFailedEventArgs> handler = this.OnSendingFailedHandler;
            if (handler != null)
            {
                handler(sender, new SendingFailedEventArgs(e, v));
            }
        }

        public void OnSendingSucceeded(ILog e)
        {
            System.EventHandler<SendingSucceededEventArgs> handler = this.OnSendingSucceededHandler;
            if (handler != null)
            {
                handler(sender, new SendingSucceededEventArgs(e));
            }
        }
        /// <summary>
        /// True only when all three delegates are null; attaching any single handler makes it
        /// false.
        /// </summary>
        internal static bool __IsEmpty(IAnalyticsListenerImplementor _)
        {
            return _.OnBeforeSendingHandler == null && _.OnSendingFailedHandler == null && _.OnSendingSucceededHandler == null;
        }
        /// <summary>
        /// Set once in the constructor and passed as the first argument to every handler.
        /// </summary>
        private readonly object sender;
        public System.EventHandler<BeforeSendingEventArgs> OnBeforeSendingHandler;
        public System.EventHandler<SendingFailedEventArgs> OnSendingFailedHandler;
        public System.EventHandler<SendingSucceededEventArgs> OnSendingSucceededHandler;
    }
}
