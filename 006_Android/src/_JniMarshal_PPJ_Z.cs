/*
 * Native callback delegate: two pointers and a long, returning bool.
 */
using System;
using Android.Runtime;

internal delegate Boolean _JniMarshal_PPJ_Z (IntPtr jnienv, IntPtr klass, Int64 p2);
