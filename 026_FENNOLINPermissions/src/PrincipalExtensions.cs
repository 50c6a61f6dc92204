using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace FENNOLIN.Permissions
{
    public static class PrincipalExtensions
    {
        public static bool HasAccess(this IPrincipal principal)
        {
            //known claim id
            Claim claim = FindClaim(principal);

            //claim null means no access
            if (claim != null)
            {
                IEnumerable<ProfileUserClaim> values = JsonConvert.DeserializeObject<IEnumerable<ProfileUserClaim>>(claim.Value);

                //if data exist on claim mean user has access
                return values.Any();
            }

            //by default no access
            return false;
        }

        public static bool HasAccess(this IPrincipal principal, string accessId)
        {
            //send to parameter if ask for any permission
            if (accessId == "*") return principal.HasAccess();

            ProfileUserClaim access = principal.FindAccessClaim(accessId);

            //if claim not exist means no access
            if (access == null)
            {
                return false;
            }

            //if claim exist check for read or write
            return access != null && (access.CanRead || access.CanWrite);
        }

        public static bool HasReadAccess(this IPrincipal principal, string accessId)
        {
            ProfileUserClaim access = principal.FindAccessClaim(accessId);

            //if claim not exist means no access
            if (access == null)
            {
                return false;
            }

            //if claim exist check for read
            return access != null && access.CanRead;
        }

        public static bool HasWriteAccess(this IPrincipal principal, string accessId)
        {
            ProfileUserClaim access = principal.FindAccessClaim(accessId);

            //if claim not exist means no access
            if (access == null)
            {
                return false;
            }

            //if claim exist check for write
            return access != null && access.CanWrite;
        }

        private static Claim FindClaim(IPrincipal principal, string claimId = "PROFILE.ACCESS.ITEMS")
        {
            ClaimsIdentity identity = new ClaimsIdentity(principal.Identity);

            if (identity.HasClaim((x) => x.Type == claimId))
            {
                //Retrieve user claim
                return identity.FindFirst(claimId);
            }

            return null;
        }

        private static ProfileUserClaim FindAccessClaim(this IPrincipal principal, string accessId)
        {
            Claim claim = FindClaim(principal);

            //claim null means no access
            if (claim != null)
            {
                IEnumerable<ProfileUserClaim> values = JsonConvert.DeserializeObject<IEnumerable<ProfileUserClaim>>(claim.Value);

                //if data exist on claim check if has a specific id else no access
                return values.FirstOrDefault(x => x.ItemId == accessId);
            }

            //by default no access
            return null;
        }

        public static bool HasDomainOwner(this IPrincipal principal)
        {
            Claim claim = FindClaim(principal, "DOMAIN.ADMIN.OWNER");

            if (claim != null && !string.IsNullOrEmpty(claim.Value)) return bool.Parse(claim.Value);

            return false;
        }

        public static bool HasPermissionFor(this IPrincipal principal, string accessId)
        {
            // System admin access everything
            if (!principal.IsSystemAdmin())
            {
                var claim = FindClaim(principal);

                if (claim != null)
                {
                    var values = JsonConvert.DeserializeObject<IEnumerable<ProfileUserClaim>>(claim.Value);

                    //if data exist on claim check if has a specific id else no access
                    return values.Any(x => x.ItemId == accessId);
                }
            }

            return true;
        }

        private static bool IsSystemAdmin(this IPrincipal principal)
        {
            return principal.IsInRole("SYSTEM ADMIN");
        }
    }

    public class ProfileUserClaim
    {
        [JsonProperty("id")]
        public string ItemId { get; set; }

        [JsonProperty("cr")]
        public bool CanRead { get; set; }

        [JsonProperty("cw")]
        public bool CanWrite { get; set; }
    }

    public class UserProfileItem
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
