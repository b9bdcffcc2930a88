/*
 * Native callback delegate: four pointers then a 64-bit integer; no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLLJ_V (IntPtr jnienv, IntPtr klass, IntPtr p2, IntPtr p3, Int64 p4);
