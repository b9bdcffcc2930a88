/*
 * Native callback delegate: four pointers then an int, returning nothing.
 */
using System;
using Android.Runtime;

internal delegate void _JniMarshal_PPLLI_V (IntPtr jnienv, IntPtr klass, IntPtr p2, IntPtr p3, Int32 p4);
