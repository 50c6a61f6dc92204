// Stands in for Katana's Microsoft.Owin.Security.Cookies.CookieAuthenticationDefaults (the only
// member of the cookie middleware package that callers use).
namespace Microsoft.Owin.Security.Cookies
{
    public static class CookieAuthenticationDefaults
    {
        public const string AuthenticationType = "Cookies";
        public const string CookiePrefix = ".AspNet.";
        public const string ReturnUrlParameter = "ReturnUrl";
    }
}
