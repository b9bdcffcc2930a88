/*
 * JNI callback shape: env, object or class, four references, returning a reference.
 */
using System;
using Android.Runtime;

internal delegate IntPtr _JniMarshal_PPLLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5);
