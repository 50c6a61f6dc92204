/*
 * Exposes the signed-in user's claims, a culture built from those claims and a domain permission
 * check, all read from the principal held by the injected OWIN authentication manager. The indexer
 * is the shared entry point: plain keys return a claim value, while the "USER.DOMAIN.PERMISSION"
 * key is computed from the database and cached for the current HTTP request. HasPermission reads
 * that key, so permission checks reach the database at most once per request per user id. AddClaim
 * and AddClaims copy the current identity, change it and set a response grant so that the updated
 * claims are issued with the response.
 */
namespace FENNOLIN.SL.Managers
{
    using FENNOLIN.Entity.Dir;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;
    using Microsoft.AspNet.Identity;
    using Microsoft.Owin;
    using Microsoft.Owin.Security;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Security.Claims;
    using System.Security.Principal;

    public sealed class AuthUserContext : IAuthUserContext
    {
        private readonly IAuthenticationManager _authManager;

        /// <summary>
        /// Declared but not read or written by any member of this class.
        /// </summary>
        private LoggedUser _currentUser;

        public AuthUserContext(IAuthenticationManager authManager)
        {
            this._authManager = authManager;
        }

        /// <summary>
        /// Any key other than the permission key returns the value of the first claim of that type,
        /// or an empty string when no such claim exists, so callers never receive null.
        /// </summary>
        public string this[string index]
        {
            get
            {
                if (index == "USER.DOMAIN.PERMISSION")
                    return GetDomainPermissionJsonCached();

                var claim = _authManager.User.Claims.FirstOrDefault(c => c.Type == index);
                if (claim == null)
                {
                    return "";
                }

                return claim.Value;
            }
        }

        public string UserId => _authManager.User.Identity.GetUserId();

        public string Username => _authManager.User.Identity.GetUserName();

        /// <summary>
        /// Rebuilt on every read, so claim changes granted during the request are not reflected
        /// until the principal itself changes.
        /// </summary>
        public CultureInfo CurrentCulture => ConstructUserCulture();

        public bool IsDomainOwner()
        {
            return _authManager.User.IsDomainOwner();
        }

        /// <summary>
        /// Replaces the first claim of the same type; if it already has the same value, the method
        /// returns before Save and no new grant is set.
        /// </summary>
        public void AddClaim(Claim claim)
        {
            // Works on a copy built from the current identity, and the change takes effect through
            // the grant set by Save.
            var identity = new ClaimsIdentity(_authManager.User.Identity);
            var original = identity.FindFirst(claim.Type);
            if (original != null)
            {
                if (original.Value == claim.Value)
                {
                    return;
                }
                else
                {
                    identity.RemoveClaim(original);
                }
            }
            identity.AddClaim(claim);
            Save(identity);
        }

        /// <summary>
        /// Unlike AddClaim, Save runs even when every claim already matched, so a grant is always
        /// set.
        /// </summary>
        public void AddClaims(IEnumerable<Claim> claims)
        {
            var identity = new ClaimsIdentity(_authManager.User.Identity);
            foreach (var claim in claims)
            {
                var original = identity.FindFirst(claim.Type);
                if (original != null)
                {
                    if (original.Value == claim.Value)
                    {
                        continue;
                    }
                    else
                    {
                        identity.RemoveClaim(original);
                    }
                }
                identity.AddClaim(claim);
            }
            Save(identity);
        }


        private void Save(ClaimsIdentity identity)
        {
            // Setting the grant lets the authentication middleware reissue the cookie with the new
            // identity; IsPersistent false makes it a session cookie.
            _authManager.AuthenticationResponseGrant
                = new AuthenticationResponseGrant(new ClaimsPrincipal(identity), new AuthenticationProperties() { IsPersistent = false });
        }

        /// <summary>
        /// Example: language "de-DE" with date format "dd-MM-yyyy" yields German names, short date
        /// pattern "dd-MM-yyyy", date separator "-" and time separator ":".
        /// </summary>
        private CultureInfo ConstructUserCulture()
        {
            var lang = this["CULTURE.LANGUAGE"];
            var shortDate = this["CULTURE.DATE.FORMAT"];
            var shortTime = this["CULTURE.TIME.FORMAT"];

            // With no language claim the date and time claims are ignored and a plain en-US
            // culture is returned.
            if (string.IsNullOrWhiteSpace(lang))
                return new CultureInfo("en-US");

            CultureInfo clone = new CultureInfo(lang);
            DateTimeFormatInfo myDTFI = clone.DateTimeFormat;
            string[] shortDates = clone.DateTimeFormat.GetAllDateTimePatterns('d');
            var values = clone.DateTimeFormat.GetAllDateTimePatterns('T');

            // A configured format replaces every built-in short date pattern, so only that one
            // pattern remains; an empty claim keeps the culture's own patterns.
            if (!string.IsNullOrWhiteSpace(shortDate))
                shortDates = new[] { shortDate };
            myDTFI.SetAllDateTimePatterns(shortDates, 'd');

            if (!string.IsNullOrWhiteSpace(shortTime))
                values = new[] { shortTime };
            myDTFI.SetAllDateTimePatterns(values, 'T');

            if (myDTFI != null)
                clone.DateTimeFormat = myDTFI;
            // A missing date format is an empty string here, so the separator falls back to "/".
            clone.DateTimeFormat.DateSeparator = shortDate.Contains("-") ? "-" : "/";
            clone.DateTimeFormat.TimeSeparator = ":";
            return clone;
        }

        /// <summary>
        /// Returns true when every non-null id, as a string, is in the allowed list; an empty
        /// sequence or one holding only nulls is allowed.
        /// </summary>
        public bool HasPermission(IEnumerable<object> domainId)
        {

            // Only the first role claim is read, and a case-insensitive "system" substring
            // bypasses the domain check.
            var isSystem = this[ClaimTypes.Role].ToLower().Contains("system");
            if (isSystem)
            {
                return true;
            }

            // The indexer returns "[]" on failure, so this array is empty rather than null and any
            // non-null id is then refused. Example: allowed ["5","17"] and ids {5, null} gives
            // true; ids {5, 9} gives false.
            string[] userAllowedDomains = JsonConvert.DeserializeObject<string[]>(this["USER.DOMAIN.PERMISSION"]);
            bool isAllowed = true;
            foreach (var id in domainId)
            {
                if (id != null && !userAllowedDomains.Contains(id.ToString()))
                {
                    return false;
                }
            }
            return isAllowed;
        }

        /// <summary>
        /// Computes the domain permission JSON, caching the result in the current
        /// HTTP context items for the lifetime of the current request.
        /// </summary>
        private string GetDomainPermissionJsonCached()
        {
            try
            {
                // The user id is part of the key, so different users in the same request do not
                // share an entry.
                string cacheKey = "GARTEVIO.UDP." + UserId;
                var httpCtx = System.Web.HttpContext.Current;
                // Outside a web request nothing is cached and every read goes to the database.
                if (httpCtx != null)
                {
                    if (httpCtx.Items[cacheKey] is string cached)
                        return cached;
                }

                string result = ComputeDomainPermissionJson();
                if (httpCtx != null)
                    httpCtx.Items[cacheKey] = result;
                return result;
            }
            catch
            {
                return "[]";
            }
        }

        private string ComputeDomainPermissionJson()
        {
            try
            {
                var claim = _authManager.User.Claims.FirstOrDefault(c => c.Type == "DomainID");
                // A missing or non-numeric DomainID claim yields an empty list without a query.
                if (claim == null || !long.TryParse(claim.Value, out long domainId))
                    return "[]";
                return JsonConvert.SerializeObject(ResolveAllowedDomains(domainId));
            }
            catch
            {
                return "[]";
            }
        }

        /// <summary>
        /// Resolves the IDs of the domains joined below the given domain,
        /// adding each domain's ID and DID.
        /// </summary>
        private static IList<string> ResolveAllowedDomains(long domainID)
        {
            IList<string> domainIDs = new List<string>();

            // The results are enumerated inside this block because SqlQuery runs only when
            // enumerated, which must happen before the context is disposed.
            using (var context = new FENNOLIN.Migration.WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))
            {
                // Selects only the child domains linked to the given parent in the joints table;
                // the parent itself is not returned unless such a link points to itself.
                var sqlQuery = @"SELECT 
                                    d.[xDomainID] AS [DomainID], 
                                    d.[xParentDomainID] AS [ParentDomainID], 
                                    d.[xDomainName] AS [DomainName], 
                                    d.[xDomainDesc] AS [Description], 
                                    d.[xDomainCrDate] AS [CrDate], 
                                    d.[xDomainChgDate] AS [UpdDate], 
                                    d.[xIsActive] AS [IsActive], 
                                    d.[xSyncObjectID] AS [SyncObjectID], 
                                    d.[xDID] AS [DID]
                                   FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN 
                                        fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID 
                                   WHERE (dj.xJntParentDomainID = @domainID)ORDER BY d.xParentDomainID ASC, d.xDomainName ASC";

                var results = context.Database.SqlQuery<Domain>(sqlQuery, new SqlParameter("@domainID", domainID));

                if (results != null)
                {

                    // Each row adds two strings, so two child domains give four entries, and a
                    // check can match either the ID or the DID.
                    foreach (var result in results)
                    {
                        domainIDs.Add(result.DomainID.ToString());
                        domainIDs.Add(result.DID.ToString());
                    }
                }
            }

            return domainIDs;
        }
    }
}
