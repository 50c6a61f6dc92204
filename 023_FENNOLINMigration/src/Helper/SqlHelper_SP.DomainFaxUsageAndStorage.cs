/*
 * Builds the SQL text that installs two fax usage report procedures and alters the two storage
 * procedures, without running anything. Each report method returns a fresh two-item list holding a
 * conditional drop and then the create. Each storage method returns one ALTER string. The methods
 * share no state, so they can be called in any order, but each report list has to be run item by
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the raw SQL text for the database upgrade. Every member is static and returns script
    /// text only; executing the scripts and choosing the batch order are left to the caller.
    /// </summary>
    public partial class SqlHelper_SP
    {
        public static List<string> Report_DomainFaxUsage_ParentOnly_Create()
        {
            // The drop and the create are separate strings because CREATE PROCEDURE has to be the
            // first statement in its batch. The caller has to run them as two batches, in list
            // order, so the old procedure is gone before the new one is created.
            return new List<string>() { @"IF OBJECT_ID ( 'fxsp_Report_DomainFaxUsage_ParentOnly', 'P' ) IS NOT NULL
	                        DROP PROCEDURE [dbo].[fxsp_Report_DomainFaxUsage_ParentOnly] ",  @"CREATE PROCEDURE [dbo].[fxsp_Report_DomainFaxUsage_ParentOnly]
	                        @xStartDate DateTime,
	                        @xEndDate DateTime,
	                        @xDomainID bigint
                        AS
                        BEGIN
	                        -- SET NOCOUNT ON added to prevent extra result sets from
	                        -- interfering with SELECT statements.
	                        SET NOCOUNT ON;

                        DECLARE @DomainList TABLE (xDomainID bigint)
                        DECLARE @ResultsTB TABLE 
                        (
	                        xDomainID bigint
	                        ,xDomainName nvarchar(255)
	                        ,xDomainDesc nvarchar(255)
	                        --,xParentDomainID bigint
	                        ,xTotalPageSent int
	                        ,xFaxesSent int
	                        ,xTotalPageReceived int
	                        ,xFaxesReceived int
	                        ,xTotalUsage int
                        )
                        DECLARE @xSqlQuery nvarchar(MAX)
                            CREATE TABLE #ResultsTB
	                        (
		                        xRoute nvarchar(50),
		                        xDestExpr bigint,
		                        xDomainID bigint,		
		                        xDomainName nvarchar(250)
		
	                        )

	                        SET @xSqlQuery = N'
	                        INSERT INTO #ResultsTB
		                        (
			                        xRoute,
			                        xDestExpr,
			                        xDomainID,			
			                        xDomainName
		                        )
	                        SELECT REPLACE(xRouteByString, ''$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = '','''') AS xRoute,
		                        u.xUserID,
		                        CASE WHEN d.xParentDomainID = ' + CAST(@xDomainID AS nvarchar(200) ) + ' THEN d.xDomainID ELSE d.xParentDomainID END xDomainID
		                        , CASE WHEN d.xParentDomainID = ' + CAST(@xDomainID AS nvarchar(200) ) + ' THEN d.xDomainName ELSE p.xDomainName END xDomainName		
		                        FROM fxtb_Users u LEFT JOIN fxtb_Route_IB_Rules ir
		                        ON ir.xDestExpr = u.xUserID
		                        LEFT JOIN
		                        (
			                        SELECT * FROM fxtb_Domains_Joints
			                        WHERE xJntParentDomainID = ' + CAST(@xDomainID AS nvarchar(200) ) + N'
		                        )jd ON u.xDomainID = jd.xJntChildDomainID
		                        LEFT JOIN fxtb_Domains d ON u.xDomainID = d.xDomainID' + CHAR(13) +		
		                        'LEFT JOIN fxtb_Domains p ON d.xParentDomainID = p.xDomainID' + CHAR(13) +
		                        'WHERE xRouteByString IS NOT NULL'
		

	                        PRINT @xSqlQuery	
	                        EXECUTE sp_executesql @xSqlQuery

		                        DECLARE @xProcessDomainID bigint;

		                        WITH DomainTable(xDomainID, xParentDomainID, xDomainName)
			                        AS
			                        (
				                        SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
				                        FROM fxtb_Domains e
				                        WHERE xDomainID = @xDomainID
				                        UNION ALL
				                        SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
				                        FROM fxtb_Domains e
				                        INNER JOIN DomainTable AS d
				                        ON e.xParentDomainID = d.xDomainID		
			                        )
		                        INSERT INTO @DomainList
			                        SELECT xDomainID
				                        FROM DomainTable

	                        INSERT INTO @ResultsTB
	                        SELECT 
	                        CASE WHEN d.xParentDomainID = @xDomainID THEN z.xDomainID ELSE d.xParentDomainID END xDomainID
	                        , CASE WHEN d.xParentDomainID = @xDomainID THEN d.xDomainName ELSE p.xDomainName END xDomainName
	                        , CASE WHEN d.xParentDomainID = @xDomainID THEN d.xDomainDesc ELSE p.xDomainDesc END xDomainDesc
	                        ,SUM(ISNULL(z.xTotalPageSent,0)) xTotalPageSent 
	                        ,SUM(ISNULL(z.xFaxesSent, 0)) xFaxesSent
	                        ,SUM(ISNULL(z.xTotalPageReceived,0)) xTotalPageReceived 
	                        ,SUM(ISNULL(z.xFaxesReceived, 0)) xFaxesReceived						  						  
	                        ,(SUM(ISNULL(z.xTotalPageSent,0)) + SUM(ISNULL(z.xTotalPageReceived,0))) xTotalUsage   
	                        FROM
	                        (
		                        SELECT v.xDomainID									  
				                        ,SUM(v.xTotalPageSent) xTotalPageSent 
				                        ,SUM(v.xTotalPageReceived) xTotalPageReceived
				                        ,xFaxesSent
				                        ,xFaxesReceived
		                        FROM 
		                        (
			                        SELECT h.xUserID
				                        ,u.xDomainID							  
				                        ,0 xTotalPageSent
				                        ,0 xFaxesSent								  
				                        ,SUM(PagesDelivered) xTotalPageReceived
				                        ,COUNT(*) xFaxesReceived
			                        FROM dbo.fxtbc_FaxHistory h WITH (NOLOCK) 			
			                        LEFT JOIN dbo.fxtb_Users u ON h.xUserID = u.xUserID			
			                        WHERE Direction = 1 
			                        AND CompletedOn BETWEEN @xStartDate AND DATEADD(SECOND,1,@xEndDate)                               
			                        GROUP BY h.xUserID, u.xDomainID						
		                        UNION ALL
			                        SELECT h.xUserID
				                        ,u.xDomainID																	   			   
				                        ,SUM(PagesDelivered) xTotalPageSent
				                        ,COUNT(*) xFaxesSent									   
				                        ,0 xTotalPageReceived
				                        ,0 xFaxesReceived
			                        FROM dbo.fxtbc_FaxHistory h WITH (NOLOCK)
			                        LEFT JOIN dbo.fxtb_Users u ON h.xUserID = u.xUserID														  
			                        WHERE Direction = 2 
			                        AND CompletedOn BETWEEN @xStartDate AND DATEADD(SECOND,1,@xEndDate)                               
			                        GROUP BY h.xUserID, u.xDomainID
		                        ) v 
		                        GROUP BY v.xDomainID, xFaxesSent, xFaxesReceived
	                        ) z
	                        LEFT JOIN fxtb_Domains d ON d.xDomainID = z.xDomainID
	                        LEFT JOIN fxtb_Domains p ON d.xParentDomainID = p.xDomainID
	                        GROUP BY
	                        CASE WHEN d.xParentDomainID = @xDomainID THEN z.xDomainID ELSE d.xParentDomainID END 
	                        , CASE WHEN d.xParentDomainID = @xDomainID THEN d.xDomainName ELSE p.xDomainName END 
	                        , CASE WHEN d.xParentDomainID = @xDomainID THEN d.xDomainDesc ELSE p.xDomainDesc END 

	                        SELECT 
		                        r.xDomainID
		                        , r.xDomainName
		                        , r.xDomainDesc
		                        , r.xTotalPageSent
		                        , r.xFaxesSent
		                        , r.xTotalPageReceived
		                        , r.xFaxesReceived
		                        , r.xTotalUsage
		                        , ISNULL(SUM(rt.TollDID),0) AS TollDID
		                        , ISNULL(SUM(rt.TollFreeDID),0) AS TollFreeDID 
	                        FROM @DomainList d 
	                        LEFT JOIN @ResultsTB r
	                        ON d.xDomainID = r.xDomainID
	                        LEFT JOIN
	                        (
	                        SELECT xDomainName, xDomainID, COUNT(*) AS TollDID, 0 AS TollFreeDID FROM #ResultsTB	
	                        WHERE xRoute NOT LIKE '*800%' 
	                        AND xRoute NOT LIKE '*855%' 
	                        AND xRoute NOT LIKE '*866%' 
	                        AND xRoute NOT LIKE '*877%' 
	                        AND xRoute NOT LIKE '*888%' 
	                        Group BY xDomainName, xDomainID
	                        UNION	 ALL
	                        SELECT xDomainName, xDomainID, 0 AS TollDID, COUNT(*) AS TollFreeDID FROM #ResultsTB
	                        WHERE xRoute LIKE '*800%' 
	                        OR xRoute LIKE '*855%' 
	                        OR xRoute LIKE '*866%' 
	                        OR xRoute LIKE '*877%' 
	                        OR xRoute LIKE '*888%' 
	                        Group BY xDomainName, xDomainID	
	                        ) rt	
	                        ON rt.xDomainID = r.xDomainID
	                        WHERE r.xDomainID IS NOT NULL
	                        GROUP BY r.xDomainID, r.xDomainName, r.xDomainDesc,
	                        r.xTotalPageSent, r.xFaxesSent, r.xTotalPageReceived, r.xFaxesReceived, r.xTotalUsage	
	                        ORDER BY xDomainName

	                        DROP TABLE #ResultsTB
                        END"};
        }

        public static List<string> Report_DomainFaxUsage_Create()
        {
            // The same two-batch split applies here: the conditional drop must run on its own,
            // before the CREATE PROCEDURE batch.
            return new List<string>() { @"IF OBJECT_ID ( 'fxsp_Report_DomainFaxUsage', 'P' ) IS NOT NULL
	                        DROP PROCEDURE [dbo].[fxsp_Report_DomainFaxUsage] ",  @"CREATE PROCEDURE [dbo].[fxsp_Report_DomainFaxUsage]
                            @xStartDate DateTime,
                            @xEndDate DateTime,
                            @xDomainID bigint
                        AS
                        BEGIN
                            -- SET NOCOUNT ON added to prevent extra result sets from
                            -- interfering with SELECT statements.
                            SET NOCOUNT ON;

                                DECLARE @DomainList TABLE (xDomainID bigint)
                        DECLARE @ResultsTB TABLE 
                        (
                            xDomainID bigint
                            ,xDomainName nvarchar(255)
                            ,xDomainDesc nvarchar(255)
                            ,xTotalPageSent int
                            ,xFaxesSent int
                            ,xTotalPageReceived int
                            ,xFaxesReceived int
                            ,xTotalUsage int
                        )
                        DECLARE @xSqlQuery nvarchar(MAX)
                            CREATE TABLE #ResultsTB
                            (
                                xRoute nvarchar(50),
                                xDestExpr bigint,
                                xDomainID bigint,
                                xDomainName nvarchar(250)
                            )

                            SET @xSqlQuery = N'
                            INSERT INTO #ResultsTB
                                (
                                    xRoute,
                                    xDestExpr,
                                    xDomainID,
                                    xDomainName
                                )
                            SELECT REPLACE(xRouteByString, ''$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = '','''') AS xRoute,
                                ir.xDestExpr,
                                u.xDomainID,
                                d.xDomainName
                                FROM fxtb_Route_IB_Rules ir INNER JOIN fxtb_Users u
                                ON ir.xDestExpr = u.xUserID
                                INNER JOIN
                                (
                                    SELECT * FROM fxtb_Domains_Joints
                                    WHERE xJntParentDomainID = ' + CAST(@xDomainID AS nvarchar(200) ) + N'
                                )jd ON u.xDomainID = jd.xJntChildDomainID
                                INNER JOIN fxtb_Domains d ON u.xDomainID = d.xDomainID' + CHAR(13) +        
                                'ORDER BY xDomainName'

                            PRINT @xSqlQuery    
                            EXECUTE sp_executesql @xSqlQuery

                                DECLARE @xProcessDomainID bigint;

                                WITH DomainTable(xDomainID, xParentDomainID, xDomainName)
                                    AS
                                    (
                                        SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
                                        FROM fxtb_Domains e
                                        WHERE xDomainID = @xDomainID
                                        UNION ALL
                                        SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
                                        FROM fxtb_Domains e
                                        INNER JOIN DomainTable AS d
                                        ON e.xParentDomainID = d.xDomainID      
                                    )
                                INSERT INTO @DomainList
                                    SELECT xDomainID
                                        FROM DomainTable

                                            INSERT INTO @ResultsTB
                                SELECT z.xDomainID, d.xDomainName, d.xDomainDesc 
                        ,SUM(ISNULL(z.xTotalPageSent,0)) xTotalPageSent 
                                                    ,SUM(ISNULL(z.xFaxesSent, 0)) xFaxesSent
                                                    ,SUM(ISNULL(z.xTotalPageReceived,0)) xTotalPageReceived 
                                                    ,SUM(ISNULL(z.xFaxesReceived, 0)) xFaxesReceived                                                
                                                    ,(SUM(ISNULL(z.xTotalPageSent,0)) + SUM(ISNULL(z.xTotalPageReceived,0))) xTotalUsage   

                        FROM
                                                        (SELECT v.xDomainID                                   
                                                                ,SUM(v.xTotalPageSent) xTotalPageSent 
                                                                ,SUM(v.xTotalPageReceived) xTotalPageReceived
                                                                ,xFaxesSent
                                                                ,xFaxesReceived
                                                        FROM (
                                                        SELECT h.xUserID
                                                            ,u.xDomainID                                
                                                            ,0 xTotalPageSent
                                                            ,0 xFaxesSent                               
                                                            ,SUM(PagesDelivered) xTotalPageReceived
                                                            ,COUNT(*) xFaxesReceived
                                                    FROM dbo.fxtbc_FaxHistory h WITH (NOLOCK)           
                                                    LEFT JOIN dbo.fxtb_Users u ON h.xUserID = u.xUserID                                                 
                                                    WHERE Direction = 1 
                                                            AND CompletedOn BETWEEN @xStartDate AND DATEADD(SECOND,1,@xEndDate)                               
                                                    GROUP BY h.xUserID, u.xDomainID                         
                                                        UNION ALL
                                                        SELECT h.xUserID
                                                            ,u.xDomainID                                
                                                            ,SUM(PagesDelivered) xTotalPageSent
                                                            ,COUNT(*) xFaxesSent                                
                                                            ,0 xTotalPageReceived
                                                            ,0 xFaxesReceived
                                                    FROM dbo.fxtbc_FaxHistory h WITH (NOLOCK)
                                                    LEFT JOIN dbo.fxtb_Users u ON h.xUserID = u.xUserID                                                                   
                                                    WHERE Direction = 2 
                                                            AND CompletedOn BETWEEN @xStartDate AND DATEADD(SECOND,1,@xEndDate)                               
                                                    GROUP BY h.xUserID, u.xDomainID) v 
                                                    GROUP BY v.xDomainID, xFaxesSent, xFaxesReceived) z
                                                    LEFT JOIN fxtb_Domains d ON d.xDomainID = z.xDomainID
                                                    GROUP BY z.xDomainID, d.xDomainName, d.xDomainDesc

																	   
                            SELECT r.*, rt.TollDID, rt.TollFreeDID FROM @DomainList d INNER JOIN @ResultsTB r
                            ON d.xDomainID = r.xDomainID
                            LEFT JOIN
                            (
                            SELECT xDomainID, SUM(TollDID) AS TollDID, SUM(TollFreeDID) AS TollFreeDID FROM (
                            SELECT xDomainName, xDomainID, COUNT(*) AS TollDID, 0 AS TollFreeDID FROM #ResultsTB    
                            WHERE xRoute NOT LIKE '800%' 
                            AND xRoute NOT LIKE '855%' 
                            AND xRoute NOT LIKE '866%' 
                            AND xRoute NOT LIKE '877%' 
                            AND xRoute NOT LIKE '888%' 
                            GROUP BY xDomainName, xDomainID 
                            UNION ALL
                            SELECT xDomainName, xDomainID, 0 AS TollDID, COUNT(*) AS TollFreeDID FROM #ResultsTB
                            WHERE xRoute LIKE '800%' 
                            OR xRoute LIKE '855%' 
                            OR xRoute LIKE '866%' 
                            OR xRoute LIKE '877%' 
                            OR xRoute LIKE '888%' 
                            Group BY xDomainName, xDomainID 
                            ) u
                            GROUP BY xDomainID
                            ) rt
                            ON rt.xDomainID = r.xDomainID
																	   
                            ORDER BY xDomainName

                            DROP TABLE #ResultsTB
                        END"};
        }

        /// <summary>
        /// Returns the ALTER script for fxsp_Storage_cr as a single batch. The lines inside are
        /// joined with \r\n, so the stored procedure text keeps Windows line breaks.
        /// </summary>
        public static string Storage_cr_Alter01()
        {
            // Result codes: 970 means inserted, 971 means a storage with this label already exists
            // and nothing was written, and 972 means the insert raised an error. The label check
            // runs under NOLOCK. The new ID is taken from sequence 15 before the insert, so a
            // failed insert still consumes a sequence value. A NULL mask path or login name is
            // stored as an empty string. The password is passed through dbo.fxfn_Encrypt before it
            // is stored, so the column never receives the plain text given here. New rows are
            // always editable (xIsEditable 1) and never system rows (xIsSystem 0). The creation
            // date is stamped in UTC.
            return "ALTER PROCEDURE [dbo].[fxsp_Storage_cr] \r\n            (  \r\n\t            @xName nvarchar(50) \r\n\t            ,@xLabel nvarchar(100) \r\n\t            ,@xAddrRootPath nvarchar(255) \r\n\t            ,@xAddrMaskPath nvarchar(255) \r\n\t            ,@xDesc nvarchar(100) \r\n\t            ,@xLoginName nvarchar(100) = NULL \r\n\t            ,@xLoginPwd nvarchar(150) = NULL \r\n\t            ,@xIsEncrypted bit \r\n\t            ,@xResultID int OUTPUT\r\n            ) \r\n            AS \r\n            BEGIN \r\n\t            DECLARE @xStorageID bigint; \r\n\t            SET NOCOUNT ON;\r\n\t            SET @xResultID = 970;\r\n\r\n\t            IF NOT EXISTS (SELECT * FROM dbo.fxtb_Storage WITH (NOLOCK) WHERE xLabel = @xLabel) begin \r\n\t\t            EXECUTE [dbo].[fxsp_Sys_Seq_get] 15,1,@xStorageID OUTPUT;\r\n\t\t            INSERT INTO dbo.fxtb_Storage \r\n\t\t            (\t\r\n\t\t\t            xStorageID\r\n\t\t\t            ,xCrDate \r\n\t\t\t            ,xName \r\n\t\t\t            ,xLabel \r\n\t\t\t            ,xAddrRootPath \r\n\t\t\t            ,xAddrMaskPath \r\n\t\t\t            ,xDesc \r\n\t\t\t            ,xIsEditable \r\n\t\t\t            ,xIsSystem \r\n\t\t\t            ,xLoginName\t\r\n\t\t\t            ,xLoginPwd \r\n\t\t\t            ,xIsEncrypted \r\n\t\t            ) \r\n\t\t            VALUES \r\n\t\t            ( \r\n\t\t\t            @xStorageID\r\n\t\t\t            ,GETUTCDATE() \r\n\t\t\t            ,@xName \r\n\t\t\t            ,@xLabel \r\n\t\t\t            ,@xAddrRootPath\r\n\t\t\t            ,ISNULL(@xAddrMaskPath,N'') \r\n\t\t\t            ,@xDesc \r\n\t\t\t            ,1\r\n\t\t\t            ,0\r\n\t\t\t            ,ISNULL(@xLoginName,N'')  \r\n\t\t\t            ,dbo.fxfn_Encrypt(@xLoginPwd) \r\n\t\t\t            ,@xIsEncrypted \r\n\t\t            );\r\n\r\n\t\t            IF (@@ERROR <> 0) \r\n\t\t\t            SET @xResultID = 972;\r\n\t            end\r\n\t            ELSE \r\n\t\t            SET @xResultID = 971;\t\r\n\r\n\t            RETURN;\r\n            END";
        }

        /// <summary>
        /// Returns the ALTER script for fxsp_Storage_upd as a single batch. Its lines are joined
        /// with \r\n, the same as the create script.
        /// </summary>
        public static string Storage_upd_Alter01()
        {
            // Result codes: 973 means updated, 974 means another storage already uses this label
            // and nothing was written, and 975 means the update raised an error. The label check
            // excludes the row being updated, so a row can keep its own label. Every column is
            // overwritten on each call. The password is always replaced with
            // dbo.fxfn_Encrypt(@xLoginPwd), so callers must send the password again even when it
            // has not changed. A NULL login name becomes an empty string. The mask path, unlike in
            // the create procedure, is stored exactly as passed. An unknown @xStorageID updates no
            // rows and still returns 973.
            return "ALTER PROCEDURE [dbo].[fxsp_Storage_upd] \r\n                    (  \r\n\t                    @xStorageID int \r\n\t                    ,@xName nvarchar(50) \r\n\t                    ,@xLabel nvarchar(100) \r\n\t                    ,@xAddrRootPath nvarchar(255) \r\n\t                    ,@xAddrMaskPath nvarchar(255)\r\n\t                    ,@xDesc nvarchar(100) \r\n\t                    ,@xLoginName nvarchar(100) = NULL\r\n                        ,@xLoginPwd nvarchar(150) = NULL \r\n\t                    ,@xIsEncrypted bit \r\n\t                    ,@xResultID int OUTPUT\r\n                    ) \r\n                    AS \r\n                    BEGIN \r\n\t                    SET NOCOUNT ON;\r\n\t                    SET @xResultID = 973;\r\n\r\n\t                    IF NOT EXISTS (SELECT * FROM dbo.fxtb_Storage WITH (NOLOCK) WHERE xLabel = @xLabel AND xStorageID <> @xStorageID) begin \r\n\t\t                    UPDATE dbo.fxtb_Storage WITH (ROWLOCK) \r\n\t\t                    SET xName = @xName \r\n\t\t\t                    ,xLabel = @xLabel \r\n\t\t\t                    ,xAddrRootPath = @xAddrRootPath \r\n\t\t\t                    ,xAddrMaskPath = @xAddrMaskPath \r\n\t\t\t                    ,xDesc = @xDesc \r\n\t\t\t                    ,xLoginName = ISNULL(@xLoginName,N'')  \r\n\t\t\t                    ,xLoginPwd = dbo.fxfn_Encrypt(@xLoginPwd) \r\n\t\t\t                    ,xIsEncrypted = @xIsEncrypted \r\n\t\t                    WHERE xStorageID = @xStorageID;\r\n\r\n\t\t                    IF (@@ERROR <> 0) \r\n\t\t\t                    SET @xResultID = 975;\r\n\t\t\r\n\t                    end\r\n\t                    ELSE \r\n\t\t                    SET @xResultID = 974;\r\n\r\n\t                    RETURN;\r\n                    END";
        }
    }
}
