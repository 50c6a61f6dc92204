
/*
 * Each method returns a fixed T-SQL script that rebuilds one table so its identity column gets a
 * new seed while every existing row keeps its id; the methods take no parameters and share no
 * state. Every script follows the same order: create a _Tmp copy with the new IDENTITY seed and a
 * _Tmp_PK key, copy the rows under IDENTITY_INSERT, drop the original, swap the key constraint
 * back to the original name, and rename the copy with sp_rename. Where the table has nonclustered
 * indexes, they are recreated last. The methods can be called in any order, and nothing runs until
 * a caller executes the returned text.
 */
namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Builds the rebuild script for fxtb_Messages_Owners, whose bigint key xUserMsgID gets the
        /// seed written in the CREATE TABLE. The script adds zero defaults on three bit columns and
        /// creates six nonclustered indexes, all on the gartevio_xmsg_index filegroup. The source
        /// table must exist with these thirteen columns, because the copy names each one. SQL
        /// Server refuses DROP TABLE on a table that a foreign key references, so any such
        /// reference makes the drop step fail.
        /// </summary>
        public static string Messages_Owners_IdentitySeed_Alter()
        {
            // The key is first named fxtb_Messages_Owners_Tmp_PK because constraint names must be
            // unique within the schema, and the original table still holds its own key at this
            // point. Only after DROP TABLE frees the name is the key swapped back to
            // fxtb_Messages_Owners_PK. The INSERT lists every column, so the DEFAULT ((0))
            // constraints never replace copied NULLs; they only affect later inserts that omit
            // those columns. IF EXISTS skips the copy when the source is empty, and then the first
            // generated id is the seed itself.
            string sql = @"CREATE TABLE [dbo].[fxtb_Messages_Owners_Tmp](
	                    [xUserMsgID] [bigint] IDENTITY(236980100000004541,1) NOT NULL,
	                    [xUserID] [bigint] NOT NULL,
	                    [xDomainID] [bigint] NOT NULL,
	                    [xMessageID] [bigint] NOT NULL,
	                    [xGrantOwnerType] [int] NULL,
	                    [xProcessSignID] [int] NULL,
	                    [xFolderID] [bigint] NULL,
	                    [xIsDeleted] [bit] NULL,
	                    [xIsPrinted] [bit] NULL,
	                    [xGrantByUserID] [bigint] NULL,
	                    [xCrDate] [datetime] NULL,
	                    [xIsSave] [bit] NULL,
	                    [xIsForwarded] [bit] NULL,
                     CONSTRAINT [fxtb_Messages_Owners_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xUserMsgID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                    ) ON [gartevio_xmsg_index]

                    ALTER TABLE [dbo].[fxtb_Messages_Owners_Tmp] ADD  DEFAULT ((0)) FOR [xIsDeleted]

                    ALTER TABLE [dbo].[fxtb_Messages_Owners_Tmp] ADD  DEFAULT ((0)) FOR [xIsPrinted]

                    ALTER TABLE [dbo].[fxtb_Messages_Owners_Tmp] ADD  DEFAULT ((0)) FOR [xIsSave]

                    SET IDENTITY_INSERT [dbo].[fxtb_Messages_Owners_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Messages_Owners] ) 
                        INSERT INTO [dbo].[fxtb_Messages_Owners_Tmp] ([xUserMsgID],[xUserID],[xDomainID],[xMessageID],[xGrantOwnerType],[xProcessSignID],[xFolderID],[xIsDeleted],[xIsPrinted],[xGrantByUserID],[xCrDate],[xIsSave],[xIsForwarded])
                                SELECT [xUserMsgID],[xUserID],[xDomainID],[xMessageID],[xGrantOwnerType],[xProcessSignID],[xFolderID],[xIsDeleted],[xIsPrinted],[xGrantByUserID],[xCrDate],[xIsSave],[xIsForwarded] 
                                FROM [dbo].[fxtb_Messages_Owners] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Messages_Owners_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Messages_Owners]

                    ALTER TABLE [dbo].[fxtb_Messages_Owners_Tmp]
                    DROP CONSTRAINT [fxtb_Messages_Owners_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Messages_Owners_Tmp]
                    ADD CONSTRAINT [fxtb_Messages_Owners_PK] PRIMARY KEY CLUSTERED ([xUserMsgID] ASC) ON [gartevio_xmsg_index]

                    Exec sp_rename 'fxtb_Messages_Owners_Tmp', 'fxtb_Messages_Owners'

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_01]
                        ON [dbo].[fxtb_Messages_Owners]([xUserID] ASC, [xFolderID] ASC, [xIsDeleted] ASC, [xProcessSignID] ASC)
                        INCLUDE([xMessageID])
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_02]
                        ON [dbo].[fxtb_Messages_Owners]([xIsDeleted] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_03]
                        ON [dbo].[fxtb_Messages_Owners]([xIsPrinted] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_04]
                        ON [dbo].[fxtb_Messages_Owners]([xMessageID] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_05]
                        ON [dbo].[fxtb_Messages_Owners]([xDomainID] ASC, [xMessageID] ASC, [xUserMsgID] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Owners_idx_06]
                        ON [dbo].[fxtb_Messages_Owners]([xDomainID] ASC)
                        INCLUDE([xMessageID], [xUserMsgID], [xUserID])
                        ON [gartevio_xmsg_index];";

            // No transaction is opened inside the text, so a statement that fails partway can
            // leave the database between steps. For example, after the DROP the rows exist only in
            // the _Tmp table under its temporary name.
            return sql;
        }

        /// <summary>
        /// Builds the same rebuild for fxtb_Messages_Transacts, whose bigint key xMsgTransactID is
        /// reseeded. All twenty-nine columns are carried across unchanged, and five nonclustered
        /// indexes are recreated on gartevio_xmsg_index once the copy has its final name.
        /// </summary>
        public static string Messages_Transacts_IdentitySeed_Alter()
        {
            // The key and xMessageID, xCrDate, xAddressTypeID and xBaseAddrTypeID are declared NOT
            // NULL. The INSERT ... SELECT moves values as they are, so a NULL in any of these
            // source columns makes the copy fail. With IDENTITY_INSERT ON, SQL Server accepts the
            // explicit xMsgTransactID values. When the largest copied id is above the seed, new
            // rows are numbered after that largest id rather than from the seed. The indexes are
            // built after the copy, so the bulk insert only has to fill the clustered key.
            string sql = @"CREATE TABLE [dbo].[fxtb_Messages_Transacts_Tmp](
	                    [xMsgTransactID] [bigint] IDENTITY(3847983000001,1) NOT NULL,
	                    [xMessageID] [bigint] NOT NULL,
	                    [xMsgTransactSeq] [int] NULL,
	                    [xCrDate] [datetime] NOT NULL,
	                    [xTemplateID] [bigint] NULL,
	                    [xTransactStatus] [int] NULL,
	                    [xMsgCompleteDate] [datetime] NULL,
	                    [xTransactAsTypeID] [nvarchar](5) NULL,
	                    [xRecpCompName] [nvarchar](200) NULL,
	                    [xRecpName] [nvarchar](100) NULL,
	                    [xMsgDisplayAddr] [nvarchar](255) NULL,
	                    [xMsgCanonicalAddr] [nvarchar](255) NULL,
	                    [xAddrFormatType] [nvarchar](10) NULL,
	                    [xAddressTypeID] [int] NOT NULL,
	                    [xIncludeRawDoc] [bit] NULL,
	                    [xIsNotifyTransaction] [bit] NULL,
	                    [xParentMsgTransactID] [bigint] NULL,
	                    [xLocalCSID] [nvarchar](100) NULL,
	                    [xFaxCleansedAddr] [nvarchar](100) NULL,
	                    [xFaxDialString] [nvarchar](100) NULL,
	                    [xDocumentID] [bigint] NULL,
	                    [xProcessSignID] [int] NULL,
	                    [xNotifyID] [bigint] NULL,
	                    [xNotifyUserID] [bigint] NULL,
	                    [xNotifyDomainID] [bigint] NULL,
	                    [xNotifyByUserID] [bigint] NULL,
	                    [xIsPrinted] [bit] NULL,
	                    [xIsSave] [bit] NULL,
	                    [xBaseAddrTypeID] [int] NOT NULL,
                     CONSTRAINT [fxtb_Messages_Transacts_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xMsgTransactID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                    ) ON [gartevio_xmsg_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_Messages_Transacts_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Messages_Transacts] ) 
                        INSERT INTO [dbo].[fxtb_Messages_Transacts_Tmp] 
		                    ([xMsgTransactID]
		                    ,[xMessageID]
		                    ,[xMsgTransactSeq]
		                    ,[xCrDate]
		                    ,[xTemplateID]
		                    ,[xTransactStatus]
		                    ,[xMsgCompleteDate]
		                    ,[xTransactAsTypeID]
		                    ,[xRecpCompName]
		                    ,[xRecpName]
		                    ,[xMsgDisplayAddr]
		                    ,[xMsgCanonicalAddr]
		                    ,[xAddrFormatType]
		                    ,[xAddressTypeID]
		                    ,[xIncludeRawDoc]
		                    ,[xIsNotifyTransaction]
		                    ,[xParentMsgTransactID]
		                    ,[xLocalCSID]
		                    ,[xFaxCleansedAddr]
		                    ,[xFaxDialString]
		                    ,[xDocumentID]
		                    ,[xProcessSignID]
		                    ,[xNotifyID]
		                    ,[xNotifyUserID]
		                    ,[xNotifyDomainID]
		                    ,[xNotifyByUserID]
		                    ,[xIsPrinted]
		                    ,[xIsSave]
		                    ,[xBaseAddrTypeID])
                                SELECT 
		                    [xMsgTransactID]
		                    ,[xMessageID]
		                    ,[xMsgTransactSeq]
		                    ,[xCrDate]
		                    ,[xTemplateID]
		                    ,[xTransactStatus]
		                    ,[xMsgCompleteDate]
		                    ,[xTransactAsTypeID]
		                    ,[xRecpCompName]
		                    ,[xRecpName]
		                    ,[xMsgDisplayAddr]
		                    ,[xMsgCanonicalAddr]
		                    ,[xAddrFormatType]
		                    ,[xAddressTypeID]
		                    ,[xIncludeRawDoc]
		                    ,[xIsNotifyTransaction]
		                    ,[xParentMsgTransactID]
		                    ,[xLocalCSID]
		                    ,[xFaxCleansedAddr]
		                    ,[xFaxDialString]
		                    ,[xDocumentID]
		                    ,[xProcessSignID]
		                    ,[xNotifyID]
		                    ,[xNotifyUserID]
		                    ,[xNotifyDomainID]
		                    ,[xNotifyByUserID]
		                    ,[xIsPrinted]
		                    ,[xIsSave]
		                    ,[xBaseAddrTypeID] 
                                FROM [dbo].[fxtb_Messages_Transacts] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Messages_Transacts_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Messages_Transacts]

                    ALTER TABLE [dbo].[fxtb_Messages_Transacts_Tmp]
                    DROP CONSTRAINT [fxtb_Messages_Transacts_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Messages_Transacts_Tmp]
                    ADD CONSTRAINT [fxtb_Messages_Transacts_PK] PRIMARY KEY CLUSTERED ([xMsgTransactID] ASC) ON [gartevio_xmsg_index]

                    Exec sp_rename 'fxtb_Messages_Transacts_Tmp', 'fxtb_Messages_Transacts'

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Transacts_idx_01]
                        ON [dbo].[fxtb_Messages_Transacts]([xMessageID] ASC)
                        INCLUDE([xDocumentID])
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Transacts_idx_02]
                        ON [dbo].[fxtb_Messages_Transacts]([xTransactStatus] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Transacts_idx_03]
                        ON [dbo].[fxtb_Messages_Transacts]([xMessageID] ASC, [xIsNotifyTransaction] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Transacts_idx_04]
                        ON [dbo].[fxtb_Messages_Transacts]([xParentMsgTransactID] ASC, [xIsNotifyTransaction] ASC, [xNotifyID] ASC)
                        ON [gartevio_xmsg_index];

                    CREATE NONCLUSTERED INDEX [fxtb_Messages_Transacts_idx_06]
                        ON [dbo].[fxtb_Messages_Transacts]([xMessageID] ASC, [xBaseAddrTypeID] ASC)
                        INCLUDE([xMsgTransactID], [xRecpName], [xMsgDisplayAddr], [xTransactStatus])
                        ON [gartevio_xmsg_index];";

            // A session can have IDENTITY_INSERT ON for only one table at a time. Switching it OFF
            // before the DROP lets a caller run another of these scripts on the same connection
            // afterwards.
            return sql;
        }

        /// <summary>
        /// Builds the rebuild for fxtb_Msg_Track_Dictionaries, whose int key xDictID gets the seed
        /// 101. It copies all seven columns and recreates one nonclustered index, on xDomainID.
        /// </summary>
        public static string Msg_Track_Dictionaries_IdentitySeed_Alter()
        {
            // Worked case: if the source is empty, IF EXISTS skips the copy, so the first
            // dictionary inserted afterwards gets xDictID 101 and the next gets 102. If the source
            // held ids 1 to 150, they are copied unchanged; 150 is above the seed, so the next
            // generated id is 151. The clustered key and the xDomainID index both go on
            // gartevio_xmsg_index.
            string sql = @"CREATE TABLE [dbo].[fxtb_Msg_Track_Dictionaries_Tmp](
	                    [xDictID] [int] IDENTITY(101,1) NOT NULL,
	                    [xDictName] [nvarchar](100) NOT NULL,
	                    [xCrDate] [datetime] NOT NULL,
	                    [xDomainID] [bigint] NOT NULL,
	                    [xUserID] [bigint] NOT NULL,
	                    [xVisibilityID] [int] NOT NULL,
	                    [xIsActive] [bit] NULL,
                     CONSTRAINT [fxtb_Msg_Track_Dictionaries_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xDictID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                    ) ON [gartevio_xmsg_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_Msg_Track_Dictionaries_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Msg_Track_Dictionaries] ) 
                        INSERT INTO [dbo].[fxtb_Msg_Track_Dictionaries_Tmp] 
		                    ([xDictID]
		                    ,[xDictName]
		                    ,[xCrDate]
		                    ,[xDomainID]
		                    ,[xUserID]
		                    ,[xVisibilityID]
		                    ,[xIsActive])
                                SELECT 
		                    [xDictID]
		                    ,[xDictName]
		                    ,[xCrDate]
		                    ,[xDomainID]
		                    ,[xUserID]
		                    ,[xVisibilityID]
		                    ,[xIsActive] 
                                FROM [dbo].[fxtb_Msg_Track_Dictionaries] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Msg_Track_Dictionaries_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Msg_Track_Dictionaries]

                    ALTER TABLE [dbo].[fxtb_Msg_Track_Dictionaries_Tmp]
                    DROP CONSTRAINT [fxtb_Msg_Track_Dictionaries_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Msg_Track_Dictionaries_Tmp]
                    ADD CONSTRAINT [fxtb_Msg_Track_Dictionaries_PK] PRIMARY KEY CLUSTERED ([xDictID] ASC) ON [gartevio_xmsg_index]

                    Exec sp_rename 'fxtb_Msg_Track_Dictionaries_Tmp', 'fxtb_Msg_Track_Dictionaries'

                    CREATE NONCLUSTERED INDEX [fxtb_Msg_Track_Dictionaries_idx_01]
                        ON [dbo].[fxtb_Msg_Track_Dictionaries]([xDomainID] ASC)
                        ON [gartevio_xmsg_index];";

            // The text contains no GO separators, so it executes as one batch. That keeps the
            // IDENTITY_INSERT ON and OFF statements in the same session as the INSERT between
            // them.
            return sql;
        }

        /// <summary>
        /// Builds the rebuild for fxtb_Notify_Defs, a four-column table whose int key xRecUID is
        /// seeded at 1. It recreates no nonclustered indexes, so the script ends with the
        /// sp_rename.
        /// </summary>
        public static string Notify_Defs_IdentitySeed_Alter()
        {
            // With seed 1 and an empty source, new rows start at xRecUID 1. When rows are copied,
            // numbering continues after the largest copied xRecUID if that value exceeds the seed.
            // xNotifyConfigID and xNotifyDefCode are NOT NULL, so a source row with NULL in either
            // of them makes the INSERT fail.
            string sql = @"CREATE TABLE [dbo].[fxtb_Notify_Defs_Tmp](
	                    [xRecUID] [int] IDENTITY (1,1) NOT NULL,
	                    [xNotifyConfigID] [nvarchar](50) NOT NULL,
	                    [xNotifyDefCode] [nvarchar](10) NOT NULL,
	                    [xDesc] [nvarchar](100) NULL,
                     CONSTRAINT [fxtb_Notify_Defs_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xRecUID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                    ) ON [gartevio_xmsg_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_Notify_Defs_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Notify_Defs] ) 
                        INSERT INTO [dbo].[fxtb_Notify_Defs_Tmp] 
		                    ([xRecUID]
		                    ,[xNotifyConfigID]
		                    ,[xNotifyDefCode]
		                    ,[xDesc])
                                SELECT 
		                    [xRecUID]
		                    ,[xNotifyConfigID]
		                    ,[xNotifyDefCode]
		                    ,[xDesc] 
                                FROM [dbo].[fxtb_Notify_Defs] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Notify_Defs_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Notify_Defs]

                    ALTER TABLE [dbo].[fxtb_Notify_Defs_Tmp]
                    DROP CONSTRAINT [fxtb_Notify_Defs_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Notify_Defs_Tmp]
                    ADD CONSTRAINT [fxtb_Notify_Defs_PK] PRIMARY KEY CLUSTERED ([xRecUID] ASC) ON [gartevio_xmsg_index]

                    Exec sp_rename 'fxtb_Notify_Defs_Tmp', 'fxtb_Notify_Defs'";

            // A successful run ends with the rename, which leaves no _Tmp table and frees the
            // _Tmp_PK name. The same script can therefore be run again to rebuild the table a
            // second time.
            return sql;
        }

        /// <summary>
        /// Builds the rebuild for fxtb_PersonalFolder, whose int key xFolderID gets the seed 2001.
        /// The table, its key and its single nonclustered index go on the gartevio_xuser_index
        /// filegroup rather than gartevio_xmsg_index.
        /// </summary>
        public static string PersonalFolder_IdentitySeed_Alter()
        {
            // Worked case: with an empty source, the first folder inserted afterwards gets
            // xFolderID 2001. Copied rows keep their ids, so any xParentFolderID value that equals
            // some row's xFolderID still matches after the rebuild. DEFAULT ((1)) for xIsEditable
            // applies only to later inserts that omit the column, because the copy supplies every
            // value. The index on xUserID and xParentFolderID is created after sp_rename, under
            // the final table name.
            string sql = @"CREATE TABLE [dbo].[fxtb_PersonalFolder_Tmp](
	                    [xFolderID] [int] IDENTITY(2001,1) NOT NULL,
	                    [xUserID] [bigint] NOT NULL,
	                    [xFolderName] [nvarchar](100) NOT NULL,
	                    [xFolderCrDate] [datetime] NOT NULL,
	                    [xParentFolderID] [int] NOT NULL,
	                    [xIsEditable] [bit] NOT NULL,
                     CONSTRAINT [fxtb_PersonalFolder_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xFolderID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xuser_index]
                    ) ON [gartevio_xuser_index]

                    ALTER TABLE [dbo].[fxtb_PersonalFolder_Tmp] ADD  DEFAULT ((1)) FOR [xIsEditable]

                    SET IDENTITY_INSERT [dbo].[fxtb_PersonalFolder_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_PersonalFolder] ) 
                        INSERT INTO [dbo].[fxtb_PersonalFolder_Tmp] 
		                    ([xFolderID]
		                    ,[xUserID]
		                    ,[xFolderName]
		                    ,[xFolderCrDate]
		                    ,[xParentFolderID]
		                    ,[xIsEditable])
                                SELECT 
		                    [xFolderID]
		                    ,[xUserID]
		                    ,[xFolderName]
		                    ,[xFolderCrDate]
		                    ,[xParentFolderID]
		                    ,[xIsEditable] 
                                FROM [dbo].[fxtb_PersonalFolder] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_PersonalFolder_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_PersonalFolder]

                    ALTER TABLE [dbo].[fxtb_PersonalFolder_Tmp]
                    DROP CONSTRAINT [fxtb_PersonalFolder_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_PersonalFolder_Tmp]
                    ADD CONSTRAINT [fxtb_PersonalFolder_PK] PRIMARY KEY CLUSTERED ([xFolderID] ASC) ON [gartevio_xuser_index]

                    Exec sp_rename 'fxtb_PersonalFolder_Tmp', 'fxtb_PersonalFolder'

                    CREATE NONCLUSTERED INDEX [fxtb_PersonalFolder_idx_01]
                        ON [dbo].[fxtb_PersonalFolder]([xUserID] ASC, [xParentFolderID] ASC)
                        ON [gartevio_xuser_index];";

            // Building the string has no side effects. Calling this method without executing its
            // result leaves the database unchanged.
            return sql;
        }

        /// <summary>
        /// Builds the rebuild for fxtb_Printers, whose int key xPrinterID gets the seed 801, and
        /// copies all twenty-one columns. It is the only script here that also declares a UNIQUE
        /// constraint and a separate filegroup for large values.
        /// </summary>
        public static string Printers_IdentitySeed_Alter()
        {
            // The UNIQUE constraint on xPrinterLabel has no explicit name, so SQL Server generates
            // one; it stays with the table through sp_rename and is not swapped the way the
            // primary key is. Because of that constraint, two source rows with the same
            // xPrinterLabel make the copy fail. TEXTIMAGE_ON puts the varbinary(max) column
            // xNetUserPwd in gartevio_xsys_data, while rows and indexes stay in
            // gartevio_xsys_index. Worked case: an empty source gives the first new printer
            // xPrinterID 801.
            string sql = @"CREATE TABLE [dbo].[fxtb_Printers_Tmp](
	                    [xPrinterID] [int] IDENTITY(801,1) NOT NULL,
	                    [xPrinterLabel] [nvarchar](256) NOT NULL,
	                    [xCrDate] [datetime] NULL,
	                    [xDomainID] [bigint] NULL,
	                    [xIsActive] [bit] NULL,
	                    [xVisibilityID] [int] NULL,
	                    [xServerName] [nvarchar](256) NULL,
	                    [xPrinterName] [nvarchar](256) NULL,
	                    [xPageSize] [nvarchar](25) NULL,
	                    [xFontName] [nvarchar](50) NULL,
	                    [xFontSize] [int] NULL,
	                    [xFontWeight] [int] NULL,
	                    [xHorizontalMargin] [nvarchar](10) NULL,
	                    [xVerticalMargin] [nvarchar](10) NULL,
	                    [xPrintDuplex] [int] NULL,
	                    [xNetDomainName] [nvarchar](256) NULL,
	                    [xNetUserName] [nvarchar](100) NULL,
	                    [xNetUserPwd] [varbinary](max) NULL,
	                    [xAllowBannerPage] [bit] NULL,
	                    [xBannerPageValue] [nvarchar](4000) NULL,
	                    [xDesc] [nvarchar](100) NULL,
                     CONSTRAINT [fxtb_Printers_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xPrinterID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index],
                    UNIQUE NONCLUSTERED 
                    (
	                    [xPrinterLabel] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index] TEXTIMAGE_ON [gartevio_xsys_data]

                    SET IDENTITY_INSERT [dbo].[fxtb_Printers_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Printers] ) 
                        INSERT INTO [dbo].[fxtb_Printers_Tmp] 
		                    ([xPrinterID]
		                    ,[xPrinterLabel]
		                    ,[xCrDate]
		                    ,[xDomainID]
		                    ,[xIsActive]
		                    ,[xVisibilityID]
		                    ,[xServerName]
		                    ,[xPrinterName]
		                    ,[xPageSize]
		                    ,[xFontName]
		                    ,[xFontSize]
		                    ,[xFontWeight]
		                    ,[xHorizontalMargin]
		                    ,[xVerticalMargin]
		                    ,[xPrintDuplex]
		                    ,[xNetDomainName]
		                    ,[xNetUserName]
		                    ,[xNetUserPwd]
		                    ,[xAllowBannerPage]
		                    ,[xBannerPageValue]
		                    ,[xDesc])
                                SELECT 
		                    [xPrinterID]
		                    ,[xPrinterLabel]
		                    ,[xCrDate]
		                    ,[xDomainID]
		                    ,[xIsActive]
		                    ,[xVisibilityID]
		                    ,[xServerName]
		                    ,[xPrinterName]
		                    ,[xPageSize]
		                    ,[xFontName]
		                    ,[xFontSize]
		                    ,[xFontWeight]
		                    ,[xHorizontalMargin]
		                    ,[xVerticalMargin]
		                    ,[xPrintDuplex]
		                    ,[xNetDomainName]
		                    ,[xNetUserName]
		                    ,[xNetUserPwd]
		                    ,[xAllowBannerPage]
		                    ,[xBannerPageValue]
		                    ,[xDesc] 
                                FROM [dbo].[fxtb_Printers] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Printers_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Printers]

                    ALTER TABLE [dbo].[fxtb_Printers_Tmp]
                    DROP CONSTRAINT [fxtb_Printers_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Printers_Tmp]
                    ADD CONSTRAINT [fxtb_Printers_PK] PRIMARY KEY CLUSTERED ([xPrinterID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_Printers_Tmp', 'fxtb_Printers'";

            // Like the Notify_Defs script, this one creates no nonclustered index after the
            // rename. The only secondary index is the one behind the UNIQUE constraint declared in
            // the CREATE TABLE.
            return sql;
        }
        #endregion
    }
}
