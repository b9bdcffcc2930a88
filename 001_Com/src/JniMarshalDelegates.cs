using System;

// The JNI marshal delegates that this binding's callbacks are cast to. The letters name the JNIEnv pointer
// and the object (PP), then each argument, then the result after the underscore.

internal delegate nint _JniMarshal_PPF_L (nint p0, nint p1, float p2);
internal delegate int _JniMarshal_PPI_I (nint p0, nint p1, int p2);
internal delegate void _JniMarshal_PPI_V (nint p0, nint p1, int p2);
internal delegate void _JniMarshal_PPJ_V (nint p0, nint p1, long p2);
internal delegate void _JniMarshal_PPL_V (nint p0, nint p1, nint p2);
internal delegate bool _JniMarshal_PPL_Z (nint p0, nint p1, nint p2);
internal delegate void _JniMarshal_PPZ_V (nint p0, nint p1, bool p2);
internal delegate int _JniMarshal_PP_I (nint p0, nint p1);
internal delegate nint _JniMarshal_PP_L (nint p0, nint p1);
internal delegate void _JniMarshal_PP_V (nint p0, nint p1);
internal delegate bool _JniMarshal_PP_Z (nint p0, nint p1);
