// Stands in for OtpSharp (TOTP codes) and the Base32 package's Base32Encoder, which are not served:
// the members 027 and 008 call, handing on to Otp.NET.
using System;

namespace OtpSharp
{
    /// <summary>Checks time-based codes made from a shared secret (RFC 6238, 30 s steps, 6 digits).</summary>
    public class Totp
    {
        private readonly OtpNet.Totp _totp;

        public Totp(byte[] secretKey) { _totp = new OtpNet.Totp(secretKey); }

        public bool VerifyTotp(string totp, out long timeStepMatched, VerificationWindow window = null)
            => _totp.VerifyTotp(totp, out timeStepMatched, window?.Window);
    }

    /// <summary>How many time steps before and after the current one a code may come from.</summary>
    public class VerificationWindow
    {
        internal readonly OtpNet.VerificationWindow Window;

        public VerificationWindow(int previous = 0, int future = 0) { Window = new OtpNet.VerificationWindow(previous, future); }
    }

    public static class KeyGeneration
    {
        public static byte[] GenerateRandomKey(int length) => OtpNet.KeyGeneration.GenerateRandomKey(length);
    }

    public static class KeyUrl
    {
        /// <summary>The otpauth:// address an authenticator app reads from a QR code.</summary>
        public static string GetTotpUrl(byte[] key, string user)
            => string.Format("otpauth://totp/{0}?secret={1}", Uri.EscapeDataString(user), Base32.Base32Encoder.Encode(key));
    }
}

namespace Base32
{
    public static class Base32Encoder
    {
        public static string Encode(byte[] data) => OtpNet.Base32Encoding.ToString(data).TrimEnd('=');

        public static byte[] Decode(string data) => OtpNet.Base32Encoding.ToBytes(data);
    }
}
