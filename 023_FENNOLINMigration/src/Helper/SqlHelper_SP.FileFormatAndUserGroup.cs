/*
 * Each static method returns two SQL Server batches as strings: a conditional DROP PROCEDURE
 * followed by a CREATE PROCEDURE, which a caller executes in list order. The procedures do three
 * kinds of work. Some rewrite the USER.PREFER.FILE.FORMAT setting and the FMT= part of canonical
 * contact addresses, for a domain, its joined sub-domains or one user. One pushes a domain config
 * value down to users and sub-domains. Others create or rename groups, which are rows in
 * fxtb_Users with xUserTypeID 2. Each procedure reports its outcome in @xResultID: it starts from
 * a default code and overwrites it when a branch is taken or @@Error is nonzero. The methods share
 * no state, and the Alter01 methods emit the same procedure names as the Create methods, so
 * whichever list runs last defines the procedure.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {

        //fxsp_contact_addresses_domain_fileformat_upd
        public static List<string> Contact_Addresses_Domain_Fileformat_Upd_Create()
        {
            // Returns the batches for fxsp_contact_addresses_domain_fileformat_upd. With
            // @xIncludeSubDomain = 0 it changes @xDomainID and sets @xResultID to 273. Otherwise
            // it takes its domains only from fxtb_Domains_Joints rows whose parent is @xDomainID
            // and leaves 275. In that case @xDomainID itself is changed only if a joint row names
            // it as a child. A nonzero @@Error after the address rewrite gives 274.
            List<string> sqlList = new List<string>();
            // The DROP and the CREATE are separate list entries because CREATE PROCEDURE must be
            // the first statement in its batch, so each string has to run as its own command, in
            // list order.
            sqlList.Add(@"IF OBJECT_ID ('[fxsp_contact_addresses_domain_fileformat_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_contact_addresses_domain_fileformat_upd]");

            // The rewrite takes the text from the first 'FMT' to the end and replaces it with
            // 'FMT=' plus @xValue. For 'a;FMT=PDF' and @xValue 'TIF', CHARINDEX gives 3, the
            // length is 9 - 3 + 1 = 7, and 'FMT=PDF' becomes 'FMT=TIF', giving 'a;FMT=TIF'.
            // Addresses without 'FMT=' are filtered out by the LIKE and left unchanged.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_contact_addresses_domain_fileformat_upd] 
				(
					 @xDomainID bigint 
					,@xValue nvarchar(4000) 
					,@xIncludeSubDomain bit 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 275;

					IF (@xIncludeSubDomain = 0)  
					BEGIN 
						SET @xResultID = 273;
					
						UPDATE [dbo].[fxtb_Domains_Cfg]
						SET xValue = @xValue
						WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
						AND xDomainID = @xDomainID

						UPDATE dbo.fxtb_contact_addresses
						SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
						WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xDomainID = @xDomainID) 
						AND xCanonicalAddress like '%FMT=%'

						IF (@@Error <> 0) 
							SET @xResultID = 274;
					END
					ELSE BEGIN
						SET @xResultID = 275;
					
						UPDATE [dbo].[fxtb_Domains_Cfg]
						SET xValue = @xValue
						WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
						AND xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)

						UPDATE dbo.fxtb_contact_addresses
						SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
						WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)) 
						AND xCanonicalAddress like '%FMT=%'

						IF (@@Error <> 0) 
							SET @xResultID = 274;
					END

				END");

            return sqlList;
        }

        //fxsp_contact_addresses_user_fileformat_upd
        public static List<string> Contact_Addresses_User_Fileformat_Upd_Create()
        {
            // Returns the batches for the per-user counterpart,
            // fxsp_contact_addresses_user_fileformat_upd. It sets the user's config value, then
            // rewrites FMT= in the addresses of contacts whose xUserID is @xUserID, using the same
            // REPLACE expression as the domain procedure. @xResultID is 332, or 333 if @@Error is
            // nonzero after the address rewrite.
            List<string> sqlList = new List<string>();

            // OBJECT_ID with type 'P' yields NULL when no procedure of that name exists, so the
            // DROP is skipped on a database that lacks it, and the pair can be run again without
            // failing.
            sqlList.Add(@"IF OBJECT_ID ('[fxsp_contact_addresses_user_fileformat_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_contact_addresses_user_fileformat_upd]");

            // The user's USER.PREFER.FILE.FORMAT row is updated only if it already exists. No row
            // is inserted.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_contact_addresses_user_fileformat_upd] 
				(
					 @xUserID bigint 
					,@xValue nvarchar(4000) 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 332;

					UPDATE [dbo].[fxtb_Users_Cfg]
					SET xValue = @xValue
					WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
					AND xUserID = @xUserID

					UPDATE dbo.fxtb_contact_addresses
					SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
					WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xUserID = @xUserID) 
					AND xCanonicalAddress like '%FMT=%'

					IF (@@Error <> 0) 
						SET @xResultID = 333;
				END");

            return sqlList;
        }

        //fxsp_Domain_InclUser_Cfg_upd
        public static List<string> Domain_InclUser_Cfg_upd_Alter01()
        {
            // Returns the batches for fxsp_Domain_InclUser_Cfg_upd, which writes the value of any
            // @xConfigID. It always updates the domain's own row. It then updates user rows of the
            // domain, plus users of joined child domains when @xIncludeSubDomain = 1. With the
            // flag it finally updates the child domains' rows. User and child-domain rows are
            // changed only where xIsSet = 0, while the domain's own row is changed whatever its
            // xIsSet.
            List<string> sqlList = new List<string>();
            sqlList.Add(@"IF OBJECT_ID ('[fxsp_Domain_InclUser_Cfg_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_Domain_InclUser_Cfg_upd]");

            // The value is encrypted once, before any update, so the domain row, the user rows and
            // the sub-domain rows all store the same encrypted value.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_Domain_InclUser_Cfg_upd] 
				(
					 @xDomainID bigint 
					,@xConfigID nvarchar(100) 
					,@xValue nvarchar(4000) 
					,@xIncludeSubDomain bit 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 272;

					IF (@xConfigID = N'EMAIL.SEND.AUTH.PWD') begin 
						SET @xValue = dbo.fxfn_Encrypt(@xValue);
					end

					UPDATE dbo.fxtb_Domains_Cfg WITH (ROWLOCK) 
					SET xValue = @xValue 
					WHERE xDomainID = @xDomainID AND xConfigID = @xConfigID; 

					IF (@@Error <> 0) 
						SET @xResultID = 271;

					IF (@xIncludeSubDomain = 0) 
						SET @xResultID = 270;

					UPDATE dbo.fxtb_Users_Cfg WITH (ROWLOCK) 
					SET xValue = @xValue 
					WHERE xUserID IN (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xDomainID = @xDomainID OR (@xIncludeSubDomain = 1 AND xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID))) 
						AND xConfigID = @xConfigID AND xIsSet = 0;		

					IF (@@Error <> 0) 
						SET @xResultID = 271;

					IF (@xIncludeSubDomain = 1) begin 
						UPDATE dbo.fxtb_Domains_Cfg WITH (ROWLOCK) 
						SET xValue = @xValue 
						WHERE xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) 
							AND xConfigID = @xConfigID AND xIsSet = 0; 
	
						IF (@@Error <> 0) 
							SET @xResultID = 271;
					end

				END");

            // Traced outcomes of that procedure: with @xIncludeSubDomain = 1 and no errors,
            // @xResultID stays 272. With 0 and no errors it ends as 270. A nonzero @@Error after
            // the user or child-domain update sets 271.
            return sqlList;
        }

        //fxsp_contact_addresses_domain_fileformat_upd
        public static List<string> Contact_Addresses_Domain_Fileformat_Upd_Alter01()
        {
            // Emits fxsp_contact_addresses_domain_fileformat_upd under the same name as
            // Contact_Addresses_Domain_Fileformat_Upd_Create, so the list run last decides the
            // body the database keeps. The config updates, the result codes and the FMT= rewrite
            // are the same as there, and the domain config row is still set without regard to any
            // contact.
            List<string> sqlList = new List<string>();

            sqlList.Add(@"IF OBJECT_ID ('[fxsp_contact_addresses_domain_fileformat_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_contact_addresses_domain_fileformat_upd]");

            // This version limits both address rewrites to contacts with xIsSelfContact = 1. The
            // Create version changed all contacts in the affected domains.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_contact_addresses_domain_fileformat_upd] 
				(
					 @xDomainID bigint 
					,@xValue nvarchar(4000) 
					,@xIncludeSubDomain bit 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 275;

					IF (@xIncludeSubDomain = 0)  
					BEGIN 
						SET @xResultID = 273;
					
						UPDATE [dbo].[fxtb_Domains_Cfg]
						SET xValue = @xValue
						WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
						AND xDomainID = @xDomainID

						UPDATE dbo.fxtb_contact_addresses
						SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
						WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xIsSelfContact = 1 AND xDomainID = @xDomainID) 
						AND xCanonicalAddress like '%FMT=%'

						IF (@@Error <> 0) 
							SET @xResultID = 274;
					END
					ELSE BEGIN
						SET @xResultID = 275;
					
						UPDATE [dbo].[fxtb_Domains_Cfg]
						SET xValue = @xValue
						WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
						AND xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)

						UPDATE dbo.fxtb_contact_addresses
						SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
						WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xIsSelfContact = 1 AND xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID)) 
						AND xCanonicalAddress like '%FMT=%'

						IF (@@Error <> 0) 
							SET @xResultID = 274;
					END

				END");

            return sqlList;
        }


        //fxsp_contact_addresses_user_fileformat_upd
        public static List<string> Contact_Addresses_User_Fileformat_Upd_Alter01()
        {
            // Emits fxsp_contact_addresses_user_fileformat_upd under the same name as
            // Contact_Addresses_User_Fileformat_Upd_Create, so running this list after that one
            // replaces its body. The user's config row is still set for @xUserID regardless of
            // xIsSelfContact; only the address rewrite is filtered.
            List<string> sqlList = new List<string>();

            sqlList.Add(@"IF OBJECT_ID ('[fxsp_contact_addresses_user_fileformat_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_contact_addresses_user_fileformat_upd]");

            // This version limits the address rewrite to contacts with xIsSelfContact = 1. The
            // Create version of this procedure changed every contact of the user.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_contact_addresses_user_fileformat_upd] 
				(
					 @xUserID bigint 
					,@xValue nvarchar(4000) 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 332;

					UPDATE [dbo].[fxtb_Users_Cfg]
					SET xValue = @xValue
					WHERE xConfigID = 'USER.PREFER.FILE.FORMAT'
					AND xUserID = @xUserID

					UPDATE dbo.fxtb_contact_addresses
					SET xCanonicalAddress = REPLACE(xCanonicalAddress,  SUBSTRING(xCanonicalAddress, Charindex( 'FMT', xCanonicalAddress ), LEN(xCanonicalAddress) - Charindex( 'FMT', xCanonicalAddress ) + 1), 'FMT=' + @xValue) 
					WHERE xContactId IN (Select xContactId FROM [dbo].[fxtb_Contacts] WITH (NOLOCK) WHERE xIsSelfContact = 1 AND xUserID = @xUserID) 
					AND xCanonicalAddress like '%FMT=%'

					IF (@@Error <> 0) 
						SET @xResultID = 333;
				END");

            return sqlList;
        }

        //fxsp_User_Grp_cr Revise 
        public static List<string> User_Grp_cr_Alter01()
        {
            // Returns the batches for fxsp_User_Grp_cr. If no type-2 row has @xGroupName, it takes
            // a new id from dbo.fxsp_Sys_seq_get into @xGroupID and inserts the group row, and
            // @xResultID is 303, or 305 on an insert error. If the name is taken, nothing is
            // inserted and @xGroupID is not assigned. @xResultID is then 309 when a matching group
            // sits in a domain joined under the caller's domain, whose name goes to @xResultName,
            // or 304 otherwise.
            List<string> sqlList = new List<string>();
            // In the name-taken branch, SELECT @xResultName = ... assigns nothing when the join
            // finds no row, so @xResultName keeps the value the caller passed in. The 304 result
            // is therefore reached only when the caller passes NULL.
            sqlList.Add(@"IF OBJECT_ID ('[fxsp_User_Grp_cr]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_User_Grp_cr]");

            // A name that already exists is checked against every domain, but the query is
            // case-sensitive only if the column collation is. The insert stores
            // UPPER(@xGroupName), while the later lookup of the domain name compares the name
            // unchanged.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_User_Grp_cr] 
				( 
					 @xUserID bigint 
					,@xDomainID bigint
					,@xGroupName nvarchar(255) 
					,@xGroupDesc nvarchar(255) 
					,@xGroupID bigint OUTPUT 
					,@xResultID int OUTPUT
					,@xResultName nvarchar(100)  OUTPUT
				) 
				WITH ENCRYPTION AS 
				BEGIN 
					DECLARE @xIsExist bit;
					SET NOCOUNT ON; 
					SET @xIsExist = 0;
					SET @xResultID = 303;

					IF EXISTS (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = @xGroupName AND xUserTypeID = 2)
						SET @xIsExist = 1;
	
					IF (@xIsExist = 0) begin 
						EXECUTE dbo.fxsp_Sys_seq_get 13,1,@xGroupID OUTPUT;

						INSERT INTO fxtb_Users 
						(
							xDomainID
							,xUserID 
							,xUserName
							,xUserPwd 
							,xRoleID 
							,xUserTypeID
							,xIsExternalAuth
							,xIsUserActive
							,xUserCrDate 
							,xSyncObjectID 
							,xDesc
						)
						VALUES 
						(
							@xDomainID 
							,@xGroupID
							,UPPER(@xGroupName)
							,dbo.fxfn_Encrypt(N'group')
							,4 
							,2
							,0
							,1
							,GETUTCDATE()
							,''  
							,ISNULL(@xGroupDesc,'')
						);

						IF (@@ERROR <> 0) 
							SET @xResultID = 305;
					end
					ELSE BEGIN
						DECLARE @xUserDomainID bigint;

						SELECT @xUserDomainID = [xDomainID]
						FROM [dbo].[fxtb_Users] 
						WHERE [xUserID] = @xUserID 

						SELECT @xResultName = [d].[xDomainName]
						FROM [dbo].[fxtb_Users] A
						INNER JOIN fxtb_Domains_Joints AS dj ON A.xDomainID = dj.xJntChildDomainID
						LEFT OUTER JOIN fxtb_Domains AS d ON dj.xJntChildDomainID = d.xDomainID 
						WHERE (dj.xJntParentDomainID = @xUserDomainID) 
						AND [A].[xUserName] = @xGroupName AND [A].[xUserTypeID] = 2
	
						ORDER BY d.xParentDomainID ASC, d.xDomainName ASC;

						IF (@xResultName IS NOT NULL) 
						Begin 
							SET @xResultID = 309;
						END
						ELSE BEGIN
							SET @xResultID = 304;
						END
					END

					RETURN;
				END");

            // @xUserID is read only in the name-taken branch, to find the caller's domain whose
            // joined children are searched for the clashing group.
            return sqlList;
        }

        //fxsp_User_Grp_upd Revise
        public static List<string> User_Grp_upd_Alter01()
        {
            // Returns the batches for fxsp_User_Grp_upd, which renames the group row with xUserID
            // = @xGroupID, replaces its description and moves it to @xDomainID. Unlike
            // fxsp_User_Grp_cr, it stores the new name as given, without UPPER. @xResultID is 322
            // on success and 324 on an update error. When the name is taken it is 329 or 323,
            // chosen as in fxsp_User_Grp_cr by whether @xResultName ends non-NULL.
            List<string> sqlList = new List<string>();

            // SELECT @xIsExist = 1 FROM ... leaves @xIsExist at 0 when no row matches, so a rename
            // to an unused name goes straight to the UPDATE. When the name is unchanged the check
            // is skipped, so saving a group with its own name is not reported as a duplicate of
            // itself.
            sqlList.Add(@"IF OBJECT_ID ('[fxsp_User_Grp_upd]', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_User_Grp_upd]");

            // The duplicate check runs only when the name changes. If @xGroupID has no row,
            // @xPrevGroupName is NULL, the <> comparison is not true, the check is skipped, and
            // the UPDATE affects no rows.
            sqlList.Add(@"CREATE PROCEDURE [dbo].[fxsp_User_Grp_upd]
				( 
					 @xUserID bigint 
					,@xGroupID bigint
					,@xGroupName nvarchar(255)
					,@xGroupDesc nvarchar(255)
					,@xDomainID bigint
					,@xResultID int OUTPUT
					,@xResultName nvarchar(100)  OUTPUT
				) 
				WITH ENCRYPTION AS 
				BEGIN 
					SET NOCOUNT ON;
					DECLARE @xIsExist bit; 
					DECLARE @xPrevGroupName nvarchar(150);
					SET @xIsExist = 0;
					SET @xResultID = 322;

					SELECT @xPrevGroupName = xUserName 
					FROM dbo.fxtb_Users WITH (NOLOCK) 
					WHERE xUserID = @xGroupID;

					IF (@xPrevGroupName <> @xGroupName) begin 
						SELECT @xIsExist = 1 
						FROM dbo.fxtb_Users WITH (NOLOCK) 
						WHERE xUserTypeID = 2 AND xUserName = @xGroupName; 
					end

					IF (@xIsExist = 0) begin 
						UPDATE dbo.fxtb_Users WITH (ROWLOCK) 
							SET xUserName = @xGroupName 
								,xDesc = @xGroupDesc 
								,xDomainID = @xDomainID 
						WHERE xUserID = @xGroupID;

						IF (@@ERROR <> 0) 
							SET @xResultID = 324;
					end 
					ELSE BEGIN
						DECLARE @xUserDomainID bigint;

						SELECT @xUserDomainID = [xDomainID]
						FROM [dbo].[fxtb_Users] 
						WHERE [xUserID] = @xUserID 

						SELECT @xResultName = [d].[xDomainName]
						FROM [dbo].[fxtb_Users] A
						INNER JOIN fxtb_Domains_Joints AS dj ON A.xDomainID = dj.xJntChildDomainID
						LEFT OUTER JOIN fxtb_Domains AS d ON dj.xJntChildDomainID = d.xDomainID 
						WHERE (dj.xJntParentDomainID = @xUserDomainID) 
						AND [A].[xUserName] = @xGroupName AND [A].[xUserTypeID] = 2
						ORDER BY d.xParentDomainID ASC, d.xDomainName ASC;

						IF (@xResultName IS NOT NULL) 
						Begin 
							SET @xResultID = 329;
						END
						ELSE BEGIN
							SET @xResultID = 323;
						END
					END
					RETURN;
				END");

            return sqlList;
        }
    }
}
