/*
 * Builds T-SQL batches as strings for a schema migration and runs none of them itself; callers
 * send each returned string to SQL Server. The *_IdentitySeed_Alter methods and ErrLog_Index_Alter
 * each rebuild one table in the same order. First they create a _Tmp copy with the wanted IDENTITY
 * column on the gartevio_xsys_index filegroup and copy the rows over with their keys. Then they
 * drop the old table, swap the temporary primary key name for the final one, and rename the copy
 * into place. The index and default methods come in pairs, and the second of each pair undoes the
 * first.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region Identity Seed

        /// <summary>
        /// Declares xPurgeID as IDENTITY(8000,1), seed 8000 and step 1, and adds an unnamed default
        /// of 0 on xPurgeDownloadOption, so SQL Server generates that constraint's name. Copied
        /// rows keep their own xPurgeID and xPurgeDownloadOption values because the insert lists
        /// both columns explicitly.
        /// </summary>
        public static string Purge_Profiles_IdentitySeed_Alter()
        {
            // IDENTITY_INSERT must be ON for the copy to write explicit xPurgeID values, and it is
            // switched OFF afterwards because a session can have it ON for only one table at a
            // time. IF EXISTS skips the copy when the old table is empty, but the drop and rename
            // still run. The old table must be dropped before sp_rename, because until then the
            // target name is taken. The key is re-added as fxtb_Purge_Profiles_PK only after that
            // drop, since constraint names are unique per schema. The xDomainID index is created
            // last, against the final name.
            return @"CREATE TABLE [dbo].[fxtb_Purge_Profiles_Tmp](
	                    [xPurgeID] [int] IDENTITY(8000,1) NOT NULL,
	                    [xDomainID] [bigint] NULL,
	                    [xPurgeType] [nvarchar](10) NULL,
	                    [xPurgeTime] [nvarchar](10) NULL,
	                    [xPurgeDay] [int] NULL,
	                    [xIsActive] [bit] NULL,
	                    [xLastPurgeDate] [datetime] NULL,
	                    [xNextIntPurgeDate] [int] NULL,
	                    [xNextMaskPurgeDate] [datetime] NULL,
	                    [xPurgeDownloadOption] [int] NOT NULL,
                     CONSTRAINT [fxtb_Purge_Profiles_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xPurgeID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    ALTER TABLE [dbo].[fxtb_Purge_Profiles_Tmp] ADD  DEFAULT ((0)) FOR [xPurgeDownloadOption]

                    SET IDENTITY_INSERT [dbo].[fxtb_Purge_Profiles_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Purge_Profiles] ) 
                        INSERT INTO [dbo].[fxtb_Purge_Profiles_Tmp] 
				                    ([xPurgeID]
				                    ,[xDomainID]
				                    ,[xPurgeType]
				                    ,[xPurgeTime]
				                    ,[xPurgeDay]
				                    ,[xIsActive]
				                    ,[xLastPurgeDate]
				                    ,[xNextIntPurgeDate]
				                    ,[xNextMaskPurgeDate]
				                    ,[xPurgeDownloadOption])
                                SELECT 
				                    [xPurgeID]
				                    ,[xDomainID]
				                    ,[xPurgeType]
				                    ,[xPurgeTime]
				                    ,[xPurgeDay]
				                    ,[xIsActive]
				                    ,[xLastPurgeDate]
				                    ,[xNextIntPurgeDate]
				                    ,[xNextMaskPurgeDate]
				                    ,[xPurgeDownloadOption] 
                                FROM [dbo].[fxtb_Purge_Profiles] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Purge_Profiles_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Purge_Profiles]

                    ALTER TABLE [dbo].[fxtb_Purge_Profiles_Tmp]
                    DROP CONSTRAINT [fxtb_Purge_Profiles_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Purge_Profiles_Tmp]
                    ADD CONSTRAINT [fxtb_Purge_Profiles_PK] PRIMARY KEY CLUSTERED ([xPurgeID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_Purge_Profiles_Tmp', 'fxtb_Purge_Profiles'

                    CREATE NONCLUSTERED INDEX [fxtb_Purge_Profiles_idx_01]
                        ON [dbo].[fxtb_Purge_Profiles]([xDomainID] ASC)
                        ON [gartevio_xsys_index];";
        }

        /// <summary>
        /// Unlike the purge profile and licence rebuilds, this one adds no secondary index and no
        /// default; only the clustered key on xRecUID is rebuilt.
        /// </summary>
        public static string Resolution_Types_IdentitySeed_Alter()
        {
            // Seeded at 1, so the rebuild does not change where numbering starts; it re-creates
            // the table on the gartevio_xsys_index filegroup while keeping its keys.
            return @"CREATE TABLE [dbo].[fxtb_Resolution_Types_Tmp](
	                    [xRecUID] [int] IDENTITY (1,1) NOT NULL,
	                    [xResoType] [nvarchar](100) NULL,
	                    [xResoDesc] [nvarchar](100) NULL,
	                    [xResoCatgID] [int] NULL,
                     CONSTRAINT [fxtb_Resolution_Types_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xRecUID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_Resolution_Types_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Resolution_Types] ) 
                        INSERT INTO [dbo].[fxtb_Resolution_Types_Tmp] 
				                    ([xRecUID]
				                    ,[xResoType]
				                    ,[xResoDesc]
				                    ,[xResoCatgID])
                                SELECT 
				                    [xRecUID]
				                    ,[xResoType]
				                    ,[xResoDesc]
				                    ,[xResoCatgID] 
                                FROM [dbo].[fxtb_Resolution_Types] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Resolution_Types_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Resolution_Types]

                    ALTER TABLE [dbo].[fxtb_Resolution_Types_Tmp]
                    DROP CONSTRAINT [fxtb_Resolution_Types_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Resolution_Types_Tmp]
                    ADD CONSTRAINT [fxtb_Resolution_Types_PK] PRIMARY KEY CLUSTERED ([xRecUID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_Resolution_Types_Tmp', 'fxtb_Resolution_Types'";
        }

        /// <summary>
        /// Rebuilds fxtb_System_Lic with xLicID as IDENTITY(401,1) and adds an unnamed default of
        /// -1 on xLicSourceID, so SQL Server generates that constraint's name. Copied rows keep
        /// their own xLicSourceID, since the insert names the column.
        /// </summary>
        public static string System_Lic_IdentitySeed_Alter()
        {
            // Follows the same copy, drop, key swap and rename order as the purge profile rebuild.
            // The composite index is built only after sp_rename, so it attaches to
            // fxtb_System_Lic. Because xLicType leads its key, the index serves lookups on
            // xLicType alone or on xLicType and xLicSourceID together.
            return @"CREATE TABLE [dbo].[fxtb_System_Lic_Tmp](
	                    [xLicID] [int] IDENTITY(401,1) NOT NULL,
	                    [xCrDate] [datetime] NOT NULL,
	                    [xLastUpdateDate] [datetime] NULL,
	                    [xLicType] [varchar](50) NOT NULL,
	                    [xLicSourceID] [int] NOT NULL,
	                    [xLicCode] [varchar](500) NOT NULL,
	                    [xLicStatus] [varchar](500) NULL,
	                    [xLicEvalInfo] [varchar](500) NOT NULL,
	                    [xLicModuleInfo] [varchar](125) NULL,
                     CONSTRAINT [fxtb_System_Lic_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xLicID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    ALTER TABLE [dbo].[fxtb_System_Lic_Tmp] ADD  DEFAULT ((-1)) FOR [xLicSourceID]

                    SET IDENTITY_INSERT [dbo].[fxtb_System_Lic_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_System_Lic] ) 
                        INSERT INTO [dbo].[fxtb_System_Lic_Tmp] 
				                    ([xLicID]
				                    ,[xCrDate]
				                    ,[xLastUpdateDate]
				                    ,[xLicType]
				                    ,[xLicSourceID]
				                    ,[xLicCode]
				                    ,[xLicStatus]
				                    ,[xLicEvalInfo]
				                    ,[xLicModuleInfo])
                                SELECT 
				                    [xLicID]
				                    ,[xCrDate]
				                    ,[xLastUpdateDate]
				                    ,[xLicType]
				                    ,[xLicSourceID]
				                    ,[xLicCode]
				                    ,[xLicStatus]
				                    ,[xLicEvalInfo]
				                    ,[xLicModuleInfo] 
                                FROM [dbo].[fxtb_System_Lic] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_System_Lic_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_System_Lic]

                    ALTER TABLE [dbo].[fxtb_System_Lic_Tmp]
                    DROP CONSTRAINT [fxtb_System_Lic_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_System_Lic_Tmp]
                    ADD CONSTRAINT [fxtb_System_Lic_PK] PRIMARY KEY CLUSTERED ([xLicID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_System_Lic_Tmp', 'fxtb_System_Lic'

                    CREATE NONCLUSTERED INDEX [fxtb_System_Lic_idx_01]
                        ON [dbo].[fxtb_System_Lic]([xLicType] ASC, [xLicSourceID] ASC)
                        ON [gartevio_xsys_index];";
        }

        /// <summary>
        /// Rebuilds fxtb_System_Ser with xUniqueID as IDENTITY(2007001,1) and adds no extra index
        /// or default.
        /// </summary>
        public static string System_Ser_IdentitySeed_Alter()
        {
            // The INSERT column list and the SELECT list must stay in the same order, because
            // INSERT ... SELECT matches columns by position, not by name. The nvarchar(4000) code
            // columns are copied as they are.
            return @"CREATE TABLE [dbo].[fxtb_System_Ser_Tmp](
	                    [xUniqueID] [int] IDENTITY(2007001,1) NOT NULL,
	                    [xSerialType] [nvarchar](100) NULL,
	                    [xSerialName] [nvarchar](255) NULL,
	                    [xInstallDate] [datetime] NULL,
	                    [xSerialCode] [nvarchar](4000) NULL,
	                    [xRequestCode] [nvarchar](4000) NULL,
	                    [xActivatedCode] [nvarchar](4000) NULL,
                     CONSTRAINT [fxtb_System_Ser_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xUniqueID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_System_Ser_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_System_Ser] ) 
                        INSERT INTO [dbo].[fxtb_System_Ser_Tmp] 
				                    ([xUniqueID]
				                    ,[xSerialType]
				                    ,[xSerialName]
				                    ,[xInstallDate]
				                    ,[xSerialCode]
				                    ,[xRequestCode]
				                    ,[xActivatedCode])
                                SELECT 
				                    [xUniqueID]
				                    ,[xSerialType]
				                    ,[xSerialName]
				                    ,[xInstallDate]
				                    ,[xSerialCode]
				                    ,[xRequestCode]
				                    ,[xActivatedCode] 
                                FROM [dbo].[fxtb_System_Ser] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_System_Ser_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_System_Ser]

                    ALTER TABLE [dbo].[fxtb_System_Ser_Tmp]
                    DROP CONSTRAINT [fxtb_System_Ser_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_System_Ser_Tmp]
                    ADD CONSTRAINT [fxtb_System_Ser_PK] PRIMARY KEY CLUSTERED ([xUniqueID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_System_Ser_Tmp', 'fxtb_System_Ser'";
        }

        /// <summary>
        /// xTemplateComptID is declared bigint, and it has to be, because its seed 135700000001
        /// lies beyond the int maximum of 2147483647.
        /// </summary>
        public static string Templates_Raw_Compts_IdentitySeed_Alter()
        {
            // The primary key constraints are named fxtb_Template_Compts_Tmp_PK and then
            // fxtb_Template_Compts_PK, not after the table. Any code that drops or looks up this
            // key by name must use those names.
            return @"CREATE TABLE [dbo].[fxtb_Templates_Raw_Compts_Tmp](
	                    [xTemplateComptID] [bigint] IDENTITY(135700000001,1) NOT NULL,
	                    [xTemplateID] [bigint] NOT NULL,
	                    [xAddressTypeID] [int] NOT NULL,
	                    [xComptSeq] [int] NULL,
	                    [xUsageRef] [nvarchar](50) NOT NULL,
	                    [xFileExtension] [nvarchar](10) NOT NULL,
	                    [xData] [nvarchar](4000) NULL,
	                    [xFlag] [int] NULL,
                     CONSTRAINT [fxtb_Template_Compts_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xTemplateComptID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_Templates_Raw_Compts_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_Templates_Raw_Compts] ) 
                        INSERT INTO [dbo].[fxtb_Templates_Raw_Compts_Tmp] 
				                    ([xTemplateComptID]
				                    ,[xTemplateID]
				                    ,[xAddressTypeID]
				                    ,[xComptSeq]
				                    ,[xUsageRef]
				                    ,[xFileExtension]
				                    ,[xData]
				                    ,[xFlag])
                                SELECT 
				                    [xTemplateComptID]
				                    ,[xTemplateID]
				                    ,[xAddressTypeID]
				                    ,[xComptSeq]
				                    ,[xUsageRef]
				                    ,[xFileExtension]
				                    ,[xData]
				                    ,[xFlag] 
                                FROM [dbo].[fxtb_Templates_Raw_Compts] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_Templates_Raw_Compts_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_Templates_Raw_Compts]

                    ALTER TABLE [dbo].[fxtb_Templates_Raw_Compts_Tmp]
                    DROP CONSTRAINT [fxtb_Template_Compts_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_Templates_Raw_Compts_Tmp]
                    ADD CONSTRAINT [fxtb_Template_Compts_PK] PRIMARY KEY CLUSTERED ([xTemplateComptID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_Templates_Raw_Compts_Tmp', 'fxtb_Templates_Raw_Compts'";
        }

        /// <summary>
        /// Rebuilds the whole fxtb_ErrLog table with a bigint xRecUID seeded at 1 and stepping by
        /// 1. The existing keys come across unchanged, and the clustered key ends up on
        /// gartevio_xsys_index.
        /// </summary>
        public static string ErrLog_Index_Alter()
        {
            // xCrDate is NOT NULL in the new table, so any source row with a null xCrDate makes
            // the copy fail. The key is named fxtb_Script_ErrLog_Tmp_PK during the rebuild and
            // fxtb_Script_ErrLog_PK after the swap.
            return @"CREATE TABLE [dbo].[fxtb_ErrLog_Tmp](
	                    [xRecUID] [bigint] IDENTITY(1,1) NOT NULL,
	                    [xCrDate] [datetime] NOT NULL,
	                    [xErrMsg] [nvarchar](1000) NULL,
	                    [xErrDetail] [nvarchar](2000) NULL,
	                    [xErrGroup] [nvarchar](50) NULL,
	                    [xErrLevel] [nvarchar](25) NULL,
	                    [xSourceFile] [nvarchar](255) NULL,
	                    [xStackTrace] [nvarchar](4000) NULL,
                     CONSTRAINT [fxtb_Script_ErrLog_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xRecUID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index]

                    SET IDENTITY_INSERT [dbo].[fxtb_ErrLog_Tmp] ON

                    IF EXISTS ( SELECT * FROM [dbo].[fxtb_ErrLog] ) 
                        INSERT INTO [dbo].[fxtb_ErrLog_Tmp] 
				                    ([xRecUID]
				                    ,[xCrDate]
				                    ,[xErrMsg]
				                    ,[xErrDetail]
				                    ,[xErrGroup]
				                    ,[xErrLevel]
				                    ,[xSourceFile]
				                    ,[xStackTrace])
                                SELECT 
				                    [xRecUID]
				                    ,[xCrDate]
				                    ,[xErrMsg]
				                    ,[xErrDetail]
				                    ,[xErrGroup]
				                    ,[xErrLevel]
				                    ,[xSourceFile]
				                    ,[xStackTrace] 
                                FROM [dbo].[fxtb_ErrLog] TABLOCKX

                    SET IDENTITY_INSERT [dbo].[fxtb_ErrLog_Tmp] OFF

                    DROP TABLE [dbo].[fxtb_ErrLog]

                    ALTER TABLE [dbo].[fxtb_ErrLog_Tmp]
                    DROP CONSTRAINT [fxtb_Script_ErrLog_Tmp_PK]

                    ALTER TABLE [dbo].[fxtb_ErrLog_Tmp]
                    ADD CONSTRAINT [fxtb_Script_ErrLog_PK] PRIMARY KEY CLUSTERED ([xRecUID] ASC) ON [gartevio_xsys_index]

                    Exec sp_rename 'fxtb_ErrLog_Tmp', 'fxtb_ErrLog'";
        }

        #endregion

        #region Index

        #region Message Barcode

        /// <summary>
        /// Pairs with Messages_BarCodes_DropIndex. With DROP_EXISTING = OFF, the create fails if
        /// fxtb_Messages_BarCodes_idx_01 already exists, so the drop must run first when the index
        /// is applied again.
        /// </summary>
        public static string Messages_BarCodes_CreateIndex()
        {
            // The gartevio_xmsg_index filegroup must already exist. ONLINE = OFF means writes to
            // fxtb_Messages_BarCodes are blocked while the index builds.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Messages_BarCodes_idx_01] ON [dbo].[fxtb_Messages_BarCodes]
                    (
	                    [xMessageID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]";
        }

        public static string Messages_BarCodes_DropIndex()
        {
            // Has no existence check, so it fails when the index is absent.
            return @"DROP INDEX [fxtb_Messages_BarCodes_idx_01] ON [dbo].[fxtb_Messages_BarCodes]";
        }

        #endregion

        #region Message Content

        /// <summary>
        /// Creates the full-text catalog and then the full-text index in one batch. The catalog
        /// statement fails if DocContent_catalog already exists.
        /// </summary>
        public static string Messages_Contents_CreateIndex()
        {
            // KEY INDEX must name a unique, single-column, non-nullable index on the table, here
            // fxtb_Messages_Contents_PK. The full-text data is placed on gartevio_xcontent_index.
            // With ACCENT_SENSITIVITY = OFF, accented and unaccented letters match alike.
            return @"CREATE FULLTEXT CATALOG [DocContent_catalog] WITH ACCENT_SENSITIVITY = OFF
                    
                    CREATE FULLTEXT INDEX ON [dbo].[fxtb_Messages_Contents]
                    ([xContent] LANGUAGE 1033)
                    KEY INDEX [fxtb_Messages_Contents_PK]
                    ON ([DocContent_catalog], FILEGROUP [gartevio_xcontent_index]);";
        }

        /// <summary>
        /// Removes the full-text index only; DocContent_catalog is left in place after this runs.
        /// </summary>
        public static string Messages_Contents_DropIndex()
        {
            return @"DROP FULLTEXT INDEX ON [dbo].[fxtb_Messages_Contents]";
        }

        #endregion

        #region Message Historys

        /// <summary>
        /// Adds the history index on the gartevio_xmsg_index filegroup; that filegroup must already
        /// exist in the database.
        /// </summary>
        public static string Messages_Historys_CreateIndex()
        {
            // xMessageID and then xToBeDeleted order the index. The INCLUDE columns are stored at
            // its leaf level, so a query that filters on xMessageID and reads only those columns
            // is answered from the index without touching the base table.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Messages_Historys_idx_01] ON [dbo].[fxtb_Messages_Historys]
                    (
	                    [xMessageID] ASC,
	                    [xToBeDeleted] ASC
                    )
                    INCLUDE ([xDate],
	                    [xPriUserID],
	                    [xSecUserID],
	                    [xActionID],
	                    [xExtraInfo]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]";
        }

        public static string Messages_Historys_DropIndex()
        {
            // Fails if fxtb_Messages_Historys_idx_01 does not exist, because there is no existence
            // check.
            return @"DROP INDEX [fxtb_Messages_Historys_idx_01] ON [dbo].[fxtb_Messages_Historys]";
        }

        #endregion

        #region Message Owners

        /// <summary>
        /// A column can hold only one default, so this fails if xIsForwarded already has one. The
        /// constraint gets a generated name, which Messages_Owners_DropDefault finds through the
        /// catalog views.
        /// </summary>
        public static string Messages_Owners_AddDefault()
        {
            return @"ALTER TABLE [dbo].[fxtb_Messages_Owners] ADD DEFAULT ((0)) FOR [xIsForwarded]";
        }

        /// <summary>
        /// Reverses Messages_Owners_AddDefault: drops the generated-name default of xIsForwarded.
        /// </summary>
        public static string Messages_Owners_DropDefault()
        {
            // Appends one ALTER TABLE ... DROP CONSTRAINT statement to @xSql for each default
            // found on xIsForwarded, matching on parent object id and column id, and then runs the
            // result with sp_executesql. QUOTENAME brackets the generated name. When no default
            // matches, no DROP statement is built.
            return @"DECLARE @xSql nvarchar(max) = N'';
                     SELECT @xSql = @xSql + N'ALTER TABLE [dbo].[fxtb_Messages_Owners] DROP CONSTRAINT ' + QUOTENAME(d.name) + N'; '
                     FROM sys.default_constraints d JOIN sys.columns c ON (c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id)
                     WHERE d.parent_object_id = OBJECT_ID(N'[dbo].[fxtb_Messages_Owners]') AND c.name = N'xIsForwarded';
                     EXEC sp_executesql @xSql;";
        }

        #endregion

        #region Preset Fax Agent

        public static string Messages_Preset_FaxAgents_CreateIndex()
        {
            // Keyed on xMessageID and carrying xSeq, xAgentID, xType and xValue at the leaf, so
            // reading the preset agents of one message needs no lookup into the base table. The
            // index is placed on gartevio_xmsg_index.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Messages_Preset_FaxAgents_idx_01] ON [dbo].[fxtb_Messages_Preset_FaxAgents]
                    (
	                    [xMessageID] ASC
                    )
                    INCLUDE ([xSeq],
	                    [xAgentID],
	                    [xType],
	                    [xValue]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]";
        }

        public static string Messages_Preset_FaxAgents_DropIndex()
        {
            // Fails when fxtb_Messages_Preset_FaxAgents_idx_01 is absent, because there is no
            // existence check.
            return @"DROP INDEX [fxtb_Messages_Preset_FaxAgents_idx_01] ON [dbo].[fxtb_Messages_Preset_FaxAgents]";
        }

        #endregion

        #region Message Template Compt

        /// <summary>
        /// Adds the message template component index on the gartevio_xmsg_index filegroup.
        /// </summary>
        public static string Messages_Template_Compts_CreateIndex()
        {
            // The two-column key lets seeks use xMsgTransactID alone or xMsgTransactID with
            // xComptSeq. Within one transaction, the entries are held in xComptSeq order.
            // DROP_EXISTING = OFF makes the create fail if the index already exists.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Messages_Template_Compts_idx_01] ON [dbo].[fxtb_Messages_Template_Compts]
                    (
	                    [xMsgTransactID] ASC,
	                    [xComptSeq] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]";
        }

        public static string Messages_Template_Compts_DropIndex()
        {
            // Undoes Messages_Template_Compts_CreateIndex by name and fails if that index is
            // missing.
            return @"DROP INDEX [fxtb_Messages_Template_Compts_idx_01] ON [dbo].[fxtb_Messages_Template_Compts]";
        }

        #endregion

        #region Message Transacts

        /// <summary>
        /// Each ALTER adds one unnamed default of 0, and SQL Server generates a name for each.
        /// Because the names are generated, Messages_Transacts_DropDefaults has to look them up
        /// instead of naming them.
        /// </summary>
        public static string Messages_Transacts_AddDefaults()
        {
            return @"ALTER TABLE [dbo].[fxtb_Messages_Transacts] ADD DEFAULT ((0)) FOR [xIsPrinted]

                     ALTER TABLE [dbo].[fxtb_Messages_Transacts] ADD DEFAULT ((0)) FOR [xIsSave]";
        }

        /// <summary>
        /// Reverses Messages_Transacts_AddDefaults: drops the generated-name defaults of xIsPrinted
        /// and xIsSave.
        /// </summary>
        public static string Messages_Transacts_DropDefaults()
        {
            // Uses the same catalog lookup as Messages_Owners_DropDefault, but the IN list covers
            // both xIsPrinted and xIsSave. One run therefore builds a DROP statement for each
            // default on either column.
            return @"DECLARE @xSql nvarchar(max) = N'';
                     SELECT @xSql = @xSql + N'ALTER TABLE [dbo].[fxtb_Messages_Transacts] DROP CONSTRAINT ' + QUOTENAME(d.name) + N'; '
                     FROM sys.default_constraints d JOIN sys.columns c ON (c.object_id = d.parent_object_id AND c.column_id = d.parent_column_id)
                     WHERE d.parent_object_id = OBJECT_ID(N'[dbo].[fxtb_Messages_Transacts]') AND c.name IN (N'xIsPrinted', N'xIsSave');
                     EXEC sp_executesql @xSql;";
        }

        #endregion

        #region Queue 2

        /// <summary>
        /// Adds the queue index on the gartevio_xqueue_index filegroup.
        /// </summary>
        public static string Queue_2_CreateIndex()
        {
            // Keyed on xAgentID and then xPortNo, so it serves filters on xAgentID alone or on
            // both columns. The index goes on gartevio_xqueue_index, which must already exist.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Queue_2_idx_02] ON [dbo].[fxtb_Queue_2]
                    (
	                    [xAgentID] ASC,
	                    [xPortNo] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xqueue_index]";
        }

        public static string Queue_2_DropIndex()
        {
            // Fails if fxtb_Queue_2_idx_02 is missing, because there is no existence check.
            return @"DROP INDEX [fxtb_Queue_2_idx_02] ON [dbo].[fxtb_Queue_2]";
        }

        #endregion

        #region Schedule 11

        /// <summary>
        /// Both indexes are created in one batch on gartevio_xqueue_index, and
        /// Schedule_11_DropIndexes removes the same two names.
        /// </summary>
        public static string Schedule_11_CreateIndexes()
        {
            // Each index sorts by a single column, so range queries on xScheduleDate and lookups
            // by xBatchNo can each seek their own index.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Schedule_11_idx_01] ON [dbo].[fxtb_Schedule_11]
                    (
	                    [xScheduleDate] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xqueue_index]

                    CREATE NONCLUSTERED INDEX [fxtb_Schedule_11_idx_03] ON [dbo].[fxtb_Schedule_11]
                    (
	                    [xBatchNo] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xqueue_index]";
        }

        public static string Schedule_11_DropIndexes()
        {
            // Drops both indexes by name with no existence check, so each must exist when its DROP
            // runs.
            return @"DROP INDEX [fxtb_Schedule_11_idx_01] ON [dbo].[fxtb_Schedule_11]

                     DROP INDEX [fxtb_Schedule_11_idx_03] ON [dbo].[fxtb_Schedule_11]";
        }

        #endregion

        #region Schedule 2

        public static string Schedule_2_CreateIndex()
        {
            // Has the same key shape as the fxtb_Queue_2 index, xAgentID then xPortNo, but is
            // built on fxtb_Schedule_2. It is also placed on gartevio_xqueue_index.
            return @"CREATE NONCLUSTERED INDEX [fxtb_Schedule_2_idx_02] ON [dbo].[fxtb_Schedule_2]
                    (
	                    [xAgentID] ASC,
	                    [xPortNo] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xqueue_index]";
        }

        public static string Schedule_2_DropIndex()
        {
            // Undoes Schedule_2_CreateIndex by name and fails if fxtb_Schedule_2_idx_02 does not
            // exist.
            return @"DROP INDEX [fxtb_Schedule_2_idx_02] ON [dbo].[fxtb_Schedule_2]";
        }

        #endregion

        #endregion
    }
}
