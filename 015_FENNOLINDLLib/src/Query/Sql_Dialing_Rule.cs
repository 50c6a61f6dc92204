/*
 * Static holders of SQL text for dialing rules, read by callers that bind the named parameters
 * themselves. Custom rules come back ordered by xSeq, per agent or per domain; the inheritance
 * query returns the domain name through ISNULL, so it is an empty string rather than NULL when the
 * lookup finds no name.
 */
using System.Linq;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Dialing_Rule
    {
        public static string Sql_Get_CustomDRList_ByAgent
        {
            get
            {
                return @"select * from fxtb_Agents_Channels_Cust where xagentid = @xParam ORDER BY xSeq;";
            }
        }

        public static string Sql_Get_CustomDRList_ByDomain
        {
            get
            {
                return @"SELECT * FROM dbo.fxtb_Domains_Cust_Rules WITH (NOLOCK) WHERE xDomainID = @xParam ORDER BY xSeq ASC;";
            }
        }

        public static string Sql_Get_Inheritance_ByDomain
        {
            get
            {
                return @"SELECT xIsDomainInheritParentRDR,xDomainID,ISNULL(dbo.fxfn_Domain_DomainName_get(xDomainID),'') xDomainName 
								FROM dbo.fxfn_IsDomainInherit_Raw_DR(@xParam);";
            }
        }

        public static string Sql_Get_CustomDR_List
        {
            get
            {
                return @"SELECT xDialString,xReplaceWith,xAppendWith FROM dbo.fxfn_Dialing_CustRules_get(@xParam, @xParam1, @xParam2);";
            }
        }
    }
}
