/*
 * Holds the T-SQL text used to read address books, contacts, contact addresses and contact groups,
 * each exposed as a static string property that callers run with their own bound parameters. Most
 * statements are single SELECTs keyed on @xParam. Three batches (the contact pagination and the
 * two Mfp queries) assemble a second statement as text and run it through sp_executesql. Those
 * batches expect paging, sort and filter variables from the caller, and the pagination batch also
 * sets @xItemCount. The properties share no state and can be used in any order.
 */
using System.Linq;

namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Stateless holder: each member is an expression-bodied getter returning a verbatim C# string,
    /// so the same text comes back on every call. Inside the dynamically built SQL, a doubled
    /// single quote is the T-SQL escape for one quote in the built statement, not a C# escape.
    /// </summary>
    public static class Sql_Addr_Book
    {
        public static string Sql_Get_DomainAddrBookList_ByDomain => @"SELECT xAddrBookID
                  ,xAddrBookName
                  ,xCrDate
                  ,xAddrBookDesc
                  ,dbo.fxfn_Visibility_TypeName_get(xVisibilityID) xVisibility
									,xVisibilityID
									,xIsAddrBookExt
                  ,CASE WHEN xIsAddrBookExt = 0 THEN 'Internal' ELSE 'External - ' + dbo.fxfn_ExtConnName_get(xAddrBookConnTypeID) END xIsExternal
                  ,xAddrBookConnTypeID 
                  ,xDomainID  
                  FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK) 
                  WHERE xDomainID = @xParam AND xIsDomainAddrBook = 1 
                  ORDER BY xAddrBookName;";

        /// <summary>
        /// Reads one domain address book by ID. A personal book ID yields no row because of the
        /// xIsDomainAddrBook filter. The stored connection string passes through fxfn_Decrypt and
        /// comes back as AddrBookConnStringX, with ISNULL turning a NULL result into an empty
        /// string.
        /// </summary>
        public static string Sql_Get_DomainAddrBook_ByID => @"SELECT xAddrBookID 
                      ,xDomainID 
                      ,xAddrBookName 
                      ,xAddrBookDesc
                      ,xVisibilityID 
                      ,xIsAddrBookExt 
                      ,xAddrBookConnTypeID 
                      ,ISNULL(dbo.fxfn_Decrypt(xAddrBookConnString),'') AS 'AddrBookConnStringX' 
                      ,xQueryExpr 
          FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK) 
          WHERE xAddrBookID = @xParam AND xIsDomainAddrBook = 1;";

        public static string Sql_Get_ContactList_ByAddrBook => @"SELECT xDisplayName, xContactID FROM dbo.fxtb_Contacts WITH(NOLOCK) 
                                    WHERE xAddrBookID = @xParam AND xIsContactGrpViewOnly = 0 
                                        AND xIsSelfContact = 0 
                                    ORDER BY xContactID;";

        /// <summary>
        /// Lists the contacts of one book with a readable type: type 1 becomes 'Contact', 2 becomes
        /// 'Group', and any other ID gives NULL. The LEFT JOIN only picks an address that is
        /// primary and whose type equals the contact's preferred type, so xPreferAddr is NULL when
        /// no such address exists. Unlike the query above, self contacts are not filtered out here.
        /// </summary>
        public static string Sql_Get_ContactList_ByIntAddrBook => @"SELECT c.xContactID 
                                            ,c.xDisplayName
                                            ,CASE WHEN c.xContactTypeID = 1 THEN N'Contact' 
                                                WHEN c.xContactTypeID = 2 THEN N'Group' 
                                            END xContactType 
                                            ,c.xLastName 
                                            ,c.xFirstName
                                            ,c.xCompName 
                                            ,a.xDisplayAddress xPreferAddr 
                                            ,c.xContactTypeID
                                FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
                                            LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID)
                                WHERE c.xAddrBookID = @xParam AND c.xIsContactGrpViewOnly = 0 
                                ORDER BY c.xDisplayName;";

        public static string Sql_Get_ContactList_ByIntAddrBook_Pagination => @"DECLARE @xLowNum nvarchar(10);
	                    DECLARE @xHighNum nvarchar(10);
	                    DECLARE @xSql nvarchar(4000);
	                    DECLARE @xGroupByField nvarchar(100); 
	                    SET @xGroupByField = '';
	                    SET @xItemCount = 0;

	                    IF (@xOrderByField = N'' OR @xOrderByField IS NULL OR @xOrderByField = 'xDisplayName') begin 
		                    SET @xOrderByField = N'c.xDisplayName';
		                    SET @xGroupByField = ', c.xDisplayName';
	                    end
	
	                    IF (@xOrderByField = N'xPreferAddress') begin
		                    SET @xOrderByField = N'a.xDisplayAddress';
		                    SET @xGroupByField = N', a.xDisplayAddress';
	                    end

	                    IF (@xOrderByField = N'xContactType') begin 
		                    SET @xOrderByField = N'c.xContactTypeID';
		                    SET @xGroupByField = N', c.xContactTypeID';
	                    end

	                    IF (@xOrderByField = N'xCompanyName') begin
		                    SET @xOrderByField = N'c.xCompName';
		                    SET @xGroupByField = N', c.xCompName';
	                    end

	                    IF (@xOrderByField = N'xFirstName') begin
		                    SET @xOrderByField = N'c.xFirstName';
		                    SET @xGroupByField = N', c.xFirstName';
	                    end
	
	                    IF (@xOrderByField = N'xLastName') begin
		                    SET @xOrderByField = N'c.xLastName';
		                    SET @xGroupByField = N', c.xLastName';
	                    end
	
	                    IF (@xOrderByField = N'xVisibilityName') begin 
		                    SET @xOrderByField = N'dbo.fxfn_Visibility_TypeName_get(xVisibilityID)';
		                    SET @xGroupByField = ', xVisibilityID';
	                    end

	                    IF (@xOrderByField NOT IN (N'c.xDisplayName', N'a.xDisplayAddress', N'c.xContactTypeID', N'c.xCompName', N'c.xFirstName', N'c.xLastName', N'dbo.fxfn_Visibility_TypeName_get(xVisibilityID)')) begin 
		                    SET @xOrderByField = N'c.xDisplayName';
		                    SET @xGroupByField = N', c.xDisplayName';
	                    end
	
	                    IF (@xOrderByType IS NULL OR @xOrderByType NOT IN (N'ASC', N'DESC')) 
		                    SET @xOrderByType = N'ASC';

	                    CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL, xContactID bigint); 	
	                    CREATE NONCLUSTERED INDEX [#xResultTB_idx_01] ON [#xResultTB]
	                    (xContactID ASC);

	                    IF (ISNULL(@xParam3,'') = '') begin 
		                    SELECT @xItemCount = COUNT(c.xContactID) 
		                    FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
							LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID)
							LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (a.xAddressTypeID = aa.xAddressTypeID)
		                    WHERE c.xAddrBookID = @xParam AND c.xIsSelfContact <> 1 AND c.xIsContactGrpViewOnly <> 1
						AND ((@xParam2 = 0 AND xContactTypeID = 1 AND a.xAddressTypeID IN (select xSplitArray from dbo.fxfn_Split(@xParam1, ','))) OR (@xParam2= 1 AND xContactTypeID = 2));


		                    IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
			                    SET @xPageNum = 1;
		                    end

		                    SET @xLowNum = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
		                    SET @xHighNum = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));


		                    SET @xSql = N'INSERT INTO #xResultTB SELECT d.xContactID FROM (
						                    SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') AS xRowNum
							                    ,c.xContactID							
						                    FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
							                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID)
											LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (a.xAddressTypeID = aa.xAddressTypeID)
						                    WHERE c.xAddrBookID = ' + CONVERT(nvarchar(100),@xParam) + N' AND c.xIsSelfContact <> 1 AND c.xIsContactGrpViewOnly <> 1 
											AND (('+CONVERT(nvarchar(100),@xParam2) +' = 0 AND xContactTypeID = 1 AND a.xAddressTypeID IN (select xSplitArray from dbo.fxfn_Split(@xParam1, '','')) ) OR (' +CONVERT(nvarchar(100),@xParam2) + '= 1 AND xContactTypeID = 2))
						                    GROUP BY c.xContactID' + @xGroupByField + N') d WHERE xRowNum > ' + @xLowNum + N' AND xRowNum <= ' + @xHighNum;
	                    end 
	                    ELSE begin 	
		                    SET @xParam3 = '%' + @xParam3 + '%'; 
		
		                    SELECT @xItemCount = COUNT(q.xContactID) FROM (
			                    SELECT c.xContactID  
			                    FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
				                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID) 
									LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (a.xAddressTypeID = aa.xAddressTypeID)
			                    WHERE c.xAddrBookID = @xParam 
									AND ((@xParam2 = 0 AND a.xAddressTypeID IN (select xSplitArray from dbo.fxfn_Split(@xParam1, ',')) AND xContactTypeID = 1) OR (@xParam2 = 1 AND xContactTypeID = 2))
				                    AND c.xIsSelfContact <> 1 
				                    AND c.xIsContactGrpViewOnly <> 1 
				                    AND (c.xDisplayName LIKE @xParam3 
					                    OR c.xFirstName LIKE @xParam3
					                    OR c.xLastName LIKE @xParam3 
					                    OR c.xCompName LIKE @xParam3
					                    OR a.xDisplayAddress LIKE @xParam3) 
			                    GROUP BY c.xContactID) q; 
				
		                    IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
			                    SET @xPageNum = 1;
		                    end

		                    SET @xLowNum = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
		                    SET @xHighNum = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));				 
		
		                    SET @xSql = N'INSERT INTO #xResultTB SELECT d.xContactID FROM (
						                    SELECT ROW_NUMBER() OVER (ORDER BY MIN(' + @xOrderByField + N') ' + @xOrderByType + N') AS xRowNum
							                    ,c.xContactID
						                    FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
							                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID)
											LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (a.xAddressTypeID = aa.xAddressTypeID)
						                    WHERE 
											c.xAddrBookID = ' + CONVERT(nvarchar(100),@xParam) + N' 
											AND (('+CONVERT(nvarchar(100),@xParam2) +' = 0 AND xContactTypeID = 1 AND a.xAddressTypeID IN (select xSplitArray from dbo.fxfn_Split(@xParam1, '','')) ) OR (' +CONVERT(nvarchar(100),@xParam2) + '= 1 AND xContactTypeID = 2))
											AND c.xIsSelfContact <> 1 AND c.xIsContactGrpViewOnly <> 1 AND (c.xDisplayName LIKE @xParam3
						                    OR c.xFirstName LIKE @xParam3 
						                    OR c.xLastName LIKE @xParam3 
						                    OR c.xCompName LIKE @xParam3 
						                    OR a.xDisplayAddress LIKE @xParam3) 
						                    GROUP BY c.xContactID' + N') d WHERE xRowNum > ' + @xLowNum + N' AND xRowNum <= ' + @xHighNum; 

	                    end

	                    EXEC sp_executesql @xSql, N'@xParam1 nvarchar(max), @xParam3 nvarchar(max)', @xParam1 = @xParam1, @xParam3 = @xParam3; 
		
	                    SELECT tb.xRowNum
		                    ,xAddrBookID
							,xUserID
							,tb.xContactID
							,xIsSelfContact
							,xDisplayName
							,xFirstName
							,xMiddleName
							,xLastName
							,xCompName
							,xContactTypeID
							,xIsContactGrpViewOnly
							,xSyncObjectID
							,xDesc
							,xIsRRFOn
							,xIsRRSOn
							,xPreferAddressTypeID
							,xVisibilityID
							,CASE WHEN xIsRRFOn != 0 OR xIsRRSOn != 0 
										THEN dbo.fxfn_Recp_NotifyAddr_get(tb.xContactID) ELSE '' END AS 'xNotifyAddr'
							,@xItemCount As xTotal
	                    FROM #xResultTB tb 
		                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (tb.xContactID = c.xContactID)
		                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID) 
	                    ORDER BY tb.xRowNum ASC;
	
	                    DROP TABLE #xResultTB;
	
	                    RETURN;";

        /// <summary>
        /// Returns a user's personal books as tree-node rows. Every row carries the same literal
        /// parent ID '9999' and the text 'false' as xIsAdded, both as strings.
        /// </summary>
        public static string Sql_Get_AddrBookList_ByUser => @"SELECT a.xAddrBookName AS xName,a.xAddrBookID AS xID, '9999' AS xParentID, 'false' AS xIsAdded 
                  FROM dbo.fxtb_Contact_AddrBooks a WITH (NOLOCK) 
                  WHERE a.xUserID = @xParam 
		                  AND a.xIsDomainAddrBook = 0 
                  ORDER BY a.xAddrBookName;";

        public static string Sql_Search_AddrBookList_ByUser_Pagination => @"
                        DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
                        DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

                        WITH AddressBookList AS 
                        (
                        SELECT RowNr, xName, xID
                        FROM (
	                        SELECT ROW_NUMBER() OVER (ORDER BY a.xAddrBookName DESC) AS RowNr, a.xAddrBookName AS xName,a.xAddrBookID AS xID
	                        FROM dbo.fxtb_Contact_AddrBooks a WITH (NOLOCK) 
	                        WHERE a.xUserID = @xParam AND a.xIsDomainAddrBook = 0 AND a.xAddrBookName LIKE @xParam1
                        ) m
                        )
                        SELECT 
                            xName, xID, (SELECT MAX(RowNr) FROM AddressBookList) AS 'xTotal' 
                        FROM AddressBookList
                        WHERE RowNr > @xLowNum AND RowNr <= @xHighNum";

        /// <summary>
        /// Collects the domain books a user may see, with the domain name appended in parentheses.
        /// The union has three parts: books of the user's own domain except visibility 4;
        /// visibility-2 books of domains listed as children of the user's domain in
        /// fxtb_Domains_Joints, skipping joints where child equals parent; and visibility-3 books
        /// of every other domain. The WHERE test on ab.xDomainID drops the unmatched rows the RIGHT
        /// JOIN would add. UNION removes a book that qualifies through more than one part.
        /// </summary>
        public static string Sql_Get_DomainAddrBookList_ByUser => @"SELECT a.xAddrBookID,a.xAddrBookName + N' (' + dbo.fxfn_Domain_DomainName_get(a.xDomainID) + N')' xAddrBookName
									,a.xIsAddrBookExt
									,a.xAddrBookConnTypeID
									,a.xQueryExpr 
									FROM (
									SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
									FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
									WHERE ab.xDomainID = dbo.fxfn_DomainID_get(@xParam) AND ab.xIsDomainAddrBook = 1 AND ab.xVisibilityID NOT IN (4) 
									UNION
									SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
									FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
									RIGHT JOIN dbo.fxtb_Domains_Joints dj WITH (NOLOCK) ON (dj.xJntParentDomainID = dbo.fxfn_DomainID_get(@xParam)) 
									WHERE ab.xDomainID = dj.xJntChildDomainID
									AND dj.xJntChildDomainID <> dj.xJntParentDomainID 
									AND ab.xIsDomainAddrBook = 1 
									AND ab.xVisibilityID IN (2)
									UNION 
									SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
									FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
									WHERE ab.xIsDomainAddrBook = 1 AND ab.xVisibilityID IN (3) AND ab.xDomainID <> dbo.fxfn_DomainID_get(@xParam) 
									) a 
									ORDER BY a.xAddrBookName;";

        public static string Sql_Get_IntAddrBookList_ByDomain => @"SELECT xAddrBookName , xAddrBookID 
									FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK) 
									WHERE xDomainID = @xParam AND xIsDomainAddrBook = 1 AND xIsAddrBookExt = 0 
									ORDER BY xAddrBookName; ";

        /// <summary>
        /// Reads one contact by ID, with the creation date renamed xContactCrDate.
        /// fxfn_Recp_NotifyAddr_get is called only when xIsRRFOn or xIsRRSOn is non-zero. When both
        /// are zero, xNotifyAddr is an empty string.
        /// </summary>
        public static string Sql_Get_Contact_ByID => @"SELECT xAddrBookID
												,xUserID
												,xContactID
												,xCrDate AS xContactCrDate
												,xIsSelfContact
												,xDisplayName
												,xFirstName
												,xMiddleName
												,xLastName
												,xCompName
												,xContactTypeID
												,xIsContactGrpViewOnly
												,xSyncObjectID
												,xDesc
												,xIsRRFOn
												,xIsRRSOn
												,xPreferAddressTypeID
												,xVisibilityID
												,CASE WHEN xIsRRFOn != 0 OR xIsRRSOn != 0 
															THEN dbo.fxfn_Recp_NotifyAddr_get(xContactID) ELSE '' END AS 'xNotifyAddr'
									FROM dbo.fxtb_Contacts WITH (NOLOCK) 
									WHERE xContactID = @xParam;";

        public static string Sql_Get_ContactGrpList_ByAddrBook => @"SELECT xDisplayName, xContactID
                  FROM fxtb_Contacts
                  WHERE (xContactTypeID = 2) AND (xAddrBookID = @xParam)
                  ORDER BY xDisplayName;";

        public static string Sql_Get_SelfContact_ByUser => @"SELECT xAddrBookID
													,xUserID
													,xDomainID 
													,xContactID
													,xCrDate AS xContactCrDate
													,xIsSelfContact
													,xDisplayName
													,xFirstName
													,xMiddleName
													,xLastName
													,xCompName
													,xContactTypeID
													,xIsContactGrpViewOnly
													,xSyncObjectID
													,xDesc
													,xIsRRFOn
													,xIsRRSOn
													,xPreferAddressTypeID
													,xVisibilityID
									FROM dbo.fxtb_Contacts WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xIsSelfContact = 1;";

        /// <summary>
        /// Returns every address row of one contact, primary or not, with no defined order.
        /// </summary>
        public static string Sql_Get_AddrList_ByContact => @"SELECT xAddressID
												,xIsPrimary
												,xAddressTypeID
												,xDisplayAddress
												,xCanonicalAddress
												,xUseInInboundNotify
												,xUseInOutboundNotify
									FROM dbo.fxtb_Contact_Addresses WITH (NOLOCK) 
									WHERE xContactID = @xParam; ";

        /// <summary>
        /// Returns the addresses of the user's self contact with the type name added. The IN
        /// subquery accepts any number of self contacts and gives an empty result when there is
        /// none.
        /// </summary>
        public static string Sql_Get_AddrList_ByUser => @"SELECT xAddressID
												,xIsPrimary
												,xAddressTypeID
												,xDisplayAddress
												,xCanonicalAddress
												,xUseInInboundNotify
												,xUseInOutboundNotify
												,dbo.fxfn_Address_TypeName_get(xAddressTypeID) xAddrTypeDef
									FROM dbo.fxtb_Contact_Addresses WITH (NOLOCK) 
									WHERE xContactID IN (SELECT xContactID FROM dbo.fxtb_Contacts WITH (NOLOCK) 
															WHERE xUserID = @xParam AND xIsSelfContact = 1); ";

        /// <summary>
        /// Same addresses as the query above plus xIsSync. Because the subquery sits behind "=",
        /// SQL Server raises an error if the user has more than one self contact, and returns no
        /// rows if there is none.
        /// </summary>
        public static string Sql_Get_SelfAddrList_ByUser => @"SELECT xAddressID, xIsPrimary, xAddressTypeID, xDisplayAddress, xCanonicalAddress, 
											xUseInInboundNotify, xUseInOutboundNotify, xIsSync
						FROM fxtb_Contact_Addresses WITH (NOLOCK)
						WHERE (xContactID =
									(SELECT xContactID
										FROM fxtb_Contacts WITH (NOLOCK)
										WHERE (xUserID = @xParam) AND (xIsSelfContact = 1)));";

        public static string Sql_Get_ContactGrpList_ByID => @"SELECT xGroupListID, xGroupContactID, xContactID, xAddressID
											, xDisplayName, xCompanyName
											, xIsRRFOn, xIsRRFOn AS xUseInInboundNotify
											, xIsRRSOn, xIsRRSOn AS xUseInOutboundNotify
											, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xNotifyAddr  
								FROM dbo.fxvw_Contacts_Group_Entrys WHERE xGroupContactID = @xParam 
								ORDER BY xGroupListID;";

        public static string Sql_Get_FaxAddrList_ByAddrBook => @"SELECT a.xSelectableContact, a.xDisplayName, a.xCompName As xCompanyName, a.xContactTypeID, 
                  a.xIsRRFOn, a.xIsRRSOn, a.xAddressTypeID, a.xDisplayAddress, a.xCanonicalAddress, a.xAddressID,
                  CASE WHEN a.xIsRRFOn != 0 OR a.xIsRRSOn != 0 THEN dbo.fxfn_Recp_NotifyAddr_get(a.xContactID)
                  ELSE '' END AS 'xNotifyAddr',a.xContactID 
                FROM dbo.fxvw_Contacts_List a WITH (NOLOCK) 
                WHERE a.xAddrBookID = @xParam   
                AND a.xIsContactGrpViewOnly = 0 
                AND a.xAddressTypeID IN (2, 9) 
                AND a.xVisibilityID IN (1,2,3) 
                AND a.xContactTypeID = 1
                ORDER BY a.xContactTypeID,a.xDisplayName,a.xAddressTypeID;";

        public static string Sql_Get_AddrList_ByGrpID => @"SELECT xDisplayName, xContactID, xGroupContactID, xGroupOwnerUserID, xContactOwnerUserID, xAddressID,  xFirstName, xMiddleName, xLastName, 
                    xCompanyName, xDisplayAddress, xCanonicalAddress, xAddressTypeID, xIsRRFOn, xIsRRSOn, 
                    xNotifyAddr
                  FROM  dbo.fxvw_Contacts_Group_Entrys WITH(NOLOCK)
                  WHERE xGroupContactID = @xParam;";

        public static string Sql_Get_SharedContact_AddrList_ByUser => @"SELECT a.xSelectableContact, a.xDisplayName, a.xCompName AS xCompanyName, a.xContactTypeID, 
                  a.xIsRRFOn, a.xIsRRSOn, a.xAddressTypeID, a.xDisplayAddress, a.xCanonicalAddress, a.xAddressID,
                  CASE WHEN a.xIsRRFOn != 0 OR a.xIsRRSOn != 0 THEN dbo.fxfn_Recp_NotifyAddr_get(a.xContactID)
                  ELSE '' END AS 'xNotifyAddress',a.xContactID
                FROM dbo.fxvw_Contacts_List a WITH (NOLOCK) 
                WHERE ((a.xDomainID = dbo.fxfn_DomainID_get(@xParam) AND a.xUserID <> @xParam AND a.xVisibilityID = 2) OR (a.xUserID <> @xParam AND a.xVisibilityID = 3))
                AND a.xIsSelfContact <> 1 
                AND a.xIsContactGrpViewOnly = 0 
                AND a.xAddressTypeID NOT IN (7,8,10) 
                ORDER BY a.xContactTypeID,a.xDisplayName,a.xAddressTypeID;";

        public static string Sql_GetSharedContact_AddrList_ByUserFilterAddrType => @"SELECT a.xSelectableContact, a.xDisplayName, a.xCompName AS xCompanyName, a.xContactTypeID, 
										a.xIsRRFOn, a.xIsRRSOn, a.xAddressTypeID, a.xDisplayAddress, a.xCanonicalAddress, a.xAddressID,
										CASE WHEN a.xIsRRFOn != 0 OR a.xIsRRSOn != 0 THEN dbo.fxfn_Recp_NotifyAddr_get(a.xContactID)
										ELSE '' END AS 'xNotifyAddress',a.xContactID
									FROM dbo.fxvw_Contacts_List a WITH (NOLOCK) 
									WHERE ((a.xDomainID = dbo.fxfn_DomainID_get(@xParam) AND a.xUserID <> @xParam AND a.xVisibilityID = 2) OR (a.xUserID <> @xParam AND a.xVisibilityID = 3))
												AND a.xIsSelfContact <> 1 
												AND a.xIsContactGrpViewOnly = 0 
												AND a.xAddressTypeID IN (@xParam1) 
									ORDER BY a.xContactTypeID,a.xDisplayName,a.xAddressTypeID;";

        /// <summary>
        /// This returns the shared fax addresses, address types 2 and 9, of plain contacts only.
        /// </summary>
        public static string Sql_Get_SharedContact_FaxAddrList_ByUser => @"SELECT a.xSelectableContact, a.xDisplayName, a.xCompName As xCompanyName, a.xContactTypeID, 
                  a.xIsRRFOn, a.xIsRRSOn, a.xAddressTypeID, a.xDisplayAddress, a.xCanonicalAddress, a.xAddressID,
                  CASE WHEN a.xIsRRFOn != 0 OR a.xIsRRSOn != 0 THEN dbo.fxfn_Recp_NotifyAddr_get(a.xContactID)
                  ELSE '' END AS 'xNotifyAddr',a.xContactID
                FROM dbo.fxvw_Contacts_List a WITH (NOLOCK) 
                WHERE ((a.xDomainID = dbo.fxfn_DomainID_get(@xParam) AND a.xUserID <> @xParam AND a.xVisibilityID = 2) OR (a.xUserID <> @xParam AND a.xVisibilityID = 3))
                AND a.xIsSelfContact <> 1 
                AND a.xIsContactGrpViewOnly = 0 
                AND a.xAddressTypeID IN (2, 9) 
                AND a.xContactTypeID = 1
                ORDER BY a.xContactTypeID,a.xDisplayName,a.xAddressTypeID;";

        /// <summary>
        /// Returns the primary type-1 address of the user's self contact, with the contact's
        /// display name. The comma join with c.xContactID = a.xContactID in WHERE acts as an inner
        /// join.
        /// </summary>
        public static string Sql_Get_EmailNotify_ByUser => @"SELECT a.xCanonicalAddress, a.xDisplayAddress, c.xDisplayName , a.xAddressTypeID
                  FROM dbo.fxtb_Contacts c WITH (NOLOCK) 
		                  ,dbo.fxtb_Contact_Addresses a WITH (NOLOCK) 
                  WHERE c.xUserID = @xParam 
		                  AND c.xIsSelfContact = 1 
		                  AND c.xContactID = a.xContactID 
		                  AND a.xAddressTypeID = 1 
		                  AND a.xIsPrimary = 1;";

        public static string Sql_Get_ContactGrp_ByName => @"SELECT xContactID, xDesc, xVisibilityID, xUserID, xAddrBookID, xContactTypeID  
									FROM dbo.fxtb_Contacts WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xContactTypeID = 2 AND xAddrBookID = @xParam1 
									AND xDisplayName = @xParam2;";

        /// <summary>
        /// Returns all columns of one address plus xNotifyAddr. Here the notify function is called
        /// unconditionally, with no flag check.
        /// </summary>
        public static string Sql_Get_Address_ByID => @"SELECT *, dbo.fxfn_Recp_NotifyAddr_get(xContactID) xNotifyAddr FROM dbo.fxtb_Contact_Addresses WITH (NOLOCK) WHERE xAddressID = @xParam;";

        /// <summary>
        /// Same group entries as Sql_Get_ContactGrpList_ByID, without the duplicated flag columns
        /// and limited to address types 1 to 6, 9 and 11.
        /// </summary>
        public static string Sql_Get_MsgContactGrpList_ByID => @"SELECT xGroupListID, xGroupContactID, xContactID, xAddressID
											, xDisplayName, xCompanyName, xIsRRFOn, xIsRRSOn
											, xAddressTypeID, xDisplayAddress, xCanonicalAddress, xNotifyAddr  
								FROM dbo.fxvw_Contacts_Group_Entrys WHERE xGroupContactID = @xParam
								AND xAddressTypeID IN (1,2,3,4,5,6,9,11)
								ORDER BY xGroupListID;";

        public static string Sql_Check_EmailAvailable => @"SELECT dbo.fxfn_EmailAvail_check(@xEmailAddr) xAddressID";

        public static string Sql_Mfp_AddressBooks => @" DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
				DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

				DECLARE @xSql NVARCHAR(max)= '';
				DECLARE @xSqlSearch NVARCHAR(max) = '';
				DECLARE @xSqlPersonal NVARCHAR(max)= '';
				DECLARE @xSqlDomain NVARCHAR(max)= '';
				DECLARE @xSqlPage NVARCHAR(200) = '';
				DECLARE @xSqlAddressBookId NVARCHAR(200) = '';

				IF(@xParam1 IS NOT NULL AND @xParam1 != '')
				BEGIN
					SET @xSqlSearch = N' AND [xAddrBookName] LIKE @xParam1'
				END

				IF(@xAddressBookId IS NOT NULL)
				BEGIN
					SET @xSqlAddressBookId = N' AND xAddrBookID ='+CONVERT(nvarchar(max), @xAddressBookId)
				END

				IF(@xPageSize IS NOT NULL AND @xPageSize > '0')
				BEGIN
					SET @xSqlPage = 'WHERE RowNr > ' + CONVERT(nvarchar(100), @xLowNum) + ' AND RowNr <= ' + CONVERT(nvarchar(100), @xHighNum) + '';
				END

				IF(@xAddrBookType like '%1%')
				BEGIN
					Set @xSqlPersonal = N'SELECT a.xDomainId, a.xAddrBookName AS xAddrBookName, a.xAddrBookID AS xAddrBookID, ''0'' as xIsAddrBookExt ,''1'' As xAddressBookType
						FROM dbo.fxtb_Contact_AddrBooks a WITH (NOLOCK) 
						WHERE a.xUserID = '+CONVERT(nvarchar(100), @xUserId) +' AND xIsDomainAddrBook = 0' + @xSqlSearch + @xSqlAddressBookId
				END 
				IF(@xAddrBookType like '%3%')
				BEGIN 
					IF(@xSqlPersonal IS NOT NULL AND @xSqlPersonal != '')
					BEGIN
						SET @xSqlDomain = ' UNION ';
					END
	
					SET @xSqlDomain = @xSqlDomain + N'SELECT a.xDomainID,a.xAddrBookName + N'' ('' + dbo.fxfn_Domain_DomainName_get(a.xDomainID) + N'')'' xAddrBookName, a.xAddrBookID,xIsAddrBookExt, ''3'' As xAddressBookType
						FROM (
							SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
							FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
							WHERE ab.xIsAddrBookExt = ''0'' AND ab.xDomainID = dbo.fxfn_DomainID_get('+CONVERT(nvarchar(100), @xUserId) +') AND ab.xIsDomainAddrBook = 1 AND ab.xVisibilityID NOT IN (4)  ' + @xSqlSearch + @xSqlAddressBookId + '
							UNION
							SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
							FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
							RIGHT JOIN dbo.fxtb_Domains_Joints dj WITH (NOLOCK) ON (dj.xJntParentDomainID = dbo.fxfn_DomainID_get('+CONVERT(nvarchar(100), @xUserId) +')) ' + @xSqlSearch + @xSqlAddressBookId +'
							WHERE ab.xIsAddrBookExt = ''0'' AND ab.xDomainID = dj.xJntChildDomainID
							AND dj.xJntChildDomainID <> dj.xJntParentDomainID 
							AND ab.xIsDomainAddrBook = 1 
							AND ab.xVisibilityID IN (2)
							UNION 
							SELECT ab.xAddrBookID,ab.xAddrBookName,ab.xDomainID,ab.xIsAddrBookExt,ab.xAddrBookConnTypeID,ab.xQueryExpr 
							FROM dbo.fxtb_Contact_AddrBooks ab WITH (NOLOCK) 
							WHERE ab.xIsAddrBookExt = ''0'' AND ab.xIsDomainAddrBook = 1 AND ab.xVisibilityID IN (3) AND ab.xDomainID <> dbo.fxfn_DomainID_get('+CONVERT(nvarchar(100), @xUserId) +') ' + @xSqlSearch + @xSqlAddressBookId +'
						) a '
				END

				SET @xSql = N';WITH AddressBookList AS 
				(
					SELECT ROW_NUMBER() OVER (ORDER BY xAddressBookType, xAddrBookName) AS RowNr, * FROM (' +
					@xSqlPersonal + @xSqlDomain
					+N')As B
				)
				SELECT 
					xAddrBookName, xAddrBookID, xDomainId, xAddressBookType, xIsAddrBookExt, (SELECT MAX(RowNr) FROM AddressBookList) AS xTotal 
				FROM AddressBookList ' + @xSqlPage

				EXEC sp_executesql @xSql, N'@xParam1 nvarchar(1000)', @xParam1 = @xParam1;";

        public static string Sql_Mfp_Contacts => @"DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
					DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));
					DECLARE @xSqlSearch NVARCHAR(2000) = '';
					DECLARE @xSqlEmail NVARCHAR(200) = '';
					DECLARE @xSqlPage NVARCHAR(200) = '';
					DECLARE @xSql1 nvarchar(4000);

					IF(@xParam1 IS NOT NULL AND @xParam1 != '')
					BEGIN
						SET @xSqlSearch = N' AND (c.xDisplayName LIKE @xParam1 
												OR a.xDisplayAddress like @xParam1
												OR c.xCompName like @xParam1)'
					END 

					IF(@xPageSize IS NOT NULL AND @xPageSize > '0')
					BEGIN
						SET @xSqlPage = 'WHERE RowNr > ' + CONVERT(nvarchar(100), @xLowNum) + ' AND RowNr <= ' + CONVERT(nvarchar(100), @xHighNum) + '';
					END

					SET @xSql1 = 'WITH ContactList AS 
										(
											SELECT RowNr, xContactID, xDisplayName, xCompName, xDisplayAddress, xContactType,  xAddressTypeID, xAddressTypeName, xAddrBookName
											FROM (
		
												SELECT ROW_NUMBER() OVER (ORDER BY c.xDisplayName) AS RowNr
												,c.xContactID
												,c.xDisplayName AS xDisplayName
												,c.xCompName AS xCompName
												,a.xAddressTypeID
												,a.xDisplayAddress AS xDisplayAddress
												,CASE WHEN c.xContactTypeID = 1 THEN N''Contact''
													WHEN c.xContactTypeID = 2 THEN N''Group''
													END xContactType 
												,CASE WHEN a.xAddressTypeID = 9 THEN N''RAWFAX''
													ELSE aa.xAddressTypeName
													END xAddressTypeName
												, ca.xAddrBookName
											FROM dbo.fxtb_Contact_AddrBooks ca WITH (NOLOCK) 
												INNER JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (ca.xAddrBookID = c.xAddrBookID)
												INNER JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID )
												INNER JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (a.xAddressTypeID = aa.xAddressTypeID) 
											WHERE a.xAddressTypeID IN (select xSplitArray from dbo.fxfn_Split(@xAddrType, '','')) AND ca.xAddrBookID ='+CONVERT(nvarchar(max), @xAddressBookId)+ @xSqlSearch +'
											) m
										)
										SELECT xContactID, xDisplayName, xCompName, xDisplayAddress, xContactType, xAddressTypeName, xAddressTypeID, xAddrBookName, (SELECT MAX(RowNr) FROM ContactList) AS ''xTotal''
										FROM ContactList ' + @xSqlPage
					
					EXEC sp_executesql @xSql1, N'@xParam1 nvarchar(1000), @xAddrType nvarchar(max)', @xParam1 = @xParam1, @xAddrType = @xAddrType;";
    }
}
