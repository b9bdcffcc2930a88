/*
 * JNI callback shape: env and object or class only, returning a reference.
 */
using System;
using Android.Runtime;

internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
