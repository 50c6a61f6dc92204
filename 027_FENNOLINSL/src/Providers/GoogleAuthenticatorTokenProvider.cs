/*
 * Acts as an ASP.NET Identity two-factor provider for codes shown by an authenticator app:
 * generation returns an empty string, notification does nothing, every user counts as eligible,
 * and validation checks the code as a TOTP.
 */
using System.Web;
using Microsoft.AspNet.Identity;
using System.Threading.Tasks;
using FENNOLIN.Entity.Identity;
using Base32;
using OtpSharp;

namespace FENNOLIN.SL.Providers
{
    public sealed class GoogleAuthenticatorTokenProvider : IUserTokenProvider<UserIdentity, string>
    {
        public async Task<string> GenerateAsync(string purpose, UserManager<UserIdentity, string> manager, UserIdentity user)
        {
            return string.Empty;
        }

        public async Task<bool> IsValidProviderForUserAsync(UserManager<UserIdentity, string> manager, UserIdentity user)
        {
            return true;
        }

        public Task NotifyAsync(string token, UserManager<UserIdentity, string> manager, UserIdentity user)
        {
            return Task.FromResult(true);
        }

        public async Task<bool> ValidateAsync(string purpose, string token, UserManager<UserIdentity, string> manager, UserIdentity user)
        {
            // The user's Base32 secret seeds the TOTP; purpose is ignored.
            var totp = new Totp(Base32Encoder.Decode(user.GoogleAuthSecretKey));
            // Accepts codes from two time steps before through two after the current one, which is
            // about ±60 seconds with the default 30-second step.
            var window = new VerificationWindow(2, 2);
            long timeStepMatched;

            return totp.VerifyTotp(token, out timeStepMatched, window);
        }
    }
}
