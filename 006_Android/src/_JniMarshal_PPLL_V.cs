/*
 * JNI callback shape: env, object or class, two references, returning nothing.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p2, IntPtr p3);
