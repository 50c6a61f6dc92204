/*
 * Contract for the signed-in user. It exposes the ID, username and culture, and a string indexer
 * that looks up values by key. It also adds one or many claims, and checks permission over a set
 * of domain IDs and whether the user owns the domain.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Object;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Claims;

namespace FENNOLIN.SL.Context
{
    public interface IAuthUserContext
    {
        string UserId { get; }

        string Username { get; }

        string this[string index] { get; }

        CultureInfo CurrentCulture { get; }

        void AddClaim(Claim claim);

        void AddClaims(IEnumerable<Claim> claims);

        bool HasPermission(IEnumerable<object> domainId);

        bool IsDomainOwner();
    }
}
