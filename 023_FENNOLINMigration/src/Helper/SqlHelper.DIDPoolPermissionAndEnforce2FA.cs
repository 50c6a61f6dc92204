/*
 * Supplies SQL Server migration scripts as plain strings. Each method only builds and returns its
 * text and touches no database, so executing it is left to the caller. The scripts create tables
 * for a DID number pool, fax numbers, pool settings, permission profiles and template custom
 * headers. They also seed action-trail reference rows and per-domain 2FA configuration rows, and
 * adjust existing storage and agent-result rows. Most scripts guard themselves with IF NOT EXISTS,
 * IF EXISTS or a NOT IN filter, so a second run leaves data unchanged; the permission tables and
 * the two plain UPDATEs carry no guard. Where a method returns several scripts, a later one may
 * need an object an earlier one creates, so list order matters.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        /// <summary>
        /// get script data
        /// </summary>
        public static List<string> ActionTrail_Refs_DomainApplyAllContact_Seed()
        {
            // Five separate guarded inserts, each keyed on its own xActionID, so one row that
            // already exists is skipped without blocking the others. IDs 273, 274 and 275 are in
            // the Domain group and 332 and 333 in the User group. xAnyError is 1 only on the two
            // failure rows, 274 and 333.
            return new List<string>()
            {
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 273)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (273, 0, N'Domain', N'Update Domain Contact File Format', N'Successful. Exclude sub domain user contact file format.', N'', N'', 503)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 274)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (274, 1, N'Domain', N'Update Domain Contact File Format', N'Failed. System internal error.', N'Failed to update domain user contact file format due to internal error in SP.', N'', 503)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 275)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (275, 0, N'Domain', N'Update Domain & Sub Domain Contact File Format', N'Successful. Including sub domain user contact file format.', N'', N'', 503)
                END",

                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 332)
                BEGIN

                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (332, 0, N'User', N'Update User Contact File Format', N'Successful.', N'', N'', 502)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 333)
                BEGIN

                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (333, 1, N'User', N'Update User Contact File Format', N'Failed. System internal error.', N'Failed to update user contact file format in SP.', N'', 502)
                END"
            };
        }

        /// <summary>
        /// Returns one UPDATE with no existence guard. Because it writes a constant, running it
        /// again gives the same result.
        /// </summary>
        public static string Storage_TempFolder_Set_Encrypted_False_Seed()
        {
            // Only storage row 107 is matched; if no row has that ID, the statement affects zero
            // rows and raises no error, and other columns of the row are left as they are.
            return @"UPDATE  [dbo].[fxtb_Storage] SET xIsEncrypted = 0 WHERE xStorageId = 107;";
        }

        /// <summary>
        /// Seeds failure reference row 309 for creating a user group whose name is already taken.
        /// </summary>
        public static string ActionTrail_Refs_Create_User_Group_Failed_Seed()
        {
            // The message holds the literal text [{0}]. This verbatim string is returned without
            // any string.Format call, so the braces reach xActionMessage exactly as written. The
            // values use non-Unicode literals, unlike the N'' literals in the list-based seeds.
            return @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 309)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs]
                       ([xActionID]
                       ,[xAnyError]
                       ,[xActionGrp]
                       ,[xActionTitle]
                       ,[xActionMessage]
                       ,[xActionDesc]
                       ,[xNoteTempl]
                       ,[xActionSourceType])
                    VALUES
                       (309
                       ,1
                       ,'User'
                       ,'Create User Group'
                       ,'Failed. Group name already exist in [{0}].'
                       ,'Failed to create User Group due to duplicate group name.'
                       ,''
                       ,502)
                END";
        }

        /// <summary>
        /// Seeds failure reference row 329, the update-path counterpart of row 309.
        /// </summary>
        public static string ActionTrail_Refs_Update_User_Group_Failed_Seed()
        {
            // The message text matches row 309 word for word, placeholder included, while
            // xActionDesc differs. The guard checks only xActionID, so an existing row 329 with
            // other text is kept, not overwritten.
            return @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 329)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs]
                           ([xActionID]
                           ,[xAnyError]
                           ,[xActionGrp]
                           ,[xActionTitle]
                           ,[xActionMessage]
                           ,[xActionDesc]
                           ,[xNoteTempl]
                           ,[xActionSourceType])
                     VALUES
                           (329
                           ,1
                           ,'User'
                           ,'Update User Group'
                           ,'Failed. Group name already exist in [{0}].'
                           ,'Failed due to duplicate user group name.'
                           ,''
                           ,502)
                END";
        }

        /// <summary>
        /// Builds three scripts in order: create fxtb_DIDPool, create fxtb_FaxNumbers, then seed
        /// action-trail rows 7022 to 7029.
        /// </summary>
        public static List<string> CreateTable_DIDPool()
        {
            // A table counts as present only when OBJECT_ID finds it and sys.objects lists it with
            // type U, a user table. Neither table declares a primary or foreign key, so
            // fxtb_FaxNumbers.xDIDPoolID is a plain bigint the database does not tie to
            // fxtb_DIDPool.xID. The seed guard uses IN over all eight IDs, so it is all or
            // nothing: if only 7024 already exists, none of 7022 through 7029 is inserted.
            return new List<string>()
            {
                @"IF NOT EXISTS (SELECT 1 FROM sys.objects 
                              WHERE object_id = OBJECT_ID(N'[dbo].[fxtb_DIDPool]') AND type in (N'U'))
                              BEGIN
                                CREATE TABLE [dbo].[fxtb_DIDPool](
	                                [xID] [bigint] IDENTITY(1,1) NOT NULL,
	                                [xDIDNumber] [varchar](25) NOT NULL,
	                                [xCountryCode] [varchar](3) NOT NULL,
	                                [xDomainID] [bigint] NULL,
	                                [xCrDate] [datetime] NULL
                                ) ON [PRIMARY]
                            END",
                @"
                            IF NOT EXISTS (SELECT 1 FROM sys.objects 
                              WHERE object_id = OBJECT_ID(N'[dbo].[fxtb_FaxNumbers]') AND type in (N'U'))
                              BEGIN
                                CREATE TABLE [dbo].[fxtb_FaxNumbers](
	                                [xID] [bigint] IDENTITY(1,1) NOT NULL,
	                                [xDIDPoolID] [bigint] NOT NULL,
	                                [xAssigneeType] [int] NOT NULL DEFAULT(0),
	                                [xAssignee] [bigint] NOT NULL,
	                                [xInboundRouteID] [int] NOT NULL,
                                ) ON [PRIMARY]
                            END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID IN (7022, 7023, 7024, 7025, 7026, 7027, 7028, 7029))
                        BEGIN
	                        INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
	                        VALUES 
	                        (7022, 0, N'System', N'Create DID Number', N'Successful.', N'', N'', 529),
	                        (7023, 1, N'System', N'Create DID Number', N'Failed. System internal error.', N'Failed to create DID number in SP.', N'', 529),
	                        (7024, 0, N'System', N'Update DID Number', N'Successful.', N'', N'', 529),
	                        (7025, 1, N'System', N'Update DID Number', N'Failed. System internal error.', N'Failed to update DID number in SP.', N'', 529),
	                        (7026, 1, N'System', N'Create DID Number', N'Failed. DID number already exists.', N'Failed to create DID number in SP due to duplicate DID number.', N'', 529),
	                        (7027, 1, N'System', N'Update DID Number', N'Failed. DID number already exists.', N'Failed to update DID number in SP due to duplicate DID number.', N'', 529),
	                        (7028, 0, N'System', N'Remove DID Number', N'Successful.', N'', N'', 529),
	                        (7029, 1, N'System', N'Remove DID Number', N'Failed. System internal error.', N'Failed to remove DID number in SP.', N'', 529)
                        END",
            };
        }

        /// <summary>
        /// Creates no fax-number table. Instead it seeds action-trail rows 7030 to 7033, creates
        /// fxtb_DIDPool_Settings, then seeds a PrefixRule row for pool ID 0.
        /// </summary>
        public static List<string> CreateTable_FaxNumbers()
        {
            // The settings insert must stay after the CREATE TABLE in this list; on a database
            // without fxtb_DIDPool_Settings it fails if run first. Its guard matches xDIDPoolID
            // and xKey together, so the pair (0, PrefixRule) is inserted at most once, with an
            // empty value. The action-trail insert uses the same all-or-nothing IN guard: any
            // existing ID among 7030 to 7033 skips all four.
            return new List<string>()
            {
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID IN (7030, 7031, 7032, 7033))
                BEGIN
	                INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
	                VALUES 
	                (7030, 0, N'System', N'Assign/Unassign Fax Number', N'Successful.', N'', N'', 529),
	                (7031, 1, N'System', N'Assign/Unassign Fax Number', N'Failed. System internal error.', N'Failed to assign/unassign Fax Number in SP.', N'', 529),
	                (7032, 0, N'System', N'Unassign Fax Number (Inboute Route Delete)', N'Successful.', N'', N'', 529),
	                (7033, 1, N'System', N'Unassign Fax Number (Inboute Route Delete)', N'Failed. System internal error.', N'Failed to assign/unassign Fax Number (Inboute Route Delete) in SP.', N'', 529)
                END",
                @"IF NOT EXISTS (SELECT 1 FROM sys.objects 
                              WHERE object_id = OBJECT_ID(N'[dbo].[fxtb_DIDPool_Settings]') AND type in (N'U'))
                              BEGIN
                CREATE TABLE [dbo].[fxtb_DIDPool_Settings](
	                [xID] [bigint] IDENTITY(1,1) NOT NULL,
	                [xDIDPoolID] [bigint] NULL,
	                [xKey] [varchar](250) NULL,
	                [xValue] [varchar](250) NULL
                ) ON [PRIMARY]
                            END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_DIDPool_Settings] WITH(NOLOCK) WHERE xDIDPoolID = 0 AND xKey = 'PrefixRule')
                BEGIN
	                INSERT INTO [dbo].[fxtb_DIDPool_Settings] (xDIDPoolID, xKey, xValue)
	                VALUES (0, 'PrefixRule', '')
                END"
            };
        }

        /// <summary>
        /// Adds a PrefixRuleDigits row for pool ID 0, so it depends on fxtb_DIDPool_Settings, which
        /// the CreateTable_FaxNumbers scripts create.
        /// </summary>
        public static string DIDPoolSettings_Seed()
        {
            // The guard checks the pool ID and key pair as in the PrefixRule seed. The value is an
            // empty string, not NULL, even though xValue allows NULL.
            return @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_DIDPool_Settings] WITH(NOLOCK) WHERE xDIDPoolID = 0 AND xKey = 'PrefixRuleDigits')
                BEGIN
	                INSERT INTO [dbo].[fxtb_DIDPool_Settings] (xDIDPoolID, xKey, xValue)
	                VALUES (0, 'PrefixRuleDigits', '')
                END";
        }

        /// <summary>
        /// Adds an IBPriority row for pool ID 0 and, like DIDPoolSettings_Seed, needs
        /// fxtb_DIDPool_Settings to exist first.
        /// </summary>
        public static string DIDPoolSettings_Seed02()
        {
            // xValue is varchar(250), so 100 is stored as the text '100'; any numeric comparison
            // has to convert it.
            return @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_DIDPool_Settings] WITH(NOLOCK) WHERE xDIDPoolID = 0 AND xKey = 'IBPriority')
                BEGIN
	                INSERT INTO [dbo].[fxtb_DIDPool_Settings] (xDIDPoolID, xKey, xValue)
	                VALUES (0, 'IBPriority', '100')
                END";
        }

        /// <summary>
        /// Seeds success reference row 843 for deleting an external authentication profile in the
        /// Domain group.
        /// </summary>
        public static string ActionTrail_Refs_Delete_External_Profile_Success_Seed()
        {
            // Unlike the other action-trail guards, this existence check has no NOLOCK hint and
            // names the table without brackets; its effect is the same single-ID skip.
            return @"IF NOT EXISTS(SELECT 1 FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = 843)
                    BEGIN
                        INSERT INTO dbo.fxtb_ActionTrail_Refs(xActionID, xAnyError, xActionGrp, xActionTitle, xActionMessage, xActionDesc, xNoteTempl, xActionSourceType)
                            VALUES (843, 0, 'Domain', 'Delete External Authentication Profile', 'Successful.', '', '', 503)
                    END";
        }

        /// <summary>
        /// Seeds failure reference row 844, the pair of row 843.
        /// </summary>
        public static string ActionTrail_Refs_Delete_External_Profile_Failed_Seed()
        {
            // xAnyError is 1 here, while xActionDesc is empty, unlike most failure rows in this
            // class, which carry a description.
            return @"IF NOT EXISTS(SELECT 1 FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = 844)
                    BEGIN
                        INSERT INTO dbo.fxtb_ActionTrail_Refs(xActionID, xAnyError, xActionGrp, xActionTitle, xActionMessage, xActionDesc, xNoteTempl, xActionSourceType)
                            VALUES (844, 1, 'Domain', 'Delete External Authentication Profile', 'Failed. System internal error.', '', '', 503)
                    END";
        }

        /// <summary>
        /// Returns three CREATE TABLE statements with no existence guard, so each one fails if its
        /// table already exists. They may run only once, or after the caller has checked.
        /// </summary>
        public static string[] PermissionTableStructure()
        {
            // Each table is keyed by an nvarchar(128) Id with a clustered primary key. ProfileId,
            // ItemId, DomainId's partner columns and UserId are not declared as foreign keys, so
            // items, profiles and user-profile links are joined only by matching values; ProfileId
            // and UserId are nvarchar(max) while the Id they refer to is nvarchar(128). CanRead
            // and CanWrite are NOT NULL with no default, so every insert into
            // fxtb_Permission_Items must supply both.
            return new string[] {
                @"CREATE TABLE [dbo].[fxtb_Permission_Items](
	                [Id] [nvarchar](128) NOT NULL,
	                [ProfileId] [nvarchar](max) NULL,
	                [ItemId] [nvarchar](max) NULL,
	                [CanRead] [bit] NOT NULL,
	                [CanWrite] [bit] NOT NULL,
                CONSTRAINT [PK_dbo.fxtb_Permission_Items] PRIMARY KEY CLUSTERED 
                    (
	                    [Id] ASC
                    ) 
                ) ON [PRIMARY]",
                @"CREATE TABLE [dbo].[fxtb_Permission_Profiles](
	                [Id] [nvarchar](128) NOT NULL,
	                [DomainId] [bigint] NOT NULL,
	                [Name] [nvarchar](max) NULL,
	                [Description] [nvarchar](max) NULL,
                CONSTRAINT [PK_dbo.fxtb_Permission_Profiles] PRIMARY KEY CLUSTERED 
                    (
	                    [Id] ASC
                    )
                ) ON [PRIMARY]",
                @"CREATE TABLE [dbo].[fxtb_Permission_UserProfiles](
	                [Id] [nvarchar](128) NOT NULL,
	                [UserId] [nvarchar](max) NULL,
	                [ProfileId] [nvarchar](max) NULL,
                CONSTRAINT [PK_dbo.fxtb_Permission_UserProfiles] PRIMARY KEY CLUSTERED 
                    (
	                    [Id] ASC
                    )
                ) ON [PRIMARY]"
            };
        }

        /// <summary>
        /// Builds three scripts in order: create fxtb_CustomHeader, seed action-trail rows 7034 to
        /// 7039, then give every existing template an empty httpHeaders component.
        /// </summary>
        public static List<string> CreateTable_CustomHeader_And_Seed_ActionTrail_PatchInitialRecord()
        {
            // The first two scripts follow the same patterns as above: a type U table check and an
            // all-or-nothing IN guard over six IDs. The third script collects into
            // #TempTemplateIDs each template that has no component with xAddressTypeID 3,
            // xComptSeq 13 and xUsageRef httpHeaders; the unqualified columns in the subquery
            // resolve to t2. GROUP BY leaves one row per template, even when the template has many
            // components. For example, a template with five components and no httpHeaders row gets
            // exactly one new row (3, 13, httpHeaders, TXT, empty data, flag 0). A template that
            // already has one is skipped, so running the script again adds nothing. The temp table
            // is dropped at the end of the same batch.
            return new List<string>()
            {
                @"IF NOT EXISTS (SELECT 1 FROM sys.objects 
                              WHERE object_id = OBJECT_ID(N'[dbo].[fxtb_CustomHeader]') AND type in (N'U'))
                              BEGIN
                                CREATE TABLE [dbo].[fxtb_CustomHeader](
	                                [xID] [bigint] IDENTITY(1,1) NOT NULL,
	                                [xTemplateID] [bigint] NOT NULL,
	                                [xKey] [varchar](4000),
	                                [xValue] [varchar](4000)
                                ) ON [PRIMARY]
                            END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID IN (7034, 7035, 7036, 7037, 7038, 7039))
						BEGIN
							INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
							VALUES 
							(7034, 0, N'System', N'Create Template HTTP Header', N'Successful.', N'', N'', 522),
							(7035, 1, N'System', N'Create Template HTTP Header', N'Failed. System internal error.', N'Failed to create Template HTTP Header in SP.', N'', 522),
							(7036, 0, N'System', N'Update Template HTTP Header', N'Successful.', N'', N'', 522),
							(7037, 1, N'System', N'Update Template HTTP Header', N'Failed. System internal error.', N'Failed to update Template HTTP Header in SP.', N'', 522),
							(7038, 0, N'System', N'Remove Template HTTP Header', N'Successful.', N'', N'', 522),
							(7039, 1, N'System', N'Remove Template HTTP Header', N'Failed. System internal error.', N'Failed to remove Template HTTP Header in SP.', N'', 522)
						END",

                        @"SELECT xTemplateID
                        INTO #TempTemplateIDs
                        FROM fxtb_Templates_Raw_Compts t1 WITH(NOLOCK)
                        WHERE NOT EXISTS(
	                        SELECT 1 FROM fxtb_Templates_Raw_Compts t2 WITH(NOLOCK)
	                        WHERE t1.xTemplateID = t2.xTemplateID
		                        AND xAddressTypeID = 3 AND xComptSeq = 13 AND xUsageRef = N'httpHeaders')
                        GROUP BY xTemplateID
 
                        INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) 
                        SELECT xTemplateID,3,13,N'httpHeaders',N'TXT',N'',0 FROM #TempTemplateIDs

                        DROP TABLE #TempTemplateIDs"
            };
        }

        /// <summary>
        /// Returns one UPDATE with no existence guard; rerunning it leaves the same result.
        /// </summary>
        public static string Agents_Results_Update_NoChannelsAvailable_Seed()
        {
            // Every row named NoChannelsAvailable is set to xIsContinue 1 whatever its
            // xAgentResultID, and no matching row means zero rows changed.
            return @"Update fxtb_Agents_Results 
                        SET xIsContinue = 1
                        WHERE xResultName = 'NoChannelsAvailable'";
        }

        /// <summary>
        /// Renumbers existing agent results and replaces NetworkDisconnect with a new set of
        /// results. Each of its two blocks is guarded by a marker row so that the whole script can
        /// run more than once.
        /// </summary>
        public static string Agents_Results_Update_NewChannel_Seed()
        {
            // The first block runs only while OK still has ID 1, and then shifts every ID below 25
            // down by one, so OK moves to 0 and an old 24 moves to 23; ID 25 is untouched because
            // the test is strict. The second block runs only while NetworkDisconnect sits at 25.
            // It deletes that row and inserts 24 to 28, which fill the slot freed by the shift,
            // plus 100 to 109. On a second run OK is at 0 and NetworkDisconnect is gone, so both
            // blocks are skipped. If the first block had not run, the insert of 24 could collide
            // with an existing 24.
            return @"IF EXISTS(Select 1 from fxtb_Agents_Results
                    WHERE xResultName = 'OK' AND xAgentResultID = 1)
                    BEGIN
	                    Update fxtb_Agents_Results
	                    Set xAgentResultID = xAgentResultID - 1
	                    WHERE xAgentResultID < 25
                    END

                    IF EXISTS(Select 1 from fxtb_Agents_Results
                    WHERE xResultName = 'NetworkDisconnect' AND xAgentResultID = 25)
                    BEGIN
	                    DELETE from fxtb_Agents_Results
	                    WHERE xResultName = 'NetworkDisconnect' AND xAgentResultID = 25
	
	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(24, 'CallBlocked', 1, 2, 'Call blocked', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(25, 'DestinationBlackListed', 1, 2, 'Destination blackListed', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(26, 'RemoteDisconnect', 1, 2, 'Remote disconnect', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(27, 'NegotiationError', 0, 2, 'Negotiation error', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(28, 'TrainingError', 0, 2, 'Training error', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(100, 'Unauthorized', 0, 2, 'Unauthorized', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(101, 'InvalidParameter', 0, 2, 'Invalid parameter', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(102, 'NotImplemented', 0, 2, 'Not implemented', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(103, 'ItemNotFound', 0, 2, 'Item not found', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(104, 'EncryptionDisabled', 1, 2, 'Encryption disabled', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(105, 'EncryptionRequired', 1, 2, 'Encryption required', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(106, 'DecryptFailure', 1, 2, 'Decrypt failure', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(107, 'DocumentRejected', 0, 2, 'Document rejected', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(108, 'DocumentNotSupported', 0, 2, 'Document not supported', NULL, NULL)

	                    INSERT INTO [dbo].[fxtb_Agents_Results] ([xAgentResultID],[xResultName],[xIsContinue],[xAddressTypeID],[xDesc],[xResultType],[xResultContext])
		                    VALUES(109, 'DocumentTooLarge', 0, 2, 'Document too large', NULL, NULL)

                    END";
        }

        /// <summary>
        /// Two separate guarded inserts for action IDs 7040 and 7041 in the Message group, a
        /// success and a failure pair for resetting a message to render.
        /// </summary>
        public static List<string> ActionTrail_Refs_Create_ResetToRenderQueue_Seed()
        {
            // Each element checks only its own ID, so a database that already has 7040 still gets
            // 7041. The failure row carries xAnyError 1 and a description, while the success row
            // leaves both text fields empty.
            return new List<string>()
            {
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 7040)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs]
                       ([xActionID]
                       ,[xAnyError]
                       ,[xActionGrp]
                       ,[xActionTitle]
                       ,[xActionMessage]
                       ,[xActionDesc]
                       ,[xNoteTempl]
                       ,[xActionSourceType])
                    VALUES
                       (7040
                       ,0
                       ,'Message'
                       ,'Reset to Render'
                       ,'Successful.'
                       ,''
                       ,''
                       ,501)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 7041)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs]
                       ([xActionID]
                       ,[xAnyError]
                       ,[xActionGrp]
                       ,[xActionTitle]
                       ,[xActionMessage]
                       ,[xActionDesc]
                       ,[xNoteTempl]
                       ,[xActionSourceType])
                    VALUES
                       (7041
                       ,1
                       ,'Message'
                       ,'Reset to Render'
                       ,'Failed. System internal error.'
                       ,'Failed to Update message back to Render.'
                       ,''
                       ,501)
                END"
            };
        }

        /// <summary>
        /// Adds a DOMAIN.ENFORCE2FA row for each domain that is missing one.
        /// </summary>
        public static string Domains_Cfg_Domain_Enforce2FA_Records()
        {
            // The SELECT reads fxtb_Domains_Cfg itself, so only domains that already have at least
            // one config row are covered. GROUP BY gives one insert per domain: a domain with
            // twelve config rows and no ENFORCE2FA row gets exactly one new row with xIsSet 0 and
            // value '0'. Domains that already have the key are filtered out by NOT IN, which makes
            // a second run add nothing.
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                SELECT xDomainID, N'DOMAIN.ENFORCE2FA', 0, N'0', 0, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'DOMAIN.ENFORCE2FA')
                GROUP BY xDomainID;";
        }

        /// <summary>
        /// Adds a DOMAIN.ENFORCE2FA.PROVIDER row for each domain that is missing one, with the same
        /// source and filter as the ENFORCE2FA script.
        /// </summary>
        public static string Domains_Cfg_Domain_Enforce2FAProvider_Records()
        {
            // Works like Domains_Cfg_Domain_Enforce2FA_Records, except xValue is NULL instead of
            // '0'. The two scripts are independent, so a domain can gain either key without the
            // other.
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                SELECT xDomainID, N'DOMAIN.ENFORCE2FA.PROVIDER', 0, null, 0, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'DOMAIN.ENFORCE2FA.PROVIDER')
                GROUP BY xDomainID;";
        }

        /// <summary>
        /// Six separate guarded inserts for the 2FA apply-to-users action codes. IDs 276 to 279 are
        /// in the Domain group and cover the domain-only and domain-plus-sub-domain variants; 334
        /// and 335 are in the User group.
        /// </summary>
        public static List<string> ActionTrail_Refs_DomainApplyAllUser_Enforce2fa_Seed()
        {
            // As in the contact-file-format seed, success rows leave xActionDesc empty and failure
            // rows 277, 279 and 335 set xAnyError 1 with a description. Each guard tests a single
            // ID, so a partly seeded database is completed and not skipped.
            return new List<string>()
            {
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 276)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (276, 0, N'Domain', N'Update Domain User Enable 2FA', N'Successful. Exclude sub domain user.', N'', N'', 503)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 277)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (277, 1, N'Domain', N'Update Domain User Enable 2FA', N'Failed. System internal error.', N'Failed to update domain user due to internal error in SP.', N'', 503)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 278)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (278, 0, N'Domain', N'Update Domain & Sub Domain User Enable 2FA', N'Successful. Including sub domain user.', N'', N'', 503)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 279)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (279, 1, N'Domain', N'Update Domain & Sub Domain User Enable 2FA', N'Failed. System internal error.', N'Failed to update domain & sub domain user due to internal error in SP.', N'', 503)
                END",

                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 334)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (334, 0, N'User', N'Update User Enable 2FA', N'Successful.', N'', N'', 502)
                END",
                @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 335)
                BEGIN
                    INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) 
                    VALUES (335, 1, N'User', N'Update User Enable 2FA', N'Failed. System internal error.', N'Failed to update user enable 2FA in SP.', N'', 502)
                END"
            };
        }
    }
}
