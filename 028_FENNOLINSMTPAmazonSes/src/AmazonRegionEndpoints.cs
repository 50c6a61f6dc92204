using System.Collections.Generic;
using System.Linq;
using Amazon;

namespace FENNOLIN.SMTP.AmazonSes
{
    public static class AmazonRegionEndpoints
    {
        /// <summary>
        /// Gets an IDictionary of available Amazon Simple Email Service regions. These regions can be passed
        /// into the WithRegion(string region) builder method. 
        /// </summary>

        public static IDictionary<string, string> List()
        {
            // Keyed by display name, so a caller looks up a readable name and passes the system
            // name value to WithRegion.
            return RegionEndpoint.EnumerableAllRegions.ToDictionary(x => x.DisplayName, y => y.SystemName);
        }

        /// <summary>
        /// Throws or yields an unusable endpoint if Region is null or not a known system name; only
        /// called when the client is created.
        /// </summary>
        internal static RegionEndpoint FindRegion(this AsesConfig config)
        {
            return RegionEndpoint.GetBySystemName(config.Region);
        }
    }
}
