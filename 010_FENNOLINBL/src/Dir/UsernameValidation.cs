/*
 * Accepts a username only if it is not blank and every character is a Unicode letter, digit, or
 * one of @ . _ + -.
 */
using System;
using System.Text.RegularExpressions;

namespace FENNOLIN.BL.Dir
{
    public static class UsernameValidation
    {
        private static readonly Regex UsernamePolicy =
            new Regex("^[\\p{L}\\p{N}@._+\\-]+$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public static bool IsAllowed(string username)
        {
            // Null input is rejected here because Regex.IsMatch throws on null.
            if (String.IsNullOrWhiteSpace(username))
            {
                return false;
            }

            return UsernamePolicy.IsMatch(username);
        }
    }
}
