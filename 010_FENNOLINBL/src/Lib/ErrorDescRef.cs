/*
 * Holds error texts, each under the same name as its code in ErrorCodeRef, so a failure can be
 * reported as a matching code and text pair.
 */
namespace FENNOLIN.BL.Lib
{
    internal static class ErrorDescRef
    {
        public const string InvalidUser = "Invalid user!";
        public const string UserCr = "Failed to create new user!";
        public const string UserCrNameExist = "A user with this username already exists.";
        public const string UserCrEmailExist = "A user with this email address already exists.";
        public const string UserCrNameEmpty = "Username is required.";
    }
}
