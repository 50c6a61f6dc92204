/*
 * Converts a GARTEVIOException into a short label for public API callers by matching its numeric
 * error code in a switch, so callers get fixed text for known codes instead of internal detail.
 */
using FENNOLIN.BL.UT;

namespace FENNOLIN.SL.API.Public
{
    public static class PubAPIErrorHandler
    {
        public static string GetErrorMessage(GARTEVIOException ex)
        {
            switch (ex.ErrorCode)
            {
                // Stacked cases let two codes map to the same label.
                case 1001001:
                case 5000001:
                    return "INVALID_USER";
                case 2000002:
                    return "NON_ADMIN_ROLE";
                case 2012006:
                    return "INVALID_DOMAIN";
                case 5000002:
                    return "INVALID_ADMIN";
                case 5000003:
                    return "ADMIN_NOT ALLOW";
                case 5000005:
                    return "INVALID_DOMAIN_NAME";
                case 9000002:
                    return "USER_NOT_FOUND";
                // Any code not listed falls through to the exception's own Description, so
                // unmapped errors pass their internal text through unchanged.
                default:
                    return ex.Description;
            }
        }
    }
}
