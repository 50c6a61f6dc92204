/*
 * Supplies SQL texts that read dbo.fxtb_Printers as a full list, one printer by ID, the printers a
 * user may pick, and the first printer a domain can see under a given label. The by-user and
 * by-label texts filter on visibility IDs and on parent links in dbo.fxtb_Domains_Joints, in
 * slightly different ways.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Printer
    {
        public static string Sql_Get_PrinterList
        {
            get
            {
                // The stored network password is returned only through dbo.fxfn_Decrypt under the
                // alias NetUserPwdX, and rows come back with the oldest xCrDate first.
                return @"SELECT p.xPrinterID,p.xDomainID,p.xPrinterLabel,dbo.fxfn_Domain_DomainName_get(p.xDomainID) AS N'xDomainName' 
	                    ,p.xIsActive,dbo.fxfn_Visibility_TypeName_get(p.xVisibilityID) AS xVisibilityLabel
											,xVisibilityID,p.xServerName,p.xPrinterName,p.xPageSize,p.xFontName 
	                    ,p.xFontSize,p.xFontWeight,p.xHorizontalMargin,p.xVerticalMargin 
	                    ,p.xPrintDuplex,p.xNetDomainName,p.xNetUserName, p.xCrDate, p.xDesc 
	                    ,dbo.fxfn_Decrypt(p.xNetUserPwd) AS N'NetUserPwdX',p.xAllowBannerPage,p.xBannerPageValue 
                        FROM dbo.fxtb_Printers p WITH (NOLOCK)ORDER BY p.xCrDate;";
            }
        }

        /// <summary>
        /// -- xParam		: @xPrinterID
        /// </summary>
        public static string Sql_Get_Printer_ByID
        {
            get
            {
                return @"SELECT p.xPrinterID,p.xDomainID,p.xPrinterLabel,dbo.fxfn_Domain_DomainName_get(p.xDomainID) AS N'xDomainName' 
	                    ,p.xIsActive,p.xVisibilityID,p.xServerName,p.xPrinterName,p.xPageSize,p.xFontName 
	                    ,p.xFontSize,p.xFontWeight,p.xHorizontalMargin,p.xVerticalMargin 
	                    ,p.xPrintDuplex,p.xNetDomainName,p.xNetUserName, p.xCrDate, p.xDesc 
	                    ,dbo.fxfn_Decrypt(p.xNetUserPwd) AS N'NetUserPwdX',p.xAllowBannerPage,p.xBannerPageValue 
                        FROM dbo.fxtb_Printers p WITH (NOLOCK)WHERE p.xPrinterID = @xParam;";
            }
        }

        /// <summary>
        /// -- xParam		: @xUserID
        /// </summary>
        public static string Sql_Get_PrinterList_ByUser
        {
            get
            {
                // Starts from the user row and LEFT JOINs printers of the user's own domain with
                // any visibility but 4, plus visibility-2 printers of a domain that
                // fxtb_Domains_Joints lists as its parent other than itself. The OR
                // p.xVisibilityID = 3 in the WHERE also admits visibility-3 printers joined to any
                // other user's row, GROUP BY folds the duplicates, and a user with no printers can
                // give one NULL row. xPrinterID is returned as label|ID, e.g. label Lobby with ID
                // 12 gives 'Lobby|12'.
                return @"SELECT p.xPrinterLabel xPrinterLabel,p.xPrinterLabel + '|' + CONVERT(nvarchar(100),p.xPrinterID) xPrinterID 
                    FROM dbo.fxtb_Users u WITH (NOLOCK) 
	                    LEFT JOIN dbo.fxtb_Domains_Joints dj WITH (NOLOCK) ON (u.xDomainID = dj.xJntChildDomainID) 
	                    LEFT JOIN dbo.fxtb_Printers p WITH (NOLOCK) ON ((u.xDomainID = p.xDomainID AND p.xVisibilityID <> 4) 
		                    OR (dj.xJntParentDomainID = p.xDomainID AND dj.xJntParentDomainID <> u.xDomainID AND p.xVisibilityID = 2)) 
                    WHERE u.xUserID = @xParam   
		                    OR p.xVisibilityID = 3
                    GROUP BY p.xDomainID,xPrinterLabel,p.xPrinterID 
                    ORDER BY p.xPrinterLabel;";
            }
        }

        /// <summary>
        /// -- xParam1		: @xPrinterLabel
        ///-- xParam		: @xDomainID
        /// </summary>
        public static string Sql_Get_Printer_ByLabelAndDomain
        {
            get
            {
                // Picks the lowest printer ID with that label that domain @xParam can see:
                // visibility 3 from any domain, visibility 2 from a domain listed as its parent in
                // fxtb_Domains_Joints, or visibility 1 in the domain itself; no row comes back
                // when none qualifies.
                return @"SELECT TOP 1 p.xPrinterID 
										FROM dbo.fxtb_Printers p WITH (NOLOCK) 
										WHERE p.xPrinterLabel = @xParam1 
										AND ((p.xVisibilityID = 3) 
										OR (p.xVisibilityID = 2 AND p.xDomainID IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WHERE xJntChildDomainID = @xParam)) 
										OR (p.xVisibilityID = 1 AND p.xDomainID = @xParam))
										ORDER BY p.xPrinterID ASC;";
            }
        }
    }
}
