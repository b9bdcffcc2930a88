// Stand-in for Android.Hardware.Fingerprints (Mono.Android): the device has no fingerprint hardware. The
// manager says so, and an authentication ends at once with the "hardware not present" error.
using System;
using Android.OS;
using Android.Runtime;

namespace Android.Hardware.Fingerprints
{
    public enum FingerprintState
    {
        AcquiredGood = 0, AcquiredPartial = 1, AcquiredInsufficient = 2, AcquiredImagerDirty = 3, AcquiredTooSlow = 4, AcquiredTooFast = 5,
        ErrorHwUnavailable = 1, ErrorUnableToProcess = 2, ErrorTimeout = 3, ErrorNoSpace = 4, ErrorCanceled = 5, ErrorLockout = 7,
        ErrorVendor = 8, ErrorLockoutPermanent = 9, ErrorUserCanceled = 10, ErrorNoFingerprints = 11, ErrorHwNotPresent = 12,
    }

    [Flags] public enum FingerprintAuthenticationFlags { None = 0 }

    [Register("android/hardware/fingerprint/FingerprintManager", DoNotGenerateAcw = true)]
    public sealed partial class FingerprintManager : Java.Lang.Object
    {
        internal FingerprintManager() { }

        public bool IsHardwareDetected => false;
        public bool HasEnrolledFingerprints => false;

        public void Authenticate(CryptoObject crypto, CancellationSignal cancel, FingerprintAuthenticationFlags flags, AuthenticationCallback callback, Handler handler)
        {
            var message = new Java.Lang.String("Fingerprint hardware not available");
            // The callback always goes to the main looper, even when a handler is passed. The
            // crypto object, flags and cancellation signal are ignored. The platform delivers to
            // the given handler when there is one.
            new Handler(Looper.MainLooper).Post(() => callback.OnAuthenticationError(FingerprintState.ErrorHwNotPresent, message));
        }

        [Register("android/hardware/fingerprint/FingerprintManager$AuthenticationCallback", DoNotGenerateAcw = true)]
        public abstract partial class AuthenticationCallback : Java.Lang.Object
        {
            public virtual void OnAuthenticationError(FingerprintState errorCode, Java.Lang.ICharSequence errString) { }
            public virtual void OnAuthenticationFailed() { }
            public virtual void OnAuthenticationHelp(FingerprintState helpCode, Java.Lang.ICharSequence helpString) { }
            public virtual void OnAuthenticationSucceeded(AuthenticationResult result) { }
        }

        [Register("android/hardware/fingerprint/FingerprintManager$AuthenticationResult", DoNotGenerateAcw = true)]
        public partial class AuthenticationResult : Java.Lang.Object
        {
            internal AuthenticationResult(CryptoObject cryptoObject) { CryptoObject = cryptoObject; }
            public CryptoObject CryptoObject { get; }
        }

        [Register("android/hardware/fingerprint/FingerprintManager$CryptoObject", DoNotGenerateAcw = true)]
        public sealed partial class CryptoObject : Java.Lang.Object
        {
            public CryptoObject(Javax.Crypto.Cipher cipher) { Cipher = cipher; }
            public Javax.Crypto.Cipher Cipher { get; }
        }
    }
}
