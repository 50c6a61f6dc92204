/*
 * Holds SQL for onboarding entries: a domain's list sorted by name, or a single entry by xId.
 */
using System.Linq;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Onboarding
    {
        public static string Sql_Get_OnboardingList_ByDomain
        {
            get
            {
                return @"Select [xId], [xName], [xDomainID], [xDomainName], [xTTL], [xDateCreated], [xLink] 
						from dbo.fxtb_Onboarding WITH (NOLOCK) 
						where [xDomainID] = @xParam ORDER BY [xName]";
            }
        }

        public static string Sql_Get_Onboarding_ByID
        {
            get
            {
                return @"select xId, xName, xDomainID, 
								xDomainName, xTTL, xDateCreated, 
								xLink from fxtb_Onboarding WITH (NOLOCK) 
								WHERE xId = @xParam;";
            }
        }
    }
}
