/*
 * Supplies T-SQL deployment scripts for a set of stored procedures, one static method per
 * procedure, each returning a two-element list of batch strings. The first string drops the
 * procedure if OBJECT_ID finds it, and the second recreates it WITH ENCRYPTION. The two must run
 * in that order and as separate batches, because SQL Server requires CREATE PROCEDURE to be the
 * first statement in its batch and will not create a procedure whose name already exists. The
 * methods share no state and can be called in any order. Each wraps the list construction in a try
 * block whose catch rethrows unchanged.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// BLP_Alter - Black List Publications
        /// Update a fxtb_BlackList_Publications record.
        /// </summary>
        public static List<string> BLP_Alter()
        {
            // The generated fxsp_BLP_upd renames or edits a fxtb_BlackList_Publications row and
            // reports the outcome through @xResultID. It starts at 1054 and stays there when the
            // name is already taken. It becomes 1053 before the UPDATE runs and 1055 if @@error is
            // non-zero afterwards. The UPDATE also stamps xLastChgDate with GETUTCDATE(), so
            // callers never pass a change date.
            try
            {
                // The duplicate check leaves out the row being edited (xBLpID <> @xBLpID), so
                // saving a row under its own current name still reaches the UPDATE. For example,
                // editing ID 7 named 'A' and keeping 'A' gives 1053, while renaming it to a name
                // that ID 9 holds gives 1054. An @xBLpID that matches no row updates nothing and
                // still returns 1053.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxsp_BLP_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_BLP_upd] ",
                    @"CREATE PROCEDURE [dbo].[fxsp_BLP_upd] 
                (  
                    @xBLpID bigint  
                    ,@xName nvarchar(100)  
                    ,@xDesc nvarchar(100)  
                    ,@xIsActive bit  
				    ,@xMsgTypeID int
                    ,@xResultID int OUTPUT  
                )  
                WITH ENCRYPTION AS  
                BEGIN  
                    SET NOCOUNT ON;  
                    DECLARE @xAlreadyExist bit;         
                    SET @xResultID = 1054;  
                    SET @xAlreadyExist = 0;  
                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Publications WITH (NOLOCK) WHERE xName = @xName AND xBLpID <> @xBLpID)   
                        SET @xAlreadyExist = 1;   
                    IF (@xAlreadyExist = 0) begin   
                        SET @xResultID = 1053;   
                        UPDATE dbo.fxtb_BlackList_Publications WITH (ROWLOCK)   
                        SET xName = @xName  
                            ,xDesc = @xDesc  
                            ,xIsActive = @xIsActive  
                            ,xLastChgDate = GETUTCDATE()  
							,xMsgTypeID = @xMsgTypeID
                        WHERE xBLpID = @xBLpID;  
                        IF (@@error <> 0) begin   
                            SET @xResultID = 1055;  
                        end  
                    end  
                END ",
                };

            }
            catch (Exception)
            {
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see exactly what building the list raised.
                throw;
            }
        }

        /// <summary>
        /// BLPcr_Alter - Black List Publications
        /// Create a fxtb_BlackList_Publications record.
        /// </summary>
        public static List<string> BLPcr_Alter()
        {
            // The generated fxsp_BLP_cr inserts a new fxtb_BlackList_Publications row unless any
            // existing row already has @xName. In that case @xResultID stays 1051 and @xBLpID
            // stays -1. Unlike the update procedure, this name check has no ID to exclude and so
            // compares against every row.
            try
            {
                // On the insert path the result is set to 1050 first and changed to 1052 if
                // @@error is non-zero. @xBLpID is then read from @@IDENTITY after the error check,
                // regardless of that check's outcome, so the caller should test @xResultID before
                // trusting the ID. xCrDate comes from GETUTCDATE().
                return new List<string>()
                {
                       @"IF OBJECT_ID ( 'fxsp_BLP_cr', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_BLP_cr] ",
                       @"CREATE  PROCEDURE [dbo].[fxsp_BLP_cr]
                                    (
	                                @xCreatorID bigint	 
	                                ,@xName nvarchar(100)	 
	                                ,@xDesc nvarchar(100)	 
	                                ,@xIsActive bit	 
					                ,@xMsgTypeID int
	                                ,@xBLpID bigint OUTPUT	 
	                                ,@xResultID int OUTPUT 
                                    ) 
                                    WITH ENCRYPTION AS 
                                    BEGIN 
	                                    SET NOCOUNT ON; 
	                                    DECLARE @xAlreadyExist bit; 		
	                                    SET @xResultID = 1051;
	                                    SET @xAlreadyExist = 0;
	                                    SET @xBLpID = -1;

	                                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Publications WITH (NOLOCK) WHERE xName = @xName) 
		                                    SET @xAlreadyExist = 1; 

	                                    IF (@xAlreadyExist = 0) begin 
		                                    SET @xResultID = 1050; 

		                                    INSERT INTO dbo.fxtb_BlackList_Publications (xCreatorID,xName,xDesc,xIsActive,xCrDate,xMsgTypeID) VALUES (@xCreatorID,@xName,@xDesc,@xIsActive,GETUTCDATE(),@xMsgTypeID); 
                	
		                                    IF (@@error <> 0) begin 
			                                    SET @xResultID = 1052;
		                                    end

		                                    SET @xBLpID = @@IDENTITY;
	                                    end
                                    END" };
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the caller receives the original exception and its stack
                // trace.
                throw;
            }
        }

        /// <summary>
        /// DelgProfileCfgcr_Alter
        /// Create Delegation Profile.
        /// </summary>
        public static List<string> DelgProfileCfgcr_Alter()
        {
            // The generated fxsp_Delg_Profile_Cfg_cr creates a fxtb_Delg_Profile_Cfg row for one
            // user. Profile names need only be unique per user, because the existence check
            // matches on both xUserID and xName. The outcome is returned twice: through the
            // @xResultID output and as the procedure's RETURN value.
            try
            {
                // @xResultID starts at 161, and only a successful pass through the insert branch
                // changes it to 160. When the user already has a profile with that name, nothing
                // is inserted and @xProfileID is never assigned, so it keeps whatever the caller
                // passed in. @xSend and @xPersonalFolder are int while the other permission flags
                // are bit.
                return new List<string>()
                {
                      @"IF OBJECT_ID ( 'fxsp_Delg_Profile_Cfg_cr', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_cr] ",
                      @"CREATE PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_cr] 
                ( 
	                @xUserID bigint 
	                ,@xName nvarchar(100) 
	                ,@xDesc nvarchar(250) 
	                ,@xMoveToTrash bit 
	                ,@xForwardToUser bit 
	                ,@xForwardToFax bit 
	                ,@xPrint bit 
	                ,@xSend int 
	                ,@xResendMsg bit 
	                ,@xRetryFailed bit 
	                ,@xAssign bit 
	                ,@xDelete bit
	                ,@xApproval bit 
	                ,@xTracking bit 
					,@xPersonalFolder int 
	                ,@xProfileID int OUTPUT 
	                ,@xResultID int OUTPUT 
                ) 
                WITH ENCRYPTION AS 
                BEGIN
	                SET NOCOUNT ON;  
	                SET @xResultID = 161;
                	
	                IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Profile_Cfg WITH (NOLOCK) WHERE xUserID = @xUserID AND xName = @xName) begin
		                INSERT INTO dbo.fxtb_Delg_Profile_Cfg (xUserID
			                ,xCrDate
			                ,xName
			                ,xDesc
			                ,xMoveToTrash 
			                ,xForwardToUser 
			                ,xForwardToFax
			                ,xPrint
			                ,xSend
			                ,xResendMsg
			                ,xRetryFailed
			                ,xAssign
			                ,xDelete
			                ,xApproval
			                ,xTracking
							,xPersonalFolder) 
		                VALUES (@xUserID
			                ,GETUTCDATE()
			                ,@xName
			                ,@xDesc
			                ,@xMoveToTrash 
			                ,@xForwardToUser
			                ,@xForwardToFax
			                ,@xPrint
			                ,@xSend
			                ,@xResendMsg
			                ,@xRetryFailed
			                ,@xAssign
			                ,@xDelete
			                ,@xApproval
			                ,@xTracking
							,@xPersonalFolder);
                		
		                SET @xProfileID = @@IDENTITY;
		                SET @xResultID = 160;
	                end
                	
	                RETURN @xResultID;
                END",
                };
            }
            catch (Exception)
            {
                // Rethrows unchanged, leaving exception handling to the caller.
                throw;
            }
        }

        /// <summary>
        /// Domaincr_Alter
        /// Create a fxtb_Domains record.
        /// </summary>
        public static List<string> Domaincr_Alter()
        {
            // The generated fxsp_Domain_cr stops with @xResultID 232 when
            // fxfn_DomainNameAvail_check returns 1 for the name. Otherwise it takes the next ID
            // from fxsp_Sys_Seq_get and inserts the fxtb_Domains row active, with both dates set
            // to one captured UTC time and NULL description or sync ID stored as ''. It then
            // builds the joint rows and calls fxsp_Domain_Cfg_cr and fxsp_Msg_Track_Cfg_cr. A
            // failing step sets 231 but does not stop the later steps.
            try
            {
                // fxtb_Domains_Joints stores every ancestor of a domain with its distance,
                // starting from a self row at level 0. The cursor copies the parent's own joint
                // rows in xLevel order and adds one level each. For example, if parent P has
                // (P,P,0) and (G,P,1), the new domain D receives (D,D,0), (P,D,1) and (G,D,2).
                // When the parent has no joint rows, D receives only its self row.
                return new List<string>()
                {
                      @"IF OBJECT_ID ( 'fxsp_Domain_cr', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Domain_cr] ",
                      @"CREATE PROCEDURE [dbo].[fxsp_Domain_cr] 
                    (
	
	                    @xParentDomainID bigint
	                    ,@xDomainName nvarchar(100)
	                    ,@xDomainDesc nvarchar(100)
	                    ,@xSyncObjectID nvarchar(255)  
	                    ,@xDomainID bigint OUTPUT
	                    ,@xResultID int OUTPUT
                        ,@xDID nvarchar(32)
                    )
                    WITH ENCRYPTION AS
                    BEGIN
	                    SET NOCOUNT ON;

	                    DECLARE @xSeqValue bigint;
	                    DECLARE @xDomainNameExist bit;
	                    DECLARE @xCurrentDate datetime; 
	                    DECLARE @CursorDomainJoint Cursor; 
	                    DECLARE @xJntParentDomainID bigint;
	                    DECLARE @xLevel int;
	                    SET @xLevel = 0;

	                    SELECT @xDomainNameExist = dbo.fxfn_DomainNameAvail_check (@xDomainName);

	                    IF (@xDomainNameExist = 1) 
	                    begin
		                    SET @xResultID = 232;
		                    return;
	                    end

	                    ELSE 
	                    begin 
		                    SET @xResultID = 230;
		                    SET @xCurrentDate = GETUTCDATE();	
		                    EXECUTE dbo.fxsp_Sys_Seq_get 7,10,@xSeqValue OUTPUT;
	
		                    INSERT INTO dbo.fxtb_Domains (

			                    xDomainID
			                    ,xParentDomainID
			                    ,xDomainName
			                    ,xDomainDesc
			                    ,xDomainCrDate
			                    ,xDomainChgDate 
			                    ,xIsActive 
			                    ,xSyncObjectID 
                                ,xDID
		
		                    ) VALUES (

			                    @xSeqValue
			                    ,isnull(@xParentDomainID,'')
			                    ,@xDomainName
			                    ,isnull(@xDomainDesc,'')
			                    ,@xCurrentDate 
			                    ,@xCurrentDate 
			                    ,1
			                    ,isnull(@xSyncObjectID,'') 
                                ,@xDID 

		                    )

		                    IF (@@error <> 0) SET @xResultID = 231;
		                    SET @xDomainID = @xSeqValue;

		                    INSERT INTO dbo.fxtb_Domains_Joints 
		                    ( 
			                    xJntParentDomainID 
			                    ,xJntChildDomainID
			                    ,xLevel  
		                    ) 
		                    VALUES 
		                    ( 
			                    @xSeqValue
			                    ,@xSeqValue 
			                    ,@xLevel 
		                    );		

		                    IF (@@error <> 0) SET @xResultID = 231;
		                    SET @CursorDomainJoint = CURSOR LOCAL FOR SELECT dj.xJntParentDomainID 
			                    FROM dbo.fxtb_Domains_Joints dj WITH (NOLOCK)
			                    WHERE dj.xJntChildDomainID = @xParentDomainID ORDER BY xLevel;

		                    OPEN @CursorDomainJoint
		                    FETCH NEXT FROM @CursorDomainJoint
		                    INTO @xJntParentDomainID 
			                    WHILE @@FETCH_STATUS = 0 begin
				                    SET @xLevel = @xLevel + 1;
				                    INSERT INTO dbo.fxtb_Domains_Joints 
				                    ( 
					                    xJntParentDomainID 
					                    ,xJntChildDomainID 
					                    ,xLevel 
				                    ) 
				                    VALUES 
				                    ( 
					                    @xJntParentDomainID 
					                    ,@xSeqValue 
					                    ,@xLevel 
				                    )
				                    IF (@@error <> 0) SET @xResultID = 231;
				                    FETCH NEXT FROM @CursorDomainJoint
				                    INTO @xJntParentDomainID
			                    end
		                    CLOSE @CursorDomainJoint
		                    DEALLOCATE @CursorDomainJoint

		                    EXECUTE dbo.fxsp_Domain_Cfg_cr @xParentDomainID,@xDomainID;
		                    IF (@@error <> 0) SET @xResultID = 231;
		                    EXECUTE dbo.fxsp_Msg_Track_Cfg_cr @xDomainID;

		                    IF (@@error > 0) 
			                    SET @xResultID = 231;

	                    end
	                    RETURN;
                    END" ,
                };
            }
            catch (Exception)
            {
                // Rethrows the caught exception as is, so the catch block adds no handling of its
                // own.
                throw;
            }
        }

        /// <summary>
        /// DuplicateFaxAddr_Alter
        /// Checks if recipient sent this document to will receive from different route.
        /// </summary>
        public static List<string> DuplicateFaxAddr_Alter()
        {
            // The generated fxsp_Duplicate_FaxAddr looks for the newest fax transaction
            // (xBaseAddrTypeID 2) to the same cleansed number whose status is in the listed set
            // and that does not already belong to @xMsgTransmitID. It then takes routing details
            // from the newest transmit of that transaction. The results come back only through the
            // four output parameters.
            try
            {
                // Whenever no fxtb_Agents row matches the resulting @xAgentID, the server IP,
                // agent, module and port outputs are all reset to NULL. A NULL return from either
                // lookup therefore reaches the caller as four NULLs. If the lookups find no rows,
                // SELECT assigns nothing, so the agent check runs against the value the caller
                // passed in.
                return new List<string>()
                {
                      @"IF OBJECT_ID ( 'fxsp_Duplicate_FaxAddr', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Duplicate_FaxAddr] ",
                      @"CREATE PROCEDURE [dbo].[fxsp_Duplicate_FaxAddr] 
                                        (  
	                                        @xFaxCleansedAddr nvarchar(50) 
	                                        ,@xMsgTransmitID bigint
	                                        ,@xServerIP nvarchar(50) OUTPUT
	                                        ,@xAgentID int OUTPUT
	                                        ,@xModuleNo nvarchar(125) OUTPUT
	                                        ,@xPortNo int OUTPUT
                                        ) 
                                        WITH ENCRYPTION AS 
                                        BEGIN 
	                                        SET NOCOUNT ON;
	
	                                        DECLARE @xMsgTransactID bigint;
	                                        DECLARE @xIsAgentExists bit;

	                                        SET @xIsAgentExists = 0;
	
	                                        SELECT TOP 1 @xMsgTransactID = xMsgTransactID 
	                                        FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
	                                        WHERE xBaseAddrTypeID = 2 
		                                        AND xFaxCleansedAddr = @xFaxCleansedAddr 
		                                        AND xTransactStatus IN (5,6,7,13,14,19,23,24)
		                                        AND xMsgTransactID NOT IN (SELECT xMsgTransactID FROM dbo.fxtb_Messages_Transmits_2 WITH (NOLOCK) WHERE xMsgTransmitID = @xMsgTransmitID)
	                                        ORDER BY xMsgTransactID DESC;

	                                        SELECT TOP 1 @xServerIP = xServerIP	
		                                        ,@xAgentID = xAgentID 
		                                        ,@xModuleNo = xBoardID 
		                                        ,@xPortNo = xPortNo 
	                                        FROM dbo.fxtb_Messages_Transmits_2 WITH (NOLOCK) 
	                                        WHERE xMsgTransactID = @xMsgTransactID 
	                                        ORDER BY xMsgTransmitID DESC;
	
	                                        IF EXISTS (SELECT * FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xAgentID = @xAgentID)
		                                        SET @xIsAgentExists = 1;

	                                        IF (@xAgentID = '' OR @xIsAgentExists = 0) begin	
		                                        SET @xServerIP = NULL; 
		                                        SET @xAgentID = NULL; 
		                                        SET @xModuleNo = NULL;
		                                        SET @xPortNo = NULL;
	                                        end

	                                        RETURN;
                                        END",
                };
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// GridActionTrailget_Alter
        /// Get fxtb_ActionTrail list in a grid format.
        /// </summary>
        public static List<string> GridActionTrailget_Alter()
        {
            // The generated fxsp_Grid_ActionTrail_get returns one page of action-trail log rows
            // and the total match count. It first loads user names and domain names into the
            // temporary #PrimaryName table keyed by ID. It then maps grid column names such as
            // xDate to real columns. Any sort field containing a character other than a letter,
            // digit, underscore or dot falls back to xLogID, and any sort type other than ASC or
            // DESC falls back to DESC. Both values are spliced into dynamic SQL, which is why they
            // are restricted.
            try
            {
                // One shared WHERE string feeds both the count query and the page query. A group
                // or title of '*' adds no filter, and the end date is made inclusive by comparing
                // below @xEndDate plus one second. The name LIKE filters join #PrimaryName in the
                // count query only when a search is given. The paging window covers rows greater
                // than size*(page-1) and up to size*page. For example, page 3 of size 20 returns
                // rows 41 to 60. With 45 matches, asking for page 5 gives 45/20 = 2 under integer
                // division, and since 2 < 4 the page resets to 1. A page size of zero makes that
                // division raise an error.
                return new List<string>()
                {
                        @"IF OBJECT_ID ( 'fxsp_Grid_ActionTrail_get', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Grid_ActionTrail_get]" ,
                        @"CREATE PROCEDURE [dbo].[fxsp_Grid_ActionTrail_get] 
                            (
                                @xPageNum int 
                                ,@xPageSize int 
                                ,@xOrderByField nvarchar(100) 
                                ,@xOrderByType nvarchar(10) 
                                ,@xStartDate datetime 
                                ,@xEndDate datetime 
                                ,@xActionGrp varchar(10) 
                                ,@xActionTitle nvarchar(50) 
                                ,@xSrchPriUser nvarchar(100)
                                ,@xSrchSecUser nvarchar(100)
                                ,@xIsError int  
				                ,@xDomainID bigint
                                ,@xItemCount int OUTPUT
                            )
                            WITH ENCRYPTION AS 
                            BEGIN
                                SET NOCOUNT ON; 
 
                                DECLARE @xLowNum nvarchar(10);
                                DECLARE @xHighNum nvarchar(10);
                                DECLARE @xSqlHeader1 nvarchar(1000);
                                DECLARE @xSqlFooter1 nvarchar(1000);
                                DECLARE @xSqlHeader2 nvarchar(1000);
                                DECLARE @xSql nvarchar(1000);
                                DECLARE @xSql1 nvarchar(4000);
                                DECLARE @xSql2 nvarchar(4000);
                                DECLARE @xSubTable1 nvarchar(1000);
                                DECLARE @xSubTable2 nvarchar(1000);
                                DECLARE @xShareTable nvarchar(1000);
								DECLARE @xSqlFooter2 nvarchar(1000);

								CREATE TABLE #PrimaryName (xID bigint PRIMARY KEY NOT NULL, xName nvarchar(255)); 	
								CREATE NONCLUSTERED INDEX [#PrimaryName_idx_01] ON [#PrimaryName]
								(xName ASC);

                                SET @xSql = N'';
								SET @xSubTable1 = N'';
                                SET @xSubTable2 = N'';
                                SET @xShareTable = N'';
								SET @xSqlFooter2 = N'';
    
                                INSERT INTO #PrimaryName SELECT xUserID,xUserName FROM dbo.fxtb_Users WITH (NOLOCK);
                                INSERT INTO #PrimaryName SELECT xDomainID,xDomainName FROM dbo.fxtb_Domains WITH (NOLOCK);

                                IF (ISNULL(@xOrderByType,N'') = N'') 
                                    SET @xOrderByType = N'DESC'; 

                                IF (ISNULL(@xOrderByField,N'') = N'') 
                                    SET @xOrderByField = N'xLogID';

                                IF (@xOrderByField = N'xPrimaryUser') 
                                    SET @xOrderByField = N'n.xName';
		
		                        IF (@xOrderByField = N'xSecondaryUser') 
                                    SET @xOrderByField = N'SecUser.xName';
        
                                IF (@xOrderByField = N'xDate')
                                    SET @xOrderByField = N'l.xActionDate';

                                IF (@xOrderByField = N'xIPAddress') 
                                    SET @xOrderByField = N'l.xActionIPAddr';

                                IF (@xOrderByField = N'xComment')
                                    SET @xOrderByField = N'l.xExtraComment';

                                IF (@xOrderByField = N'xIsError')
                                    SET @xOrderByField = N'r.xAnyError';

                                IF (@xOrderByField LIKE N'%[^A-Za-z0-9_.]%')
                                    SET @xOrderByField = N'xLogID';

                                IF (UPPER(@xOrderByType) NOT IN (N'ASC',N'DESC'))
                                    SET @xOrderByType = N'DESC';

		                        SET @xSql2 = N'SELECT @xItemCount = COUNT(l.xLogID) FROM dbo.fxtb_ActionTrail_Logs l ';
                                SET @xSubTable2 = N'LEFT JOIN dbo.fxtb_ActionTrail_Refs r ON (l.xActionID = r.xActionID) ';
                                SET @xSql = N'WHERE 1 = 1 ';

		                        IF (ISNULL(@xStartDate,'') <> '') 
                                    SET @xSql = @xSql + N' AND l.xActionDate >= @xStartDate';

                                IF (ISNULL(@xEndDate,'') <> '')
                                    SET @xSql = @xSql + N' AND l.xActionDate < DATEADD(SECOND,1,@xEndDate)';

                                IF (@xActionGrp <> '*') 
                                    SET @xSql = @xSql + N' AND r.xActionGrp = @xActionGrp';

                                IF (@xActionTitle <> '*') 
                                    SET @xSql = @xSql + N' AND r.xActionTitle = @xActionTitle';

		                        IF (ISNULL(@xSrchPriUser,'') <> '')	begin 
			                        SET @xSubTable2 = @xSubTable2 + N'LEFT JOIN #PrimaryName n ON (n.xID = l.xPriUserID) ';	
			                        SET @xSql = @xSql + N' AND n.xName LIKE N''%'' + @xSrchPriUser + N''%''';		
		                        end
	
		                        IF (ISNULL(@xSrchSecUser,'') <> '')	begin 
			                        SET @xSubTable2 = @xSubTable2 + N'LEFT JOIN #PrimaryName SecUser ON (SecUser.xID = l.xSecUserID) ';
			                        SET @xSql = @xSql + N' AND SecUser.xName LIKE N''%'' + @xSrchSecUser + N''%''';		
		                        end
	
		                        IF (ISNULL(@xIsError,-1) <> -1) begin 
			                        SET @xSql = @xSql + N' AND r.xAnyError = ' + CONVERT(varchar(2),@xIsError);
		                        end
	
		                        IF (@xDomainID > 0)
		                        begin
			                        SET @xSqlFooter2 = N' AND (xPriUserID IN (SELECT  dj.xJntChildDomainID 
											                        FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) 
											                        WHERE (dj.xJntParentDomainID = ' + CAST(@xDomainID AS nvarchar(10)) + ') ) 
											                        OR dbo.fxfn_DomainID_get(xPriUserID) IN (SELECT  dj.xJntChildDomainID 
											                        FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) 
											                        WHERE (dj.xJntParentDomainID = ' + CAST(@xDomainID AS nvarchar(10)) + '))) '
		                        end

		                        SET @xSql2 = @xSql2 + @xSubTable2 + @xShareTable + @xSql + @xSqlFooter2;

                                EXEC sp_executesql @xSql2,N'@xStartDate datetime,@xEndDate datetime,@xActionGrp varchar(10),@xActionTitle nvarchar(50),@xSrchPriUser nvarchar(100),@xSrchSecUser nvarchar(100),@xItemCount bigint OUTPUT',@xStartDate,@xEndDate,@xActionGrp,@xActionTitle,@xSrchPriUser,@xSrchSecUser,@xItemCount OUTPUT;

                                IF (CONVERT(numeric(12,2),(@xItemCount / @xPageSize)) < (@xPageNum - 1)) begin 
                                    SET @xPageNum = 1;
                                end

                                SET @xLowNum = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
                                SET @xHighNum = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

                                SET @xSqlHeader1 = 'SELECT ID,xPrimaryUser,xSecondaryUser,xDate,xIsError,xActionTitle,xActionGrp FROM (
	                                            SELECT row_number() OVER (ORDER BY ' + @xOrderByField + ' ' + @xOrderByType + N') AS xRowNum 
		                                            ,l.xLogID as ID
		                                            ,n.xName AS xPrimaryUser 
		                                            ,ISNULL(SecUser.xName,'''') AS xSecondaryUser 
		                                            ,l.xActionDate AS xDate
		                                            ,r.xAnyError AS xIsError 
		                                            ,r.xActionTitle 
		                                            ,r.xActionGrp  
	                                            FROM dbo.fxtb_ActionTrail_Logs l WITH (NOLOCK) ' 
	                
	                            SET @xSubTable1 = N'LEFT JOIN dbo.fxtb_ActionTrail_Refs r WITH (NOLOCK) ON (l.xActionID = r.xActionID) 
		                                            LEFT JOIN #PrimaryName n ON (n.xID = l.xPriUserID) 
		                                            LEFT JOIN #PrimaryName SecUser ON (SecUser.xID = l.xSecUserID)' 
		                
	
                                SET @xSqlFooter1 = N' ) d WHERE xRowNum > ' + @xLowNum + ' AND xRowNum <= ' + @xHighNum;
		                        print 'abc'
	
                                SET @xSql1 = @xSqlHeader1 + @xSubTable1 + @xSql + @xSqlFooter2 +@xSqlFooter1;
		                        print @xSql1
                                EXEC sp_executesql @xSql1,N'@xStartDate datetime,@xEndDate datetime,@xActionGrp varchar(10),@xActionTitle nvarchar(50),@xSrchPriUser nvarchar(100),@xSrchSecUser nvarchar(100)',@xStartDate,@xEndDate,@xActionGrp,@xActionTitle,@xSrchPriUser,@xSrchSecUser;    

		                        DROP TABLE #PrimaryName;
                                RETURN;
                            END" ,
                };
            }
            catch (Exception)
            {
                // A bare throw passes the exception up with its original stack trace. The
                // #PrimaryName table is dropped inside the procedure itself, not here.
                throw;
            }
        }
    }
}
