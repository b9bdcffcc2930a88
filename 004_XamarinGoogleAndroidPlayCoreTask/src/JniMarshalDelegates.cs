using System;

// The JNI marshal delegates that this binding's callbacks are cast to. The letters name the JNIEnv pointer
// and the object (PP), then each argument, then the result after the underscore.

internal delegate nint _JniMarshal_PPLL_L (nint p0, nint p1, nint p2, nint p3);
internal delegate nint _JniMarshal_PPL_L (nint p0, nint p1, nint p2);
internal delegate void _JniMarshal_PPL_V (nint p0, nint p1, nint p2);
internal delegate nint _JniMarshal_PP_L (nint p0, nint p1);
internal delegate bool _JniMarshal_PP_Z (nint p0, nint p1);
