/*
 * Static properties that each return a fixed SQL string for document and cover-page lookups;
 * nothing is executed here, so callers bind @xParam and friends and run the text themselves. Most
 * queries resolve the stored path through dbo.fxfn_Store_AddrPath_get(xStorageID, xUploadPath)
 * instead of returning raw xUploadPath. Several list queries share one visibility filter. Rows
 * with xVisibilityID 3 match for anyone, and rows with 1 match the caller's own user or domain.
 * Rows with 2 match when the owning domain is an xJntParentDomainID joined to the caller's domain
 * in fxtb_Domains_Joints. The two pagination queries share a row-number windowing pattern.
 */
namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Document
    {
        /// <summary>
        /// Returns one row with the user's byte total and the whole domain's byte total; LEFT JOINs
        /// plus ISNULL(SUM,0) make a user or domain with no documents report 0, and an unknown user
        /// id yields no row.
        /// </summary>
        public static string Sql_Get_TotalUploadSize_ByUser
        {
            get
            {
                return @"SELECT uu.xUserTotalSizeBytes,uu.xDomainTotalSizeBytes
                  FROM (
                  SELECT u.xDomainID,u.xUserID,ISNULL(SUM(dc.xSizeBytes),0) AS xUserTotalSizeBytes,dm.xDomainTotalSizeBytes
                  FROM dbo.fxtb_Users u WITH (NOLOCK) 
                    LEFT JOIN dbo.fxtb_Documents dc WITH (NOLOCK) ON (u.xUserID = dc.xUserID) 
                    LEFT JOIN ( SELECT d.xDomainID,ISNULL(SUM(dc.xSizeBytes),0) AS xDomainTotalSizeBytes 
                        FROM dbo.fxtb_Domains d WITH (NOLOCK) 
                              LEFT JOIN dbo.fxtb_Documents dc WITH (NOLOCK) ON (d.xDomainID = dc.xDomainID) 
                        GROUP BY d.xDomainID) dm ON (u.xDomainID = dm.xDomainID)
                  GROUP BY u.xDomainID,u.xUserID,dm.xDomainTotalSizeBytes
                  ) uu 
                  WHERE uu.xUserID = @xParam;";
            }
        }

        public static string Sql_Get_Document_ByID
        {
            get
            {
                return @"SELECT xDocumentID, xDocFolderID, xDocTypeID, xDocName, dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath, xIsMerge, xDesc, 
										xVisibilityID, xDocFileExt, xSizeBytes, xUserID, xDomainID, xStorageID, xIsDomainDoc 
										FROM dbo.fxtb_Documents WITH (NOLOCK) WHERE xDocumentID=@xParam;";
            }
        }

        /// <summary>
        /// Matches on name alone, so several documents with the same xDocName can all be returned.
        /// </summary>
        public static string Sql_Get_Document_ByName
        {
            get
            {
                return @"SELECT xDocFolderID, xDocTypeID, xDocName, dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath, xIsMerge, xDesc, 
										xVisibilityID, xDocFileExt, xSizeBytes, xUserID, xDomainID, xStorageID, xDocumentID, xIsDomainDoc  
										FROM dbo.fxtb_Documents WITH (NOLOCK) WHERE xDocName=@xParam;";
            }
        }

        /// <summary>
        /// Skips documents whose xVisibilityID is 4 and sorts by name.
        /// </summary>
        public static string Sql_Get_DocumentList_ByFolder
        {
			get
			{
				return @"SELECT xDocName, xDocumentID, xDocTypeID, xVisibilityID, xDesc, 
								dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath, 
								dbo.fxfn_Doc_TypeName_get(xDocTypeID) AS xDocTypeName, xSizeBytes,
								dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName, 
								xIsMerge, xIsDomainDoc 
						FROM dbo.fxtb_Documents WITH (NOLOCK)
						WHERE xDocFolderID = @xParam AND xVisibilityID <> 4 ORDER BY xDocName;";
			}
        }

        public static string Sql_Get_SharedDocumentList
        {
            get
            {
                return @"SELECT xDocName,xDocumentID,xVisibilityID,xDesc,dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath
										,xDocTypeID,dbo.fxfn_Doc_TypeName_get(xDocTypeID) AS xDocTypeName,xSizeBytes
										,dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName
										,CASE WHEN xIsMerge = 'False' THEN 'No' ELSE 'Yes' END AS xIsMergeName, xIsMerge, xUserID 
								FROM dbo.fxtb_Documents WITH (NOLOCK) 
								WHERE xUserID <> @xParam AND ISNULL(xSizeBytes,0) > 0 AND xIsDomainDoc = 0 
										AND ((xVisibilityID = 2 AND xDomainID IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam)))
										OR (xVisibilityID = 3));";
            }
        }

        /// <summary>
        /// Like the folder listing but limited to xDocTypeID 4, with an xIsMergeLabel column and no
        /// ORDER BY.
        /// </summary>
        public static string Sql_Get_ImageList_ByFolder
        {
			get
			{
				return @"SELECT xDocName, xDocumentID, xDocTypeID, xVisibilityID, xDesc, dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath, 
									dbo.fxfn_Doc_TypeName_get(xDocTypeID) AS xDocTypeName, xSizeBytes,
									dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName, xIsMerge, 
									CASE WHEN xIsMerge = 'False' THEN 'No' ELSE 'Yes' END AS xIsMergeLabel, xStorageID
								FROM dbo.fxtb_Documents WITH (NOLOCK)
								WHERE xDocFolderID = @xParam AND xVisibilityID <> 4 AND xDocTypeID = 4;";
			}
        }

        /// <summary>
        /// Here visibility 2 matches only documents in the caller's own domain, not joined parent
        /// domains as in Sql_Get_SharedDocumentList; both branches exclude the caller's own
        /// documents.
        /// </summary>
        public static string Sql_Get_SharedImageList
        {
            get
            {
                return @"SELECT xDocName, xDocumentID, xVisibilityID, xDesc, dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath
											,xDocTypeID,dbo.fxfn_Doc_TypeName_get(xDocTypeID) AS xDocTypeName, xSizeBytes
											,dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName
											,CASE WHEN xIsMerge = 'False' THEN 'No' ELSE 'Yes' END AS xIsMergeLabel ,xIsMerge, xStorageID
								FROM dbo.fxtb_Documents WITH (NOLOCK) 
								WHERE ((xDomainID = dbo.fxfn_DomainID_get(@xParam) AND xUserID <> @xParam AND xVisibilityID = 2) OR (xUserID <> @xParam AND xVisibilityID = 3))  
											AND xDocTypeID = 4 AND xIsDomainDoc = 0 ORDER BY xDocName;";
            }
        }

        /// <summary>
        /// Returns the user's type-2 documents that some domain config, or some other user's
        /// config, names as USER.DEFAULT.COVER.PAGE. Both UNION branches yield the same xValue
        /// (equal to the document id), so UNION collapses them and each document appears at most
        /// once even when referenced in both places.
        /// </summary>
        public static string Sql_Get_CoverPageInUse
        {
            get
            {
				return @"SELECT xDocName, xDocumentID, xDocTypeID, xVisibilityID, xDesc, 
								dbo.fxfn_Store_AddrPath_get(xStorageID,xUploadPath) xUploadPath, 
								dbo.fxfn_Doc_TypeName_get(xDocTypeID) AS xDocTypeName, xSizeBytes,
								dbo.fxfn_Visibility_TypeName_get(xVisibilityID) AS xVisibilityName, 
								xIsMerge, xIsDomainDoc
						FROM fxtb_Documents d
						CROSS APPLY (
							SELECT xValue 
							FROM fxtb_Domains_Cfg dc
							WHERE xConfigID = 'USER.DEFAULT.COVER.PAGE' AND xValue = d.xDocumentID

							UNION
    
							SELECT xValue 
							FROM fxtb_Users_Cfg uc
							WHERE xConfigID = 'USER.DEFAULT.COVER.PAGE' AND xValue = d.xDocumentID
								AND uc.xUserID != @xParam
						) cfg
						WHERE d.xDocTypeID = 2
						AND d.xUserID = @xParam;";
            }
        }

        public static string Sql_Get_CoverPageList_ByDomain
        {
            get
            {
				return @"SELECT a.xDocName, a.xDocumentID FROM (
									SELECT xDocName,xDocumentID,xIsDomainDoc 
									FROM dbo.fxtb_Documents WITH (NOLOCK) 
									WHERE xDocTypeID = 2 AND xIsDomainDoc = 0 AND ISNULL(xSizeBytes,0) > 0 AND ((xVisibilityID = 3) 
																									OR (xVisibilityID = 1 AND xDomainID = @xParam) 
																									OR (xVisibilityID = 2 AND xDomainID 
																														 IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = @xParam))) 
									UNION
									SELECT d.xDocName + N' ( ' + dbo.fxfn_Domain_DomainName_get(f.xUserID) + N' )' AS xDocName, d.xDocumentID, d.xIsDomainDoc   
									FROM dbo.fxtb_Documents_Folders f WITH (NOLOCK) 
															JOIN dbo.fxtb_Documents d WITH (NOLOCK) ON (f.xDocFolderID = d.xDocFolderID)
									WHERE d.xDocTypeID = 2 AND f.xIsDomainFolder = 1 AND ISNULL(d.xSizeBytes,0) > 0 AND ((f.xVisibilityID = 3) 
																									OR (f.xVisibilityID = 1 AND f.xUserID = @xParam) 
																									OR (f.xVisibilityID = 2 AND f.xUserID 
																															 IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = @xParam)))
								) a 
								ORDER BY a.xIsDomainDoc,a.xDocName;";
            }
        }

        public static string Sql_Get_CoverPageList_ByUser
        {
            get
            {
                return @"SELECT a.xDocName, a.xDocumentID FROM (
										SELECT xDocName,xDocumentID,xIsDomainDoc 
										FROM dbo.fxtb_Documents WITH (NOLOCK) 
										WHERE xDocTypeID = 2 AND xIsDomainDoc = 0 AND ISNULL(xSizeBytes,0) > 0 AND ((xVisibilityID = 3) 
																										OR (xVisibilityID = 1 AND xUserID = @xParam) 
																										OR (xVisibilityID = 2 AND xDomainID 
																															IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam)))) 
										UNION
										SELECT d.xDocName + N' ( ' + dbo.fxfn_Domain_DomainName_get(f.xUserID) + N' )' AS xDocName, d.xDocumentID, d.xIsDomainDoc   
										FROM dbo.fxtb_Documents_Folders f WITH (NOLOCK) 
																JOIN dbo.fxtb_Documents d WITH (NOLOCK) ON (f.xDocFolderID = d.xDocFolderID)
										WHERE d.xDocTypeID = 2 AND f.xIsDomainFolder = 1 AND ISNULL(d.xSizeBytes,0) > 0 AND ((f.xVisibilityID = 3) 
																										OR (f.xVisibilityID = 1 AND f.xUserID = dbo.fxfn_DomainID_get(@xParam)) 
																										OR (f.xVisibilityID = 2 AND f.xUserID 
																																IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam))))
										) a 
										ORDER BY a.xIsDomainDoc,a.xDocName;";
			}
        }

        /// <summary>
        /// Returns all of the user's documents except cover pages (xDocTypeID 2).
        /// </summary>
        public static string Sql_Get_ServerDocList_ByUser
        {
            get { return @"SELECT xDocName, xDocumentID FROM dbo.fxtb_Documents WITH (NOLOCK) WHERE xUserID = @xParam AND xDocTypeID <> 2;"; }
        }

        public static string Sql_Get_SDKDoc_ByNameUser
        {
            get
            {
                return @"SELECT a.* FROM (
										SELECT * 
										FROM dbo.fxtb_Documents WITH (NOLOCK) 
										WHERE xDocName = @xParam AND xIsDomainDoc = 0 AND ISNULL(xSizeBytes,0) > 0 AND ((xVisibilityID = 3) 
																														OR (xVisibilityID = 1 AND xUserID = @xParam1) 
																														OR (xVisibilityID = 2 AND xDomainID 
																																			IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam1)))) 
										UNION
										SELECT d.*   
										FROM dbo.fxtb_Documents_Folders f WITH (NOLOCK) 
																JOIN dbo.fxtb_Documents d WITH (NOLOCK) ON (f.xDocFolderID = d.xDocFolderID)
										WHERE d.xDocName = @xParam AND f.xIsDomainFolder = 1 AND ISNULL(d.xSizeBytes,0) > 0 AND ((f.xVisibilityID = 3) 
																														OR (f.xVisibilityID = 1 AND f.xUserID = dbo.fxfn_DomainID_get(@xParam1)) 
																														OR (f.xVisibilityID = 2 AND f.xUserID 
																																				IN (SELECT xJntParentDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntChildDomainID = dbo.fxfn_DomainID_get(@xParam1))))
										) a 
										ORDER BY a.xIsDomainDoc,a.xDocName;";
			}
        }

        public static string Sql_Search_DocumentFolderList_ByUser_Pagination
        {
            get
            {
				return @"DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
						DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

						WITH DocumentFolderList AS 
						(
						SELECT RowNr, xName, xID
						FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY f.xDocFolderName ASC) AS RowNr, f.xDocFolderName AS xName, f.xDocFolderID AS xID
							FROM dbo.fxtb_Documents_Folders f WITH (NOLOCK) 
							WHERE f.xUserID = @xParam 
								AND f.xIsDomainFolder = 0 
								AND f.xDocFolderName LIKE @xParam1
								AND f.xDocFolderName <> 'Signature'
							) m
						)
						SELECT 
							xName, xID, (SELECT MAX(RowNr) FROM DocumentFolderList) AS 'xTotal' 
						FROM DocumentFolderList
						WHERE RowNr > @xLowNum AND RowNr <= @xHighNum;";
            }
        }

        public static string Sql_Search_DocumentList_ByUser_Pagination
        {
            get
            {
				return @"DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
						DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

						WITH DocumentList AS 
						(
						SELECT RowNr, xName, xID
						FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY d.xDocName ASC) AS RowNr, d.xDocName AS xName, d.xDocumentID AS xID
							FROM dbo.fxtb_Documents d WITH (NOLOCK) 
							WHERE xUserID = @xParam 
								AND d.xDocFolderID LIKE @xParam1
								AND d.xDocName LIKE @xParam2
								AND d.xIsDomainDoc = 0 
							) m
						)
						SELECT 
							xName, xID, (SELECT MAX(RowNr) FROM DocumentList) AS 'xTotal' 
						FROM DocumentList
						WHERE RowNr > @xLowNum AND RowNr <= @xHighNum;";
            }
        }
    }
}
