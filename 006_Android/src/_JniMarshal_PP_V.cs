/*
 * JNI callback shape: env and object or class only, returning nothing.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
