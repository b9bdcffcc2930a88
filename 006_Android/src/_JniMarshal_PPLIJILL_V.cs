/*
 * Native callback delegate: three pointers, int, long, int, two pointers; no result.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLIJILL_V (IntPtr jnienv, IntPtr klass, IntPtr p2, Int32 p3, Int64 p4, Int32 p5, IntPtr p6, IntPtr p7);
