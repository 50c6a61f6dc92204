/*
 * Returns T-SQL scripts, one per string, that install or replace stored procedures for a pool of
 * DID numbers, the fax numbers assigned from that pool, inbound route rules, domain external-auth
 * profile removal and the action trail log. Most methods return a list in which a conditional DROP
 * comes just before the CREATE of the same procedure. Each string is kept separate because SQL
 * Server requires CREATE or ALTER PROCEDURE to be the only statement in its batch. Every procedure
 * reports its outcome through an @xResultID output code. Each starts with a default value that is
 * replaced only on the duplicate, missing-row or error paths it checks.
 */
using System.Collections.Generic;


namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {


        /// <summary>
        /// Returns the scripts for the create, update and remove procedures on fxtb_DIDPool, each
        /// as a DROP/CREATE pair. The pairs must run in list order: CREATE PROCEDURE fails if a
        /// procedure with that name still exists.
        /// </summary>
        public static List<string> DIDPool_Create()
        {
            // The create procedure rejects a number already in the pool with 7026 and does not
            // insert. Otherwise it inserts the row with a UTC creation date, and 7023 replaces
            // 7022 only if that insert raises an error. In the update procedure, the uniqueness
            // check runs only when the stored number differs from the new one. For example,
            // renaming "A" to "B" while "B" is already pooled returns 7027 and skips the UPDATE.
            // If @xID matches no row, the stored number stays NULL, so the comparison is not true,
            // no check runs, and the UPDATE touches zero rows. The remove procedure reads one
            // xInboundRouteID for the pool entry. It deletes that route's rules first, and stops
            // with 715 if that delete fails. After that it deletes the fax-number rows and then
            // the pool row.
            return new List<string>
            {                   
                #region fxsp_DIDNumber_cr
                @"IF OBJECT_ID ('fxsp_DIDNumber_cr', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_DIDNumber_cr]"
                ,

                @"CREATE PROCEDURE [dbo].[fxsp_DIDNumber_cr] 
                        ( 	
	                        @xDIDNumber varchar(100)
	                        ,@xCountryCode varchar(10)
	                        ,@xDomainID bigint = NULL
	                        ,@xResultID smallint OUTPUT
                        ) 
                        AS 
                        BEGIN 
	                        SET NOCOUNT ON; 
	                        DECLARE @xExist int;
	                        SET @xResultID = 7022;
	                        SET @xExist = 0;

	                        SELECT @xExist = 1 FROM dbo.fxtb_DIDPool WITH (NOLOCK) WHERE xDIDNumber = @xDIDNumber;

	                        IF (@xExist = 1) begin 
		                        SET @xResultID = 7026; 
		                        RETURN;
	                        end

	                        INSERT INTO dbo.fxtb_DIDPool 
	                        ( 
		                        xDIDNumber
		                        ,xCountryCode
		                        ,xDomainID
		                        ,xCrDate 
	                        ) 
	                        VALUES 
	                        ( 
		                        @xDIDNumber
		                        ,@xCountryCode
		                        ,@xDomainID
		                        ,GETUTCDATE()
	                        ); 

	                        IF (@@ERROR <> 0) begin
		                        SET @xResultID = 7023; 
		                        RETURN;
	                        end

	                        RETURN; 
                        END"

                #endregion
                ,

                #region fxsp_DIDNumber_upd
                @"IF OBJECT_ID ('fxsp_DIDNumber_upd', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_DIDNumber_upd]"
                ,

                @"CREATE PROCEDURE [dbo].[fxsp_DIDNumber_upd] 
                        ( 
	                        @xID bigint 
	                        ,@xDIDNumber varchar(100)
	                        ,@xCountryCode varchar(10)
	                        ,@xDomainID bigint = NULL
	                        ,@xResultID int OUTPUT
                        ) 
                        AS 
                        BEGIN 
	                        SET NOCOUNT ON; 
	                        DECLARE @xExist int;
	                        DECLARE @xExistingDIDNumber varchar(256);
	                        DECLARE @xIsDIDNumberChanged bit;
	                        SET @xResultID = 7024; 
	                        SET @xExist = 0;
	                        SET @xIsDIDNumberChanged = 0; 
	
	                        SELECT @xExistingDIDNumber = xDIDNumber FROM dbo.fxtb_DIDPool WHERE xID = @xID;

	                        IF (@xExistingDIDNumber <> @xDIDNumber) begin 
		                        SET @xIsDIDNumberChanged = 1;

		                        IF EXISTS (SELECT 1 FROM dbo.fxtb_DIDPool WITH (NOLOCK) WHERE xDIDNumber = @xDIDNumber)  
			                        SET @xResultID = 7027;
	                        end

	                        IF (@xResultID <> 7027) begin 
		                        UPDATE dbo.fxtb_DIDPool WITH (ROWLOCK)
			                        SET xDomainID = @xDomainID 
				                        ,xDIDNumber = @xDIDNumber
				                        ,xCountryCode = @xCountryCode
			                        WHERE xID = @xID;

		                        IF (@@ERROR <> 0) begin 
			                        SET @xResultID = 7025; 
		                        end
		
	                        end

	                        RETURN;
                        END"

        #endregion
    ,

        #region fxsp_DIDNumber_rmv
        @"IF OBJECT_ID ('fxsp_DIDNumber_rmv', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_DIDNumber_rmv]"
                ,
        @"CREATE PROCEDURE [dbo].[fxsp_DIDNumber_rmv]
                        (
	                        @xID BIGINT 
	                        ,@xResultID int OUTPUT
                        ) 
                        AS 
                        BEGIN 
	                        SET NOCOUNT ON;
	                        SET @xResultID = 7028;
	                        DECLARE @xInboundRouteID BIGINT;
	
	                        SELECT @xInboundRouteID = xInboundRouteID FROM dbo.fxtb_FaxNumbers WITH(NOLOCK) WHERE xDIDPoolID = @xID;
	                        IF(@xInboundRouteID IS NOT NUll)
	                        BEGIN
		                        DELETE fxtb_Route_IB_Rules
		                        WHERE xIBRouteID = @xInboundRouteID
		 
		                         IF(@@ERROR <> 0)
			                        SET @xResultID = 715
	                        END		
	
	                        IF(@xResultID <> 715)
	                        BEGIN	
		                        DELETE FROM dbo.fxtb_FaxNumbers WHERE xDIDPoolID = @xID;
		                        DELETE FROM dbo.fxtb_DIDPool WHERE xID = @xID;
		
		                        IF (@@ERROR <> 0) 
			                        SET @xResultID = 7029;
	                        END
	                        RETURN;
                        END"
        #endregion
                        };
        }


        /// <summary>
        /// Returns the scripts for assigning and unassigning fax numbers and for replacing the
        /// inbound route create procedure.
        /// </summary>
        public static List<string> FaxNumbers_Create()
        {
            // The assign procedure does nothing unless the DIDPool row exists, and then the result
            // stays 7030. With @xIsAssign = 1 it inserts one fax-number row. Otherwise it deletes
            // rows matching pool ID, assignee and route together. A NULL in any of those
            // parameters matches nothing, so nothing is deleted. The unassign-by-route procedure
            // deletes every fax-number row for the route, and it sets 7033 only if that delete
            // errors. The route script uses ALTER, so fxsp_Route_IB_cr must already exist when it
            // runs. That procedure stores NULL valid day and time values as empty strings and a
            // NULL loop-back flag as 0. It then returns the new rule's identity through
            // @xIBRouteID by way of SCOPE_IDENTITY.
            return new List<string>
            {
                #region fxsp_FaxNumbers_assign
                @"IF OBJECT_ID ('fxsp_FaxNumbers_assign', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_FaxNumbers_assign]"
                ,

                @"CREATE PROCEDURE [dbo].[fxsp_FaxNumbers_assign] 
                ( 
	                @xDIDPoolID BIGINT
	                ,@xIsAssign BIT
	                ,@xAssigneeType INT
	                ,@xAssignee BIGINT
	                ,@xInboundRouteID INT
	                ,@xResultID INT OUTPUT
                ) 
                AS 
                BEGIN
	                SET @xResultID = 7030; 

	                IF EXISTS(SELECT 1 FROM dbo.fxtb_DIDPool WITH(NOLOCK) WHERE xID = @xDIDPoolID)
	                BEGIN
		                IF(@xIsAssign = 1) --Assign
		                BEGIN
			                INSERT INTO dbo.fxtb_FaxNumbers	(xDIDPoolID, xAssigneeType, xAssignee, xInboundRouteID)
			                VALUES (@xDIDPoolID, @xAssigneeType, @xAssignee, @xInboundRouteID)
		                END
		                ELSE --Unassign
		                BEGIN			
			                DELETE dbo.fxtb_FaxNumbers
			                WHERE xDIDPoolID = @xDIDPoolID AND xAssignee = @xAssignee AND xInboundRouteID = @xInboundRouteID
		                END

		                IF (@@ERROR <> 0) 
			                SET @xResultID = 7031; 		
	                END
                END"
                ,

        #endregion 
        #region fxsp_FaxNumbers_unassignByIBRouteID
        @"IF OBJECT_ID ('fxsp_FaxNumbers_unassignByIBRouteID', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_FaxNumbers_unassignByIBRouteID]"
                ,

                @"CREATE PROCEDURE [dbo].[fxsp_FaxNumbers_unassignByIBRouteID] 
                ( 
	                @xInboundRouteID INT
	                ,@xResultID INT OUTPUT
                ) 
                AS 
                BEGIN
	                SET @xResultID = 7032; 

	                IF EXISTS(SELECT 1 FROM dbo.fxtb_FaxNumbers WITH(NOLOCK) WHERE xInboundRouteID = @xInboundRouteID)
	                BEGIN			
		                DELETE dbo.fxtb_FaxNumbers
		                WHERE xInboundRouteID = @xInboundRouteID

		                IF (@@ERROR <> 0) 
			                SET @xResultID = 7033; 		
	                END
                END"

        #endregion 
        #region fxsp_Route_IB_cr
        ,
             @"ALTER PROCEDURE [dbo].[fxsp_Route_IB_cr]  
                    ( 
	                    @xIsActive bit 
	                    ,@xPriority int 
	                    ,@xDestTypeID tinyint 
	                    ,@xDestExpr nvarchar(255)	
	                    ,@xRouteByString nvarchar(4000) 
	                    ,@xIsRestrict bit 
	                    ,@xSyncObjectID nvarchar(255)
	                    ,@xValidDay nvarchar(15)  
	                    ,@xValidBeginTime nvarchar(5) 
	                    ,@xValidEndTime nvarchar(5) 
	                    ,@xAllowLoopBack bit  
	                    ,@xResultID int OUTPUT
						,@xIBRouteID int OUTPUT
                    ) 
					AS
                    BEGIN 
	                    SET NOCOUNT ON; 
	                    SET @xResultID = 710; 

	                    INSERT INTO dbo.fxtb_Route_IB_Rules 
	                    ( 
		                    xCrDate 
		                    ,xIsActive
		                    ,xPriority 
		                    ,xDestTypeID 
		                    ,xDestExpr 
		                    ,xRouteByString 
		                    ,xIsRestrict 
		                    ,xSyncObjectID 
		                    ,xValidDay  
		                    ,xValidBeginTime 
		                    ,xValidEndTime 
		                    ,xAllowLoopBack 
	                    ) 
	                    VALUES 
	                    ( 
		                    GETUTCDATE() 
		                    ,@xIsActive 
		                    ,@xPriority 
		                    ,@xDestTypeID 
		                    ,@xDestExpr 
		                    ,@xRouteByString  
		                    ,@xIsRestrict 
		                    ,@xSyncObjectID 
		                    ,ISNULL(@xValidDay,'') 
		                    ,ISNULL(@xValidBeginTime,'') 
		                    ,ISNULL(@xValidEndTime,'') 
		                    ,ISNULL(@xAllowLoopBack,0) 
	                    );

	                    IF (@@ERROR <> 0) 
		                    SET @xResultID = 711;

						SET @xIBRouteID = SCOPE_IDENTITY();

	                    RETURN;
                    END"

        #endregion
                        };
        }

        #region DIDNumber_rmv_Alter
        /// <summary>
        /// Returns a single ALTER that replaces the body of fxsp_DIDNumber_rmv, so it must run
        /// after DIDPool_Create has created that procedure.
        /// </summary>
        public static List<string> DIDNumber_rmv_Alter01()
        {
            // Rather than reading one route ID into a variable, this version deletes the rules of
            // every inbound route linked to the pool entry through the IN subquery. For example, a
            // DID assigned on two routes has both routes' rules removed before its fax-number and
            // pool rows are deleted. The 715 and 7029 result paths match the earlier body.
            return new List<string>
            {
                #region fxsp_DIDNumber_rmv

                @"ALTER PROCEDURE [dbo].[fxsp_DIDNumber_rmv]
                    (
	                    @xID BIGINT 
	                    ,@xResultID int OUTPUT
                    ) 
                    AS 
                    BEGIN 
	                    SET NOCOUNT ON;
	                    SET @xResultID = 7028;
	
	                    IF EXISTS(SELECT 1 FROM dbo.fxtb_FaxNumbers WITH(NOLOCK) WHERE xDIDPoolID = @xID)
	                    BEGIN
		                    DELETE fxtb_Route_IB_Rules
		                    WHERE xIBRouteID IN (SELECT xInboundRouteID FROM dbo.fxtb_FaxNumbers WITH(NOLOCK) WHERE xDIDPoolID = @xID)
		 
		                        IF(@@ERROR <> 0)
			                    SET @xResultID = 715
	                    END		
	
	                    IF(@xResultID <> 715)
	                    BEGIN	
		                    DELETE FROM dbo.fxtb_FaxNumbers WHERE xDIDPoolID = @xID;
		                    DELETE FROM dbo.fxtb_DIDPool WHERE xID = @xID;
		
		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 7029;
	                    END
	                    RETURN;
                    END"

        #endregion

                        };
        }

        #endregion

        #region Alter_Domain_ExtAuth_Profile

        /// <summary>
        /// Returns the DROP/CREATE pair for the procedure that removes external-auth profiles.
        /// </summary>
        public static List<string> Domain_ExtAuth_Profile_rmv_Create()
        {
            // Deletes every fxtb_Domains_ExtAuth_Profiles row for the domain. A domain with no
            // rows leaves the result at 843, because only an error changes it, to 844.
            return new List<string>
            {
                #region fxsp_Domain_ExtAuth_Profile_rmv
                @"IF OBJECT_ID ('fxsp_Domain_ExtAuth_Profile_rmv', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_Domain_ExtAuth_Profile_rmv]"
                ,

                @"CREATE PROCEDURE [dbo].[fxsp_Domain_ExtAuth_Profile_rmv]
                    ( 
	                    @xDomainID bigint 
	                    ,@xResultID int OUTPUT
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON;
	                    SET @xResultID = 843;

	                    DELETE FROM dbo.fxtb_Domains_ExtAuth_Profiles WHERE xDomainID = @xDomainID;
	                    IF (@@ERROR <> 0) 
		                    SET @xResultID = 844;
	
	                    RETURN;
                    END"

        #endregion
                        };
        }



        #endregion

        #region fxsp_ActionTrailLog_cr

        /// <summary>
        /// Returns one ALTER script, not a list, so it must be executed as its own batch against a
        /// database where fxsp_ActionTrailLog_cr already exists.
        /// </summary>
        public static string Alter_fxsp_ActionTrailLog_cr01()
        {
            // A NULL or empty @xCustomMessage makes the procedure build the comment itself. It
            // looks up the action's source type and, only when that type is found, calls
            // fxfn_ActionSource_get. If no fxtb_ActionTrail_Refs row matches, the SELECT assigns
            // nothing and the type stays -1, leaving an empty comment. A non-empty custom message
            // is stored as given. On insert, a NULL secondary user falls back to the primary user,
            // trailing spaces are trimmed from the IP address, and a NULL comment becomes N''.
            return @"ALTER PROCEDURE [dbo].[fxsp_ActionTrailLog_cr] 
                            (
	                            @xPriUserID bigint 
	                            ,@xSecUserID bigint 
	                            ,@xActionSourceID bigint 
	                            ,@xActionID int
	                            ,@xActionIPAddr nvarchar(50)
								,@xCustomMessage nvarchar(200)
                            )
                            WITH ENCRYPTION AS
                            SET NOCOUNT ON
                            BEGIN 
	                            DECLARE @xActionSourceType int;
	                            DECLARE @xExtraComment nvarchar(255);
	                            SET @xActionSourceType = -1;
	                            SET @xExtraComment = N'';
                	
								IF( @xCustomMessage IS NULL OR @xCustomMessage = '' )
								BEGIN
									SELECT @xActionSourceType = ISNULL(xActionSourceType,-1) FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = @xActionID;

									IF (@xActionSourceType <> -1) begin 
										SET @xExtraComment = dbo.fxfn_ActionSource_get(@xActionSourceID,@xActionSourceType);
									end
								END
								ELSE BEGIN
									SET @xExtraComment = @xCustomMessage;
								END

	                            INSERT INTO dbo.fxtb_ActionTrail_Logs  
	                            (
		                            xPriUserID
		                            ,xSecUserID 
		                            ,xActionSourceID
		                            ,xActionID
		                            ,xActionDate
		                            ,xActionIPAddr
		                            ,xExtraComment
	                            ) 
	                            VALUES 
	                            (
		                            @xPriUserID 
		                            ,ISNULL(@xSecUserID,@xPriUserID)
		                            ,@xActionSourceID 
		                            ,@xActionID
		                            ,GETUTCDATE()
		                            ,RTRIM(@xActionIPAddr) 
		                            ,ISNULL(@xExtraComment,N'')   
	                            );
                            END" ;
        }

        #endregion
    }
}
