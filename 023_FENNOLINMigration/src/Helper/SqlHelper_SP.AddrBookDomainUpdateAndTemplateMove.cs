/*
 * Produces T-SQL batches that replace SQL Server stored procedures: two alternative definitions of
 * the address-book update procedure, which differ in when a name shared across domains blocks the
 * save, and one definition of the template move procedure. Each method builds a new list holding a
 * conditional DROP batch followed by a CREATE PROCEDURE batch, and the methods share no state. The
 * batches must run in list order and as separate batches, because CREATE PROCEDURE has to be the
 * first statement of its batch.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Builds the first variant of the address-book update procedure, in which a name occurring
        /// two or more times in the whole table blocks every update, whether or not the domain
        /// changes.
        /// </summary>
        public static List<string> ContactAddrBookDmUpd_Alter1()
        {
            try
            {
                var list = new List<string>();

                // Dropping only when OBJECT_ID finds the procedure lets the script run whether or
                // not the procedure already exists.
                list.Add(@"IF OBJECT_ID ( 'fxsp_Contact_AddrBook_Dm_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] ");

                // The result stays 202 unless the save is refused with 203. It is refused when
                // another book in the target domain already has the name, or when the name appears
                // two or more times across all domains. For example, book 5 already named Sales in
                // domain 3, with another Sales in domain 4, gets 203 even when saved unchanged
                // into domain 3. The connection string is stored through dbo.fxfn_encrypt, and
                // WITH ENCRYPTION hides the procedure text in the catalog.
                list.Add(@"CREATE PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] (
	            @xAddrBookID INT
	            ,@xDomainID BIGINT
	            ,@xAddrBookName NVARCHAR(100)
	            ,@xAddrBookDesc NVARCHAR(100)
	            ,@xVisibilityID INT
	            ,@xIsAddrBookExt BIT
	            ,@xAddrBookConnTypeID INT
	            ,@xAddrBookConnStr NVARCHAR(1000)
	            ,@xQueryExpr NVARCHAR(3000)
	            ,@xResultID INT OUTPUT
	            )
	            WITH ENCRYPTION
            AS
            BEGIN
	            SET NOCOUNT ON;

	            DECLARE @xIsAddrBookNameExist BIT;
	            DECLARE @xIsOrigin BIT;
	            DECLARE @xAllowMove BIT;
                DECLARE @xCount INT;

	            SET @xResultID = 202;
	            SET @xIsAddrBookNameExist = 0;
	            SET @xIsOrigin = 0;
	            SET @xAllowMove = 0;
                SET @xCount = 0;

	            IF EXISTS (
			            SELECT *
			            FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
			            WHERE a.xAddrBookName = @xAddrBookName
				            AND a.xDomainID = @xDomainID
			            )
		            SET @xIsAddrBookNameExist = 1;

	            IF (@xIsAddrBookNameExist = 1)
	            BEGIN
		            SELECT @xIsOrigin = 1
		            FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK)
		            WHERE xAddrBookID = @xAddrBookID
			            AND xAddrBookName = @xAddrBookName;
	            END

                BEGIN
		            SELECT @xCount = COUNT(*)
				    FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
				    WHERE a.xAddrBookName = @xAddrBookName;
                END
				            
				IF(@xCount < 2)
				    SET @xAllowMove = 1;

	            IF (@xIsAddrBookNameExist = 1
			            AND @xIsOrigin = 0)
	                    BEGIN
		                    SET @xResultID = 203;
	                    END
	            ELSE 
                    IF (@xAllowMove = 0)
			            BEGIN
			            SET @xResultID = 203;
			            END
		            ELSE
	                    BEGIN
		                    UPDATE dbo.fxtb_Contact_AddrBooks
		                    WITH (ROWLOCK)

		                    SET xDomainID = @xDomainID
			                    ,xAddrBookName = @xAddrBookName
			                    ,xAddrBookDesc = @xAddrBookDesc
			                    ,xVisibilityID = @xVisibilityID
			                    ,xIsAddrBookExt = @xIsAddrBookExt
			                    ,xAddrBookConnTypeID = @xAddrBookConnTypeID
			                    ,xAddrBookConnString = dbo.fxfn_encrypt(@xAddrBookConnStr)
			                    ,xQueryExpr = @xQueryExpr
		                    WHERE xAddrBookID = @xAddrBookID;
	                    END
	            RETURN;
            END");

                return list;
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so this catch passes every
                // exception on unchanged.
                throw;
            }
        }

        /// <summary>
        /// Builds a second variant under the same procedure name, so whichever variant runs last is
        /// the definition left in place.
        /// </summary>
        public static List<string> ContactAddrBookDmUpd_Alter2()
        {
            try
            {
                var list = new List<string>();

                list.Add(@"IF OBJECT_ID ( 'fxsp_Contact_AddrBook_Dm_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] ");

                // @xTargetDomain is set only when the new name already exists in the target domain
                // and this book itself carries that name; it then holds the book's current domain,
                // and otherwise it stays 0, so the cross-domain count runs. When it equals
                // @xDomainID, the count is skipped, @xCount stays 0 and the save goes through. For
                // example, book 5 named Sales in domain 3, with another Sales in domain 4, saved
                // into domain 3: 3 equals 3, so the row is updated with result 202, where the
                // first variant returned 203. The IF (@xCount < 2) check sits after the
                // BEGIN...END block, not inside it.
                list.Add(@"CREATE PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] (
	            @xAddrBookID INT
	            ,@xDomainID BIGINT
	            ,@xAddrBookName NVARCHAR(100)
	            ,@xAddrBookDesc NVARCHAR(100)
	            ,@xVisibilityID INT
	            ,@xIsAddrBookExt BIT
	            ,@xAddrBookConnTypeID INT
	            ,@xAddrBookConnStr NVARCHAR(1000)
	            ,@xQueryExpr NVARCHAR(3000)
	            ,@xResultID INT OUTPUT
	            )
	            WITH ENCRYPTION
            AS
            BEGIN
	            SET NOCOUNT ON;

	            DECLARE @xIsAddrBookNameExist BIT;
	            DECLARE @xIsOrigin BIT;
	            DECLARE @xAllowMove BIT;
                DECLARE @xCount INT;
				DECLARE @xTargetDomain BIGINT;

	            SET @xResultID = 202;
	            SET @xIsAddrBookNameExist = 0;
	            SET @xIsOrigin = 0;
	            SET @xAllowMove = 0;
                SET @xCount = 0;
				SET @xTargetDomain = 0;

	            IF EXISTS (
			            SELECT *
			            FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
			            WHERE a.xAddrBookName = @xAddrBookName
				            AND a.xDomainID = @xDomainID
			            )
		            SET @xIsAddrBookNameExist = 1;

	            IF (@xIsAddrBookNameExist = 1)
	            BEGIN
		            SELECT @xTargetDomain = xDomainID
		            FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK)
		            WHERE xAddrBookID = @xAddrBookID
			            AND xAddrBookName = @xAddrBookName;

					SELECT @xIsOrigin = 1
		            FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK)
		            WHERE xAddrBookID = @xAddrBookID
			            AND xAddrBookName = @xAddrBookName;
	            END

				-- Indicate Move Action
				IF(@xTargetDomain <> @xDomainID)
					BEGIN
						SELECT @xCount = COUNT(*)
						FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
						WHERE a.xAddrBookName = @xAddrBookName;
					END
				            
					IF(@xCount < 2)
						SET @xAllowMove = 1;

	            IF (@xIsAddrBookNameExist = 1
			            AND @xIsOrigin = 0)
	                    BEGIN
		                    SET @xResultID = 203;
	                    END
	            ELSE 				
					IF(@xAllowMove = 0 AND (@xTargetDomain <> @xDomainID))
			            BEGIN
			            SET @xResultID = 203;
			            END
					ELSE
	                    BEGIN
		                    UPDATE dbo.fxtb_Contact_AddrBooks
		                    WITH (ROWLOCK)

		                    SET xDomainID = @xDomainID
			                    ,xAddrBookName = @xAddrBookName
			                    ,xAddrBookDesc = @xAddrBookDesc
			                    ,xVisibilityID = @xVisibilityID
			                    ,xIsAddrBookExt = @xIsAddrBookExt
			                    ,xAddrBookConnTypeID = @xAddrBookConnTypeID
			                    ,xAddrBookConnString = dbo.fxfn_encrypt(@xAddrBookConnStr)
			                    ,xQueryExpr = @xQueryExpr
		                    WHERE xAddrBookID = @xAddrBookID;
	                    END
	            RETURN;
            END");

                return list;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the template move procedure, which reassigns a template's domain unless its name
        /// is shared with another template.
        /// </summary>
        public static List<string> TemplateMove_Alter()
        {
            try
            {
                var list = new List<string>();

                list.Add(@"IF OBJECT_ID ( 'fxsp_Template_mov', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Template_mov] ");

                // 958 is the starting result. 951 means the name occurs more than once anywhere in
                // the table, so nothing moves. 959 is set if @@ERROR is nonzero after the move
                // block. Here @xAllowMove = 1 marks the blocked case. An unknown template ID
                // leaves @xTemplateName NULL, so the count is 0, the UPDATE matches no rows and
                // the result stays 958.
                list.Add(@"CREATE PROCEDURE [dbo].[fxsp_Template_mov] (
	            @xTemplateID BIGINT
	            ,@xMoveToDomainID BIGINT
	            ,@xResultID INT OUTPUT
	            )
	            WITH ENCRYPTION
                AS
                BEGIN
	            SET NOCOUNT ON;

	            DECLARE @xAllowMove BIT;
	            DECLARE @xCount INT;
	            DECLARE @xTemplateName NVARCHAR(50);

	            SET @xResultID = 958;
	            SET @xCount = 0;
                SET @xAllowMove = 0;

	            -- Check template name at other domain
	            BEGIN
		            SELECT @xTemplateName = xTemplateName 
		            FROM dbo.fxtb_Templates WITH (NOLOCK)
		            WHERE xTemplateID = @xTemplateID

		            SELECT @xCount = COUNT(xTemplateName)
		            FROM dbo.fxtb_Templates WITH (NOLOCK)
		            WHERE xTemplateName = @xTemplateName
	            END

	            IF (@xCount > 1)
		            SET @xAllowMove = 1;

	            IF (@xAllowMove = 0)
		            BEGIN
			            UPDATE dbo.fxtb_Templates
			            WITH (ROWLOCK)

			            SET xDomainID = @xMoveToDomainID
			            WHERE xTemplateID = @xTemplateID;
		            END
	            ELSE
		            BEGIN
			            SET @xResultID = 951
		            END

	            IF (@@ERROR <> 0)
		            SET @xResultID = 959;
	
	            RETURN;
                END");

                return list;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
