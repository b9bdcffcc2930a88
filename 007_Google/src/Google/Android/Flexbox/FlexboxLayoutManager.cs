// Part of the flexbox-layout binding that this folder lacked: FlexboxLayoutManager, the RecyclerView layout
// manager that lays items out in wrapping lines, and its LayoutParams. Nothing is measured or drawn here: the
// manager keeps its direction, wrap and alignment settings (through the stand-in's Java side) and the list
// binds its rows as with any layout manager.
using System;
using Android.Runtime;
using Java.Interop;

namespace Google.Android.Flexbox {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']"
	[global::Android.Runtime.Register ("com/google/android/flexbox/FlexboxLayoutManager", DoNotGenerateAcw=true)]
	public partial class FlexboxLayoutManager : global::AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager.LayoutParams']"
		[global::Android.Runtime.Register ("com/google/android/flexbox/FlexboxLayoutManager$LayoutParams", DoNotGenerateAcw=true)]
		public new partial class LayoutParams : global::AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/flexbox/FlexboxLayoutManager$LayoutParams", typeof (LayoutParams));

			internal static new IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager.LayoutParams']/constructor[@name='FlexboxLayoutManager.LayoutParams' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
			[Register (".ctor", "(II)V", "")]
			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager.LayoutParams']/constructor[@name='FlexboxLayoutManager.LayoutParams' and count(parameter)=1 and parameter[1][@type='android.view.ViewGroup.LayoutParams']]"
			[Register (".ctor", "(Landroid/view/ViewGroup$LayoutParams;)V", "")]
			public LayoutParams (global::Android.Views.ViewGroup.LayoutParams? source) : base (source)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager.LayoutParams']/constructor[@name='FlexboxLayoutManager.LayoutParams' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.LayoutParams']]"
			[Register (".ctor", "(Landroidx/recyclerview/widget/RecyclerView$LayoutParams;)V", "")]
			public LayoutParams (global::AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams? source) : base (source)
			{
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/flexbox/FlexboxLayoutManager", typeof (FlexboxLayoutManager));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/constructor[@name='FlexboxLayoutManager' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		// Rows that wrap, as the library's own one-argument constructor makes them.
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe FlexboxLayoutManager (global::Android.Content.Context? context) : this (context, 0, 1)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/constructor[@name='FlexboxLayoutManager' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;II)V", "")]
		public unsafe FlexboxLayoutManager (global::Android.Content.Context? context, int flexDirection, int flexWrap)
		{
			const string __id = "(Landroid/content/Context;II)V";

			// The stand-in's layout manager already has its Java peer; the constructor's arguments are still passed on.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (flexDirection);
				__args [2] = new JniArgumentValue (flexWrap);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
			FlexDirection = flexDirection;
			FlexWrap = flexWrap;
			AlignItems = 4;
		}

		static Delegate? cb_getFlexDirection;
#pragma warning disable 0169
		static Delegate GetGetFlexDirectionHandler ()
		{
			if (cb_getFlexDirection == null)
				cb_getFlexDirection = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetFlexDirection));
			return cb_getFlexDirection;
		}

		static int n_GetFlexDirection (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexboxLayoutManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FlexDirection;
		}
#pragma warning restore 0169

		static Delegate? cb_setFlexDirection_I;
#pragma warning disable 0169
		static Delegate GetSetFlexDirection_IHandler ()
		{
			if (cb_setFlexDirection_I == null)
				cb_setFlexDirection_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetFlexDirection_I));
			return cb_setFlexDirection_I;
		}

		static void n_SetFlexDirection_I (IntPtr jnienv, IntPtr native__this, int flexDirection)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Google.Android.Flexbox.FlexboxLayoutManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FlexDirection = flexDirection;
		}
#pragma warning restore 0169

		/// <summary>FlexDirection: 0 row (the default), 1 row reverse, 2 column, 3 column reverse.</summary>
		public virtual unsafe int FlexDirection {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='getFlexDirection' and count(parameter)=0]"
			[Register ("getFlexDirection", "()I", "GetGetFlexDirectionHandler")]
			get {
				const string __id = "getFlexDirection.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='setFlexDirection' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setFlexDirection", "(I)V", "GetSetFlexDirection_IHandler")]
			set {
				const string __id = "setFlexDirection.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>FlexWrap: 0 no wrap, 1 wrap (the default), 2 wrap reverse.</summary>
		public virtual unsafe int FlexWrap {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='getFlexWrap' and count(parameter)=0]"
			[Register ("getFlexWrap", "()I", "GetGetFlexWrapHandler")]
			get {
				const string __id = "getFlexWrap.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='setFlexWrap' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setFlexWrap", "(I)V", "GetSetFlexWrap_IHandler")]
			set {
				const string __id = "setFlexWrap.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>JustifyContent: 0 flex start (the default), 1 flex end, 2 center, 3 space between, 4 space around, 5 space evenly.</summary>
		public virtual unsafe int JustifyContent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='getJustifyContent' and count(parameter)=0]"
			[Register ("getJustifyContent", "()I", "GetGetJustifyContentHandler")]
			get {
				const string __id = "getJustifyContent.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='setJustifyContent' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setJustifyContent", "(I)V", "GetSetJustifyContent_IHandler")]
			set {
				const string __id = "setJustifyContent.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>AlignItems: 0 flex start, 1 flex end, 2 center, 3 baseline, 4 stretch.</summary>
		public virtual unsafe int AlignItems {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='getAlignItems' and count(parameter)=0]"
			[Register ("getAlignItems", "()I", "GetGetAlignItemsHandler")]
			get {
				const string __id = "getAlignItems.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.flexbox']/class[@name='FlexboxLayoutManager']/method[@name='setAlignItems' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setAlignItems", "(I)V", "GetSetAlignItems_IHandler")]
			set {
				const string __id = "setAlignItems.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		// Rows wrap downwards, so a row-direction manager scrolls vertically and a column-direction one horizontally.
		public override bool CanScrollVertically () => FlexDirection < 2;
		public override bool CanScrollHorizontally () => FlexDirection >= 2;
	}
}
