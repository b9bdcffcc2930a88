/*
 * JNI callback shape: env and object or class only, returning a Boolean.
 */
using System;
using Android.Runtime;

internal delegate Boolean _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
