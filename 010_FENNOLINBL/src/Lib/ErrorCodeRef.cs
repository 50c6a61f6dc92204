/*
 * Holds numeric error codes whose names match the texts in ErrorDescRef. Being internal, they are
 * visible only inside this assembly.
 */
namespace FENNOLIN.BL.Lib
{
    internal static class ErrorCodeRef
    {
        public const int InvalidUser = 1000003;
        public const int UserCr = 2013001;
        public const int UserCrNameExist = 2013029;
        public const int UserCrEmailExist = 2013030;
        public const int UserCrNameEmpty = 2013031;
    }
}
