/*
 * Builds the two T-SQL statements that rebuild the view fxvw_Domains_Users_Search: drop it if a
 * view by that name exists, then create it with encryption. The caller must run them in list
 * order, because the CREATE fails while the old view still exists. The view lists type-1 users of
 * each child domain in fxtb_Domains_Joints, along with their role, domain, self-contact, preferred
 * primary address and company name setting.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        /// <summary>
        /// Drop and create are separate strings because CREATE VIEW must be the first statement in
        /// its batch.
        /// </summary>
        public static List<String> DomainsUsersSearch_Alter()
        {
            try
            {
                // A user row appears once for each joint whose child domain is the user's domain.
                // The WHERE on u.xUserID drops joints that have no matching user. xPreferAddress
                // is null unless a primary address has the contact's preferred type.
                return new List<String>() { 
                    @"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Domains_Users_Search]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Domains_Users_Search]",
                    @"CREATE VIEW [dbo].[fxvw_Domains_Users_Search] 
                                    WITH ENCRYPTION AS 
                                    SELECT u.xUserID AS xUserID 
		                                    ,u.xUserName AS xUserName 
		                                    ,r.xRoleName AS xRoleName 
		                                    ,u.xIsExternalAuth AS xIsExternalAuth
		                                    ,u.xIsUserActive AS xIsUserActive 
		                                    ,ISNULL(u.xSyncObjectID,'') AS xIsSync 
		                                    ,d.xDomainID AS xDomainID 
		                                    ,d.xDomainName AS xDomainName 
		                                    ,c.xContactID AS xContactID 
		                                    ,c.xPreferAddressTypeID AS xPreferAddressTypeID 
		                                    ,a.xDisplayAddress AS xPreferAddress 
		                                    ,c.xDisplayName AS xDisplayName 
		                                    ,c.xFirstName AS xFirstName 
		                                    ,c.xMiddleName AS xMiddleName 
		                                    ,c.xLastName AS xLastName 
		                                    ,dbo.fxfn_CfgValue_get(u.xUserID,N'COMPANY.NAME') AS xCompanyName 
		                                    ,j.xJntParentDomainID AS xJntParentDomainID
		                                    ,j.xJntChildDomainID AS xJntChildDomainID  
                                    FROM dbo.fxtb_Domains_Joints j WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (j.xJntChildDomainID = u.xDomainID AND u.xUserTypeID = 1) 
		                                    LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID) 
		                                    LEFT JOIN dbo.fxtb_Users_Roles r WITH (NOLOCK) ON (u.xRoleID = r.xRoleID)
		                                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
		                                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID)
                                    WHERE u.xUserID IS NOT NULL"
                };
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so callers see the failure unchanged.
                throw;
            }
        }
    }
}
