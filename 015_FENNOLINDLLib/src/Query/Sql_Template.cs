/*
 * Supplies SQL texts over dbo.fxtb_Templates and its child tables: a domain's own template list,
 * the template names a domain can choose from its own, parent and other domains, one template by
 * ID, its raw components directly or through a table-valued function, and its custom header rows.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Template
    {
        /// <summary>
        /// -- xParam		: @xDomainID
        ///</summary>
        public static string Sql_Get_TemplateList_ByDomain
        {
            get
            {
                // Because the WHERE keeps only templates of domain @xParam, the CASE gives
                // xIsEditable 1 for every returned row.
                return @"SELECT xTemplateID
                ,xTemplateName
                ,CASE WHEN xDomainID = @xParam THEN 1 ELSE 0 END AS 'xIsEditable'
                ,dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS 'xVisibilityLabel'
                ,dbo.fxfn_Domain_DomainName_get(xDomainID) AS 'xDomainName'
                ,xCrDate  
								,xVisibilityID
          FROM dbo.fxtb_Templates WITH (NOLOCK) 
          WHERE xDomainID = @xParam   
          ORDER BY xTemplateName;";
            }
        }

        /// <summary>
        /// -- xParam		: @xDomainID
        /// </summary>
        public static string Sql_Get_TemplateNameList_ByDomain
        {
            get
            {
                // Unions three sets: templates of domain @xParam with visibility 1, 2 or 3;
                // visibility-2 templates of parent domains whose joint row for @xParam has xLevel
                // above 0, the WHERE on joint columns dropping templates with no joint row despite
                // the RIGHT JOIN; and visibility-3 templates of every other domain. Each name gets
                // its domain appended, e.g. Invoice in domain Sales shows as 'Invoice (Sales)',
                // and since + with NULL yields NULL, the outer filter drops rows whose name or
                // domain name is NULL.
                return @"SELECT u.xTemplateName,u.xTemplateID FROM (
                    SELECT t.xvisibilityid,t.xTemplateName + ' (' + dbo.fxfn_Domain_DomainName_get(t.xDomainID) + ')' xTemplateName, t.xTemplateID 
                    FROM dbo.fxtb_Templates t WITH (NOLOCK) 
                    WHERE t.xDomainID = @xParam AND t.xVisibilityID IN (1,2,3) 
                    UNION 
                    SELECT t.xvisibilityid,t.xTemplateName + ' (' + dbo.fxfn_Domain_DomainName_get(t.xDomainID) + ')' xTemplateName, t.xTemplateID 
                    FROM dbo.fxtb_Domains_Joints j WITH (NOLOCK) 
                        RIGHT JOIN dbo.fxtb_Templates t WITH (NOLOCK) ON (j.xJntParentDomainID = t.xDomainID AND t.xVisibilityID IN (2))
                    WHERE j.xJntChildDomainID = @xParam AND j.xLevel > 0 
                    UNION
                    SELECT t.xvisibilityID,t.xTemplateName + ' (' + dbo.fxfn_Domain_DomainName_get(t.xDomainID) + ')' xTemplateName, t.xTemplateID  
                    FROM dbo.fxtb_Templates t WITH (NOLOCK) 
                    WHERE t.xDomainID <> @xParam AND t.xVisibilityID IN (3)) u 
                WHERE u.xTemplateName IS NOT NULL 
                ORDER BY u.xTemplateName;";
            }
        }

        /// <summary>
        /// -- xParam		: @xTemplateID
        /// </summary>
        public static string Sql_Get_Template_ByID
        {
            get
            {
                return @"SELECT xTemplateName 
            ,xTemplateDesc 
            ,xVisibilityID 
            ,xDomainID 
          FROM dbo.fxtb_Templates WITH (NOLOCK) 
          WHERE xTemplateID = @xParam;";
            }
        }

        /// <summary>
        /// -- xParam		: @xTemplateID
        /// </summary>
        public static string Sql_Get_ComponentList_ByTempl
        {
            get
            {
                return @"SELECT xTemplateComptID 
            ,xUsageRef 
            ,xData 
          FROM dbo.fxtb_Templates_Raw_Compts WITH (NOLOCK) 
          WHERE xTemplateID = @xParam;";
            }
        }

		/// <summary>
		/// -- xParam		: @xTemplateID
		/// -- xParam1		: @xAddressTypeID
		/// </summary>
		public static string Sql_Get_RawComponent_List
		{
			get
			{
				// Rows come from dbo.fxfn_Template_Raw_Compts_get given the template ID and
				// address type ID, so which components are returned is decided inside that
				// function.
				return @"SELECT xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData 
																FROM dbo.fxfn_Template_Raw_Compts_get(@xParam, @xParam1)";
			}
		}

        /// <summary>
        /// -- xParam		: @xTemplateID
        /// </summary>
        public static string Sql_Get_Template_HTTPHeaders_ByDataID
        {
            get
            {
                // SELECT * makes the returned columns follow whatever dbo.fxtb_CustomHeader holds.
                return @"SELECT * FROM dbo.fxtb_CustomHeader WITH (NOLOCK)
                        WHERE xTemplateID = @xParam";
            }
        }
    }
}
