/*
 * JNI callback shape: env, object or class, one Boolean, returning nothing.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, Boolean p2);
