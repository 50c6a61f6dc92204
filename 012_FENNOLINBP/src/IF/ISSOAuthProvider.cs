/*
 * Declares two calls on an external login: a bool applicability check and a lookup that returns a
 * Claim array.
 */
using Microsoft.AspNet.Identity.Owin;
using System.Security.Claims;

namespace FENNOLIN.BP.IF
{
    public interface ISSOAuthProvider
    {
        bool IsApplicable(ExternalLoginInfo loginInfo);
        Claim[] GetClaims(ExternalLoginInfo loginInfo);
    }
}
