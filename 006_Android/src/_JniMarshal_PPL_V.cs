/*
 * JNI callback shape: env, object or class, one reference, returning nothing.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p2);
