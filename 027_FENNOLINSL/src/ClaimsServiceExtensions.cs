/*
 * Turns user settings, user records, identity data and tree-view nodes into sets of claims, and
 * reads values back out of identities, claim lists and principals by claim type. The builders
 * return new arrays or lazy sequences. The readers take the first claim whose type matches
 * exactly, so when a type appears more than once the earliest claim wins. The principal readers
 * cast to ClaimsPrincipal and treat a missing claim as an empty string or false.
 */
using System.Security.Claims;
using System.Security.Principal;
using FENNOLIN.BL.Object;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Identity;
using System.Collections.Generic;
using FENNOLIN.SL.Managers;
using System.Linq;

namespace FENNOLIN.SL
{
    public static class ClaimsServiceExtensions
    {
        /// <summary>
        /// Each config becomes one claim, with ConfigID as the type and ConfigValue as the value.
        /// Because this is an iterator, nothing is read until the result is enumerated, so changes
        /// made to the list before then show up in the claims.
        /// </summary>
        public static IEnumerable<Claim> ConvertToClaims(this List<UserConfig> userConfigs)
        {
            foreach (var x in userConfigs)
            {
                yield return new Claim(x.ConfigID, x.ConfigValue);
            }
        }

        /// <summary>
        /// Always returns exactly three claims in a fixed order, whatever the list holds. An absent
        /// setting gets an empty-string value rather than being left out. Find takes the first
        /// match, so with two CULTURE.TIME.ZONE entries only the first one's value is used.
        /// </summary>
        public static IEnumerable<Claim> ConvertToApiClaims(this List<UserConfig> userConfigs)
        {
            string cultureDateFormat = "";
            UserConfig cultureDateFormatConfig = userConfigs.Find((x) => (x).ConfigID == "CULTURE.DATE.FORMAT");
            if (cultureDateFormatConfig != null)
            {
                cultureDateFormat = cultureDateFormatConfig.ConfigValue;
            }

            string cultureTimeZone = "";
            UserConfig cultureTimeZoneConfig = userConfigs.Find((x) => (x).ConfigID == "CULTURE.TIME.ZONE");
            if (cultureTimeZoneConfig != null)
            {
                cultureTimeZone = cultureTimeZoneConfig.ConfigValue;
            }

            string cultureTimeFormat = "";
            UserConfig cultureTimeFormatConfig = userConfigs.Find((x) => (x).ConfigID == "CULTURE.TIME.FORMAT");
            if (cultureTimeFormatConfig != null)
            {
                cultureTimeFormat = cultureTimeFormatConfig.ConfigValue;
            }

            return new Claim[]
            {
                          new Claim("CULTURE.DATE.FORMAT", cultureDateFormat),
                          new Claim("CULTURE.TIME.ZONE", cultureTimeZone),
                          new Claim("CULTURE.TIME.FORMAT", cultureTimeFormat)
            };
        }

        /// <summary>
        /// DomainID is emitted twice, once as DomainID and once as DefaultDomainId, so both claims
        /// start with the same value.
        /// </summary>
        public static IEnumerable<Claim> CreateClaims(this Entity.Dir.User user)
        {
            return new Claim[]
            {
                          new Claim("FxUserID", user.UserID.ToString()),
                          new Claim("DomainID", user.DomainID.ToString()),
                          new Claim("DefaultDomainId", user.DomainID.ToString()),
                          new Claim("UID", user.UID),
                          new Claim("USER.DISPLAY.NAME", user.Name)

            };
        }
        public static IEnumerable<Claim> CreateClaims(this UserDetail user)
        {
            return new Claim[]
            {
                          new Claim("FxUserID", user.UserID.ToString()),
                          new Claim("DomainID", user.DomainID.ToString()),
                          new Claim("DefaultDomainId", user.DomainID.ToString()),
                          new Claim("UID", user.UID),
                          new Claim("USER.DISPLAY.NAME", user.Name)

            };
        }

        /// <summary>
        /// The profile picture claim is a fixed path and is not read from the user.
        /// </summary>
        public static IEnumerable<Claim> CreateClaims(this UserIdentity user)
        {
            return new Claim[]
            {
                          new Claim("USER.EMAIL", user.Email),
                          new Claim("USER.NAME", user.UserName),
                          new Claim("USER.PROFILE.PIC","~/Content/img/user.png")
            };
        }

        public static IEnumerable<Claim> CreateClaims(this TreeViewData data)
        {
            return new Claim[]
            {
                          new Claim("DomainConfigID", data.ID.ToString()),
                          new Claim("DomainConfigName", data.Name.ToString())

            };
        }

        public static Claim Get(this ClaimsIdentity claimsIdentity, string key)
        {
            return claimsIdentity.Claims.FirstOrDefault(x => x.Type == key);
        }

        public static Claim Get(this IEnumerable<Claim> claims, string key)
        {
            return claims.FirstOrDefault(x => x.Type == key);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a principal that is not a ClaimsPrincipal. A
        /// missing claim gives an empty string, so callers cannot tell it apart from a claim whose
        /// value is empty.
        /// </summary>
        public static string Get(this IPrincipal principal, string key)
        {
            var claim = ((ClaimsPrincipal)principal).Claims.Get(key);
            if (claim == null)
                return "";
            return claim.Value;
        }

        public static bool IsDomainOwner(this IPrincipal principal)
        {
            var claim = ((ClaimsPrincipal)principal).Claims.Get("DOMAIN.ADMIN.OWNER");
            // A missing or empty value yields false. Otherwise bool.Parse accepts "true" or
            // "false" in any letter case and throws FormatException for anything else, such as
            // "1".
            return claim != null && !string.IsNullOrEmpty(claim.Value) ? bool.Parse(claim.Value) : false;
        }
    }

}
