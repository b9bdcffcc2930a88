/*
 * Exposes a Java flex line object to managed code through read-only properties. Each property
 * calls its Java getter through the shared _members table. Each property also has a callback chain
 * so Java can call the managed getter: the Register attribute names a handler method, which builds
 * a delegate once, caches it and hands it over. That delegate wraps an n_ method, which finds the
 * managed peer for the incoming Java handle and reads the property. The only constructor takes an
 * existing Java handle, so an instance always wraps a Java object that already exists.
 */
using System;


using Android.Runtime;
using Java.Interop;

namespace Google.Android.Flexbox {
	/// <summary>
	/// <para>The basic flex line class. One flex line is a set of consecutive flex items.
	///            FlexLine holds how many flex items are there in this flex container, how many flex items are in this line, information
	///            about bounds of this line and so on.</para>
	/// <para>Please see <c>FlexLine.mMainSize</c> document for detailed explanation of mainSize,
	///            <c>FlexLine.mcrossSize</c> for cross size.</para>
	/// </summary>
	/// <java-name>
	/// com/google/android/flexbox/FlexLine
	/// </java-name>
	[global::Android.Runtime.Register ("com/google/android/flexbox/FlexLine", DoNotGenerateAcw=true)]
	public class FlexLine : global::Java.Lang.Object
	{
		/// <summary>
		/// Hides the base member and returns the Java class handle resolved by _members, the same
		/// handle that ThresholdClass returns.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether the new peer takes over
		/// the JNI reference or leaves it with the caller.
		/// </summary>
		protected FlexLine (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared lookup table for this Java class, tied to the managed type; every getter below
		/// finds its Java method here by a name-and-signature string such as getCrossSize.()I.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/google/android/flexbox/FlexLine", typeof (FlexLine));


		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}


		/// <summary>
		/// Together with ThresholdType, reports to the base class which Java class handle and
		/// managed type these bindings were made for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		/// <summary>
		/// Cached callback delegate, null until GetGetCrossSizeHandler first runs; it is static, so
		/// one delegate serves every instance.
		/// </summary>
		static Delegate cb_getCrossSize;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on first use and returns the cached one after that;
		/// JNINativeWrapper.CreateDelegate wraps n_GetCrossSize so that it can be handed to Java.
		/// </summary>
		static Delegate GetGetCrossSizeHandler ()
		{
			if (cb_getCrossSize == null)
				cb_getCrossSize = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetCrossSize));
			return cb_getCrossSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Runs when Java calls getCrossSize on an object that has a managed peer; jnienv and
		/// native__this are raw JNI pointers, and the int goes back to Java as is.
		/// </summary>
		static int n_GetCrossSize (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer finds the managed peer without taking ownership of the caller's
			// reference; the null-forgiving ! relies on a peer being found.
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.CrossSize;
			return __ret;
		}
public virtual unsafe int CrossSize {
			[global::Android.Runtime.Register ("getCrossSize", "()I", "GetGetCrossSizeHandler")]
			get {
				// The call uses virtual dispatch on the Java side, so a Java subclass override of
				// getCrossSize runs; null means the getter is passed no arguments.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getCrossSize.()I", this, null);
			}
		}
/// <summary>
/// FirstIndex, ItemCount, ItemCountNotGone and MainSize repeat the CrossSize pattern: each has a
/// cached delegate, a handler, an n_ callback and a getter, all keyed by its own Java name with
/// signature ()I.
/// </summary>
static Delegate cb_getFirstIndex;
#pragma warning disable 0169
		static Delegate GetGetFirstIndexHandler ()
		{
			if (cb_getFirstIndex == null)
				cb_getFirstIndex = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetFirstIndex));
			return cb_getFirstIndex;
		}
#pragma warning restore 0169

		static int n_GetFirstIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.FirstIndex;
			return __ret;
		}
public virtual unsafe int FirstIndex {
			[global::Android.Runtime.Register ("getFirstIndex", "()I", "GetGetFirstIndexHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getFirstIndex.()I", this, null);
			}
		}
static Delegate cb_getItemCount;
#pragma warning disable 0169
		static Delegate GetGetItemCountHandler ()
		{
			if (cb_getItemCount == null)
				cb_getItemCount = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetItemCount));
			return cb_getItemCount;
		}
#pragma warning restore 0169

		static int n_GetItemCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.ItemCount;
			return __ret;
		}
public virtual unsafe int ItemCount {
			[global::Android.Runtime.Register ("getItemCount", "()I", "GetGetItemCountHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getItemCount.()I", this, null);
			}
		}
static Delegate cb_getItemCountNotGone;
#pragma warning disable 0169
		static Delegate GetGetItemCountNotGoneHandler ()
		{
			if (cb_getItemCountNotGone == null)
				cb_getItemCountNotGone = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetItemCountNotGone));
			return cb_getItemCountNotGone;
		}
#pragma warning restore 0169

		static int n_GetItemCountNotGone (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.ItemCountNotGone;
			return __ret;
		}
public virtual unsafe int ItemCountNotGone {
			[global::Android.Runtime.Register ("getItemCountNotGone", "()I", "GetGetItemCountNotGoneHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getItemCountNotGone.()I", this, null);
			}
		}
		static Delegate cb_getMainSize;
#pragma warning disable 0169
		static Delegate GetGetMainSizeHandler ()
		{
			if (cb_getMainSize == null)
				cb_getMainSize = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetMainSize));
			return cb_getMainSize;
		}
#pragma warning restore 0169

		static int n_GetMainSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.MainSize;
			return __ret;
		}
public virtual unsafe int MainSize {
			[global::Android.Runtime.Register ("getMainSize", "()I", "GetGetMainSizeHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getMainSize.()I", this, null);
			}
		}
static Delegate cb_getTotalFlexGrow;
#pragma warning disable 0169
		static Delegate GetGetTotalFlexGrowHandler ()
		{
			if (cb_getTotalFlexGrow == null)
				cb_getTotalFlexGrow = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetTotalFlexGrow));
			return cb_getTotalFlexGrow;
		}
#pragma warning restore 0169

		/// <summary>
		/// Float form of the same callback, which returns a Java float (F) through the
		/// _JniMarshal_PP_F delegate shape instead of the int one.
		/// </summary>
		static float n_GetTotalFlexGrow (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float __ret = __this.TotalFlexGrow;
			return __ret;
		}
public virtual unsafe float TotalFlexGrow {
			[global::Android.Runtime.Register ("getTotalFlexGrow", "()F", "GetGetTotalFlexGrowHandler")]
			get {
				// InvokeVirtualSingleMethod is the float counterpart of InvokeVirtualInt32Method;
				// the signature ()F must match the Java return type, or the method lookup fails.
				return _members.InstanceMethods.InvokeVirtualSingleMethod ("getTotalFlexGrow.()F", this, null);
			}
		}
static Delegate cb_getTotalFlexShrink;
#pragma warning disable 0169
		static Delegate GetGetTotalFlexShrinkHandler ()
		{
			if (cb_getTotalFlexShrink == null)
				cb_getTotalFlexShrink = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_F (n_GetTotalFlexShrink));
			return cb_getTotalFlexShrink;
		}
#pragma warning restore 0169

		static float n_GetTotalFlexShrink (IntPtr jnienv, IntPtr native__this)
		{
			global::Google.Android.Flexbox.FlexLine __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexLine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			float __ret = __this.TotalFlexShrink;
			return __ret;
		}
/// <summary>
/// Matches TotalFlexGrow in every step except the Java method name.
/// </summary>
public virtual unsafe float TotalFlexShrink {
			[global::Android.Runtime.Register ("getTotalFlexShrink", "()F", "GetGetTotalFlexShrinkHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualSingleMethod ("getTotalFlexShrink.()F", this, null);
			}
		}

	}
}
