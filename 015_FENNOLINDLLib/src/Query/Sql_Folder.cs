/*
 * Static SQL text for personal folders and document folders, executed elsewhere with @xParam (and
 * sometimes @xParam1) bound. Tree-style lists return uniform xName/xID/xParentID/xIsAdded columns,
 * with constants filling columns the table lacks. Domain folder lists reuse the document
 * visibility rule: 3 for all, 1 for the caller's domain, 2 for joined parent domains.
 */
namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Folder
    {
        /// <summary>
        /// Each row also carries the folder's current depth from dbo.fxfn_Folder_LevelCount and the
        /// user's USER.P.FOLDER.LEVEL.ALLOW config value; ordering by parent then name keeps
        /// sibling folders together.
        /// </summary>
        public static string Sql_Get_PFolderList_ByUser
        {
            get
            {
                return @"SELECT xFolderName AS xName,xFolderID AS xID,xParentFolderID AS xParentID, 'false' AS xIsAdded, xFolderName, 
                  dbo.fxfn_Folder_LevelCount(xUserID,xFolderID) AS xFolderCurrLevel, 
								dbo.fxfn_CfgValue_get(xUserID, N'USER.P.FOLDER.LEVEL.ALLOW') AS xAllowPFLevel 
                FROM dbo.fxtb_PersonalFolder WITH (NOLOCK) 
                WHERE xUserID = @xParam
                ORDER BY xParentFolderID,xFolderName ASC;";
            }
        }

        public static string Sql_Get_PFolder_ByUser
        {
            get
            {
                return @"SELECT xFolderID, xUserID, xFolderName, xFolderCrDate, xParentFolderID, xIsEditable  
									FROM dbo.fxtb_PersonalFolder WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xFolderName = @xParam1;";
            }
        }

        /// <summary>
        /// Every row gets the same constant xParentID '9999' and xIsAdded 'false', so document
        /// folders come out as one flat level.
        /// </summary>
        public static string Sql_Get_DocFolderList_ByUser
        {
            get
            {
                return @"SELECT xDocFolderName AS xName 
												,xDocFolderID AS xID
												,'9999' AS xParentID
												,'false' AS xIsAdded
									FROM dbo.fxtb_Documents_Folders WITH (NOLOCK) 
									WHERE (xUserID = @xParam AND xIsDomainFolder = 0) 
									ORDER BY xDocFolderName;";
            }
        }

        public static string Sql_Get_DmnDocFolderList_ByDmn
        {
            get
            {
                return @"SELECT xDocFolderName AS xFolderName, xDocFolderID AS xFolderID, xVisibilityID, xCrDate    
									FROM dbo.fxtb_Documents_Folders WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xIsDomainFolder = 1 
									ORDER BY xDocFolderName ASC ,xDocFolderID ASC;";
            }
        }

        /// <summary>
        /// Labels each folder with its domain name in parentheses and sorts by folder name, then
        /// domain name.
        /// </summary>
        public static string Sql_Get_DmnDocFolderList_ByUser
        {
            get
            {
                return @"SELECT xDocFolderName + N' ( ' + dbo.fxfn_Domain_DomainName_get(xUserID) + N' )' AS xFolderName
											,xDocFolderID AS xFolderID, xVisibilityID   
								FROM dbo.fxtb_Documents_Folders WITH (NOLOCK) 
								WHERE xIsDomainFolder = 1 
											AND ((xVisibilityID = 3) 
											OR (xVisibilityID = 1 AND xUserID = dbo.fxfn_DomainID_get(@xParam)) 
											OR (xVisibilityID = 2 AND xUserID IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam)))) 
								ORDER BY xDocFolderName ASC, dbo.fxfn_Domain_DomainName_get(xuserID) ASC;";
            }
        }

        /// <summary>
        /// Aliases the id as FolderID, unlike the xFolderID alias used by the other folder queries,
        /// so readers must ask for that name.
        /// </summary>
        public static string Sql_Get_DmnDocFolder
        {
            get
            {
                return @"SELECT xDocFolderID AS FolderID, xDocFolderName AS xFolderName, xVisibilityID, xCrDate AS xFolderCrDate,
									xUserID, xIsDomainFolder  
									FROM dbo.fxtb_Documents_Folders WHERE xDocFolderID = @xParam;";
            }
        }

        public static string Sql_Get_PFolder_ByUserAndFolderID
        {
            get
            {
                return @"SELECT xFolderID, xUserID, xFolderName, xFolderCrDate, xParentFolderID, xIsEditable  
									FROM dbo.fxtb_PersonalFolder WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xFolderID = @xParam1;";
            }
        }
    }
}
