/*
 * JNI callback shape: env, object or class, one reference, returning a Boolean.
 */
using System;
using Android.Runtime;

internal delegate Boolean _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p2);
