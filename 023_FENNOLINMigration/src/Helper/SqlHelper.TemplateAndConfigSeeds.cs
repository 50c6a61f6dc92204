/*
 * Builds the T-SQL text for one schema change or data seed per method and returns it as a string,
 * or in one case a list of strings, for a caller to execute; no method runs SQL itself or takes
 * arguments. Schema methods move a table to another filegroup, add, drop or widen columns, and
 * create a table. Seed methods copy template component rows from one template ID to another and
 * add per-domain and per-user config rows, a route type, tokens and a storage record. Some seeds
 * read rows written by earlier ones: the 1018 copy reads template 1007's rows, and the user
 * TEMPLATE.NOTIFY.RP values are looked up from the domain rows of that ID, so each pair must run
 * in that order. Most data seeds check for existing rows first, but the checks differ in scope:
 * some are per domain or per sequence, others cover the whole table.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region Team 1p Release - v7.21.143.xxx
        /// <summary>
        /// Moves fxtb_Templates_Raw_Compts onto the gartevio_xsys_index filegroup by building a copy
        /// there, moving the rows and swapping the copy in under the original table and key names.
        /// </summary>
        public static string Templates_Raw_Compts_Filegroup_Alter()
        {
            // The statements in this one string depend on their order: copy the rows, drop the
            // original, re-key the copy, then rename it. IDENTITY_INSERT lets the copied
            // xTemplateComptID values keep their numbers, and it is switched OFF again because a
            // session can have it on for only one table at a time. The key is first given a _Tmp
            // name because the original table still owns fxtb_Template_Compts_PK; the copy can
            // take that name only after DROP TABLE frees it. Copied IDs above the seed raise the
            // current identity to the highest one, so later inserts continue past them.
            return @"CREATE TABLE [dbo].[fxtb_Templates_Raw_Compts_Tmp](
	                    [xTemplateComptID] [bigint] IDENTITY(135700000001,1) NOT NULL,
	                    [xTemplateID] [bigint] NOT NULL,
	                    [xAddressTypeID] [int] NOT NULL,
	                    [xComptSeq] [int] NULL,
	                    [xUsageRef] [nvarchar](50) NOT NULL,
	                    [xFileExtension] [nvarchar](10) NOT NULL,
	                    [xData] [nvarchar](max) NULL,
	                    [xFlag] [int] NULL,
                     CONSTRAINT [fxtb_Template_Compts_Tmp_PK] PRIMARY KEY CLUSTERED 
                    (
	                    [xTemplateComptID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                    ) ON [gartevio_xsys_index] TEXTIMAGE_ON [gartevio_xsys_index] 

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
        /// Adds the column as nullable, so existing user rows need no value. There is no existence
        /// check, so SQL Server raises an error if the column is already present.
        /// Users_Drop_xMfpSyncID_Column reverses it.
        /// </summary>
        public static string Users_Add_xMfpSyncID_Column()
        {
            return "ALTER TABLE [dbo].[fxtb_Users] ADD [xMfpSyncID] NVARCHAR(255) NULL";
        }

        /// <summary>
        /// Drops the column and any data in it. SQL Server rejects the drop if the column is
        /// missing or if a constraint or index still depends on it.
        /// </summary>
        public static string Users_Drop_xMfpSyncID_Column()
        {
            return "ALTER TABLE [dbo].[fxtb_Users] DROP COLUMN [xMfpSyncID];";
        }

        /// <summary>
        /// Changes xActionIPAddr to NVARCHAR(50) and allows NULL. If any stored value is longer
        /// than 50 characters, SQL Server stops with a truncation error and the column keeps its
        /// old definition.
        /// </summary>
        public static string ActionTrail_Logs_Alter_xActionIPAddr_Column()
        {
            return "ALTER TABLE [dbo].[fxtb_ActionTrail_Logs] ALTER COLUMN [xActionIPAddr] NVARCHAR(50) NULL";
        }

        /// <summary>
        /// Widens or narrows xFileName to NVARCHAR(255) and allows NULL. A stored name longer than
        /// 255 characters makes the statement fail and leaves the column unchanged.
        /// </summary>
        public static string Messages_Docs_Alter_xFileName_Column()
        {
            return "ALTER TABLE [dbo].[fxtb_Messages_Docs] ALTER COLUMN [xFileName] NVARCHAR(255) NULL";
        }

        #endregion

        #region CR4317
        /// <summary>
        /// Copies every component row of template 1001 to template 1007, keeping address type,
        /// sequence, usage ref and extension but setting xData to an empty string. xFlag is left
        /// out of the column list, and xTemplateComptID comes from the identity. The ORDER BY makes
        /// SQL Server assign the new identity values in address-type, then sequence, order. Unlike
        /// the 1006, 1008 and 1009 seeds, it does not skip sequences that already exist, so if
        /// template 1001 has 12 rows, each run adds another 12 rows for 1007.
        /// </summary>
        public static string Templates_Raw_Compts_Seed_1007_Templates()
        {
            return @"INSERT INTO [dbo].[fxtb_Templates_Raw_Compts] (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1007,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 
                    ORDER BY xAddressTypeID,xComptSeq;";
        }
        #endregion

        #region CR4598
        #region Cfg Data
        /// <summary>
        /// Adds DOMAIN.OCR.LANGUAGE with value 'eng' for each domain that has at least one row in
        /// fxtb_Domains_Cfg but none with this config ID. The outer GROUP BY collapses a domain's
        /// many config rows into one inserted row. Domain IDs come from fxtb_Domains_Cfg itself, so
        /// a domain with no config rows gets nothing. Example: domains 1, 2 and 3 have config rows
        /// and only 2 has the OCR entry, so rows are added for 1 and 3, and a rerun adds nothing.
        /// </summary>
        public static string Domains_Cfg_Seed_Domains_Ocr_Language_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID,xIsDomainOverWrite) SELECT dc1.xDomainID, N'DOMAIN.OCR.LANGUAGE',0,N'eng',0,0
                    FROM [dbo].[fxtb_Domains_Cfg] dc1 (NOLOCK) 
                    WHERE dc1.xDomainID NOT IN (SELECT dc2.xDomainID FROM [dbo].[fxtb_Domains_Cfg] dc2 WITH (NOLOCK) WHERE dc2.xConfigID = 'DOMAIN.OCR.LANGUAGE' GROUP BY dc2.xDomainID)  
                    GROUP BY dc1.xDomainID;";
        }

        /// <summary>
        /// Uses the same per-domain pattern as the OCR seed, for RENDER.SKIP.BLANK with value '0'.
        /// Domains that already have the setting keep their own value.
        /// </summary>
        public static string Domains_Cfg_Seed_Render_Skip_Blank_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID,xIsDomainOverWrite) SELECT dc1.xDomainID, N'RENDER.SKIP.BLANK',0,N'0',0,0
                    FROM [dbo].[fxtb_Domains_Cfg] dc1 (NOLOCK) 
                    WHERE dc1.xDomainID NOT IN (SELECT dc2.xDomainID FROM [dbo].[fxtb_Domains_Cfg] dc2 WITH (NOLOCK) WHERE dc2.xConfigID = 'RENDER.SKIP.BLANK' GROUP BY dc2.xDomainID)  
                    GROUP BY dc1.xDomainID;";
        }
        #endregion

        #region Route Type
        /// <summary>
        /// Adds the OCR_CONTENT route type, marked inbound only (xIsForOutbound 0, xIsForInbound
        /// 1). Because of the IF NOT EXISTS guard, a rerun does nothing and an existing row keeps
        /// its labels and token.
        /// </summary>
        public static string Route_Types_Seed_Ocr_Content_Record()
        {
            return @"IF NOT EXISTS ( SELECT * FROM [dbo].[fxtb_Route_Types] WHERE xRouteTypeID = N'OCR_CONTENT') 
                        INSERT INTO [dbo].[fxtb_Route_Types] (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'OCR_CONTENT',N'Image Content',N'Image Content',N'$$MESSAGE.XSACT.OCR_CONTENT$$',0,1);";
        }
        #endregion

        #region Template Raw Compot
        /// <summary>
        /// Copies template 1007's component rows, except those with address type 1, to template
        /// 1018 with empty xData. It reads rows written by
        /// Templates_Raw_Compts_Seed_1007_Templates, so it inserts nothing if that seed has not
        /// run. Like the 1007 seed, it does not check for existing 1018 rows.
        /// </summary>
        public static string Templates_Raw_Compts_Seed_1018_From_1007_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Templates_Raw_Compts] (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1018,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1007  AND xAddressTypeID != 1
                    ORDER BY xAddressTypeID,xComptSeq;";
        }
        #endregion
        #endregion

        #region CR4635
        /// <summary>
        /// Seeds TEMPLATE.NOTIFY.RP with value 1018, the same number as the template ID seeded
        /// above, for each distinct domain in fxtb_Domains_Cfg. The guard is on the config ID
        /// across all domains: if any one domain already has the row, no domain gets one. The
        /// integer literal is converted to the xValue column type on insert.
        /// </summary>
        public static string Domains_Cfg_Seed_Template_Notify_Rp_Records()
        {
            return @"IF NOT EXISTS ( SELECT * FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = N'TEMPLATE.NOTIFY.RP') 
                        INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID,xIsDomainOverWrite) SELECT xDomainID,N'TEMPLATE.NOTIFY.RP',0,1018,0,0 FROM [dbo].[fxtb_Domains_Cfg] GROUP BY xDomainID;";
        }

        /// <summary>
        /// Seeds TEMPLATE.NOTIFY.RP for each user already in fxtb_Users_Cfg, copying the value set
        /// for the user's domain through fxfn_DomainID_get and fxfn_Domain_Cfg_get, so it must run
        /// after Domains_Cfg_Seed_Template_Notify_Rp_Records. The INSERT has no column list, so its
        /// four values fill the table's columns by position: user ID, config ID, xIsSet 0 and the
        /// domain value. The grouped function value depends only on the user ID, so each user still
        /// gets one row. As in the domain seed, any existing row with this ID skips every user.
        /// </summary>
        public static string Users_Cfg_Seed_Template_Notify_Rp_Records()
        {
            return @"IF NOT EXISTS ( SELECT * FROM [dbo].[fxtb_Users_Cfg] WHERE xConfigID = N'TEMPLATE.NOTIFY.RP') 
                        INSERT INTO [dbo].[fxtb_Users_Cfg] SELECT xUserID,N'TEMPLATE.NOTIFY.RP',0,dbo.fxfn_Domain_Cfg_get(dbo.fxfn_DomainID_get(xUserID),N'TEMPLATE.NOTIFY.RP') FROM [dbo].[fxtb_Users_Cfg] GROUP BY xUserID,dbo.fxfn_Domain_Cfg_get(dbo.fxfn_DomainID_get(xUserID),N'TEMPLATE.NOTIFY.RP');";
        }

        /// <summary>
        /// Runs six INSERTs, one for each address type from 1 to 6. Each copies template 1001's
        /// rows of that type whose xComptSeq is not yet present for template 1006 with the same
        /// type, with empty xData. Rows of 1001 with any other address type are not copied. The
        /// per-type sequence check means a rerun adds only what is missing. Example: if 1001 has
        /// type 2 sequences 1, 2 and 3, and 1006 already has type 2 sequence 2, the second INSERT
        /// adds sequences 1 and 3.
        /// </summary>
        public static string Templates_Raw_Compts_Seed_1006_From_1001_Records()
        {
            return @"INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 1) AND xAddressTypeID = 1
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 2) AND xAddressTypeID = 2
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 3) AND xAddressTypeID = 3
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 4) AND xAddressTypeID = 4
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 5) AND xAddressTypeID = 5
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1006,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1006 AND xAddressTypeID = 6) AND xAddressTypeID = 6
                    ORDER BY xAddressTypeID,xComptSeq;";
        }

        /// <summary>
        /// Makes the same six per-address-type copies from template 1001, but for template 1008.
        /// Changing the range of address types means editing all six statements here and in the
        /// 1006 and 1009 seeds.
        /// </summary>
        public static string Templates_Raw_Compts_Seed_1008_From_1001_Records()
        {
            return @"INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 1) AND xAddressTypeID = 1
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 2) AND xAddressTypeID = 2
                    ORDER BY xAddressTypeID,xComptSeq;

				    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 3) AND xAddressTypeID = 3
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 4) AND xAddressTypeID = 4
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 5) AND xAddressTypeID = 5
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1008,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1008 AND xAddressTypeID = 6) AND xAddressTypeID = 6
                    ORDER BY xAddressTypeID,xComptSeq;";
        }

        /// <summary>
        /// Makes the same six per-address-type copies from template 1001 for template 1009,
        /// skipping the sequences that 1009 already has for each type.
        /// </summary>
        public static string Templates_Raw_Compts_Seed_1009_From_1001_Records()
        {
            return @"INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 1) AND xAddressTypeID = 1
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 2) AND xAddressTypeID = 2
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 3) AND xAddressTypeID = 3
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 4) AND xAddressTypeID = 4
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 5) AND xAddressTypeID = 5
                    ORDER BY xAddressTypeID,xComptSeq;

					INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,xData) 
                    SELECT 1009,xAddressTypeID,xComptSeq,xUsageRef,xFileExtension,N'' 
                    FROM dbo.fxtb_Templates_Raw_Compts 
                    WHERE xTemplateID = 1001 AND xComptSeq NOT IN (SELECT xComptSeq FROM dbo.fxtb_Templates_Raw_Compts
                    WHERE xTemplateID = 1009 AND xAddressTypeID = 6) AND xAddressTypeID = 6
                    ORDER BY xAddressTypeID,xComptSeq;";
        }
        #endregion

        #region CR4659
        /// <summary>
        /// Seeds SEND.CTRL.USER.XSACT_LIMIT with value '0' for each distinct domain in
        /// fxtb_Domains_Cfg, in config category 1, while the other domain seeds here use 0. The
        /// existence check covers the whole table, so one existing row skips all domains.
        /// </summary>
        public static string Domains_Cfg_Seed_Send_Ctrl_User_Xsact_Limit_Records()
        {
            return @"IF NOT EXISTS ( SELECT * FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = N'SEND.CTRL.USER.XSACT_LIMIT')
                        INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) SELECT xDomainID, N'SEND.CTRL.USER.XSACT_LIMIT', 0, N'0', 1, 0 FROM [dbo].[fxtb_Domains_Cfg] GROUP BY xDomainID;";
        }

        /// <summary>
        /// Seeds the same config ID with value '0' for each user in fxtb_Users_Cfg. Unlike the
        /// TEMPLATE.NOTIFY.RP user seed, it names its columns and takes no value from the domain,
        /// so it does not depend on the domain seed having run.
        /// </summary>
        public static string Users_Cfg_Seed_Send_Ctrl_User_Xsact_Limit_Records()
        {
            return @"IF NOT EXISTS ( SELECT * FROM [dbo].[fxtb_Users_Cfg] WHERE xConfigID = N'SEND.CTRL.USER.XSACT_LIMIT')
                        INSERT INTO [dbo].[fxtb_Users_Cfg] (xUserID,xConfigID,xIsSet,xValue) SELECT xUserID, N'SEND.CTRL.USER.XSACT_LIMIT', 0, N'0' FROM [dbo].[fxtb_Users_Cfg] GROUP BY xUserID;";
        }
        #endregion
         #region CR4510
        /// <summary>
        /// Adds the MESSAGE.GUID token, whose stored query returns a message's xMID for the
        /// xMessageID given at its single ? placeholder. It then rewrites the stored queries of the
        /// message viewer and reset password URL tokens. Each rewritten query passes its three ?
        /// placeholders to fxfn_Domain_Cfg_get and joins six parts with fxfn_Concat6: mode, '://',
        /// server, ':', port, then the path. Inside the C# verbatim string, the doubled single
        /// quotes are SQL escapes, so the stored text holds N'GARTEVIO.HTTP.MODE'.
        /// </summary>
        public static string Token_Alter()
        {
            return @"INSERT INTO [dbo].[fxtb_Tokens] (
	                [xTokenID]
	                ,[xIsCustom]
	                ,[xTokenLabel]
	                ,[xTokenGrpID]
	                ,[xDataTypeID]
	                ,[xParameter]
	                ,[xSQL]
	                ,[xFlag]
	                ,[xDesc]
	                )
                    VALUES (
	                N'MESSAGE.GUID'
	                ,0
	                ,N'MID'
	                ,N'MESSAGE'
	                ,20
	                ,N''
	                ,N'SELECT m.xMID FROM dbo.fxtb_Messages m WITH (NOLOCK) WHERE m.xMessageID = ?'
	                ,NULL
	                ,N''
	                )

                UPDATE [dbo].[fxtb_Tokens]
                SET xSQL = 'SELECT dbo.fxfn_Concat6(dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.HTTP.MODE''),N''://'',dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.SERVER''),N'':'',dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.PORT''),N''/message/viewer/'')'
                WHERE xTokenID='CONFIG.GENERAL.URL_MESSAGE_VIEWER'

                UPDATE [dbo].[fxtb_Tokens]
                SET xSQL = 'SELECT dbo.fxfn_Concat6(dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.HTTP.MODE''),N''://'',dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.SERVER''),N'':'',dbo.fxfn_Domain_Cfg_get(?,N''GARTEVIO.PORT''),N''/recovery/'')'
                WHERE xTokenID='CONFIG.GENERAL.URL_RESET_PASSWORD'";
        }

        /// <summary>
        /// Adds USER.DOMAIN_GUID, which returns the xDID of the domain that fxfn_DomainID_get
        /// resolves from the ? argument, and USER.USERGUID, which returns xUID for the user ID in
        /// ?. It then points MESSAGE.DELIVERYPAGE.URL at the same xMID query that Token_Alter
        /// stores for MESSAGE.GUID. Neither INSERT checks for an existing token ID.
        /// </summary>
        public static string Token_Alter2()
        {
            return @"INSERT INTO [dbo].[fxtb_Tokens] (
	                [xTokenID]
	                ,[xIsCustom]
	                ,[xTokenLabel]
	                ,[xTokenGrpID]
	                ,[xDataTypeID]
	                ,[xParameter]
	                ,[xSQL]
	                ,[xFlag]
	                ,[xDesc]
	                )
                    VALUES (
	                N'USER.DOMAIN_GUID'
	                ,0
	                ,N'DID'
	                ,N'USER'
	                ,20
	                ,N''
	                ,N'SELECT xDID FROM dbo.fxtb_Domains WITH (NOLOCK) where xDomainID = dbo.fxfn_DomainID_get(?)'
	                ,NULL
	                ,N''
	                )

                   INSERT INTO [dbo].[fxtb_Tokens] (
                   [xTokenID]
                   ,[xIsCustom]
                   ,[xTokenLabel]
                   ,[xTokenGrpID]
                   ,[xDataTypeID]
                   ,[xParameter]
                   ,[xSQL]
                   ,[xFlag]
                   ,[xDesc]
                   )
                   VALUES(
                   N'USER.USERGUID'
	                ,0
	                , N'UID'
	                , N'USER'
	                ,20
	                , N''
	                , N'SELECT xUID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserID = ?'
	                , NULL
                   , N''
	                )

                    UPDATE[dbo].[fxtb_Tokens]
                    SET xSQL = 'SELECT m.xMID FROM dbo.fxtb_Messages m WITH (NOLOCK) WHERE m.xMessageID = ?'
                    WHERE xTokenID = 'MESSAGE.DELIVERYPAGE.URL'";
        }
        #endregion

        #region CR4669
        /// <summary>
        /// Returns one CREATE TABLE statement with no existence check, so SQL Server raises an
        /// error if fxtbc_FaxHistory already exists.
        /// </summary>
        public static string FaxHistory_Create()
        {
            // The table is created on PRIMARY, not gartevio_xsys_index. It has no key. xMsgTransmitID
            // is the only column that must be filled.
            return @"CREATE TABLE [dbo].[fxtbc_FaxHistory](
	                    [xMsgTransactID] [bigint] NULL,
	                    [xUserID] [bigint] NULL,
	                    [CompletedOn] [datetime] NULL,
	                    [DialNumber] [varchar](150) NULL,
	                    [PagesDelivered] [int] NULL,
	                    [LocalId] [varchar](150) NULL,
	                    [CallerId] [varchar](150) NULL,
	                    [RemoteId] [nvarchar](150) NULL,
	                    [FaxResult] [int] NULL,
	                    [xMessageID] [bigint] NULL,
	                    [Direction] [int] NULL,
	                    [xMsgTransmitID] [bigint] NOT NULL,
	                    [Country] [int] NULL
                    ) ON [PRIMARY]";
        }
        #endregion

        #region V4.1
        public static string Messages_Transmits_2_Alter()
        {
            // COL_LENGTH returns NULL when the column does not exist, so xIsArchived is added on
            // the first run and later runs do nothing. The new column is nullable, so existing
            // rows read NULL rather than 0 or 1.
            return @"IF COL_LENGTH('dbo.fxtb_Messages_Transmits_2', 'xIsArchived') IS NULL
                    BEGIN
	                    ALTER TABLE dbo.fxtb_Messages_Transmits_2 ADD xIsArchived bit NULL
                    END";
        }
        #endregion

        #region Temp Folder Change

        /// <summary>
        /// Returns two statements as separate list entries in this order: first the storage record,
        /// then the domain config rows that refer to it by the value '107'.
        /// </summary>
        public static List<string> Temp_Folder_Storage_Seed()
        {
            List<string> sqlQueries = new List<string>();
            // Creates storage 107, named TEMPFOLDER, by copying the root path, login name,
            // password and encryption flag from storage 106. It gets its own mask path,
            // 'tempFolder', and is marked editable and system. If 106 is missing, the SELECT
            // yields no row and nothing is inserted; if 107 already exists, the NOT EXISTS check
            // also skips the insert.
            sqlQueries.Add(@"INSERT INTO [dbo].[fxtb_Storage] ([xStorageID], [xCrDate], [xName], [xLabel], [xAddrRootPath], [xAddrMaskPath], [xDesc], [xIsEditable], [xIsSystem], [xLoginName], [xLoginPwd], [xIsEncrypted]) 
                    SELECT 107, GETUTCDATE(), N'TEMPFOLDER', N'temp folder', s.xAddrRootPath, N'tempFolder', N'Temp folder for all temp files', 1, 1, s.xLoginName, s.xLoginPwd, s.xIsEncrypted
                    FROM [dbo].[fxtb_Storage] s
                    WHERE s.xStorageID = 106 -- Temp Render
                    AND NOT EXISTS (
	                    SELECT xStorageID
	                    FROM [dbo].[fxtb_Storage] WITH (NOLOCK)
	                    WHERE xStorageID = 107
                    )");

            // Adds 107.TEMP.FOLDER with value '107' for every domain in fxtb_Domains, so unlike
            // the other domain seeds it also reaches domains with no config rows yet. The NOT
            // EXISTS check is on the config ID alone, so if any domain already has it, no domain
            // gets a row. It does not check that storage 107 exists.
            sqlQueries.Add(@"INSERT INTO [dbo].[fxtb_Domains_Cfg] ([xDomainID], [xConfigID], [xIsSet], [xValue], [xConfigCatgID], [xIsDomainOverWrite])
                    SELECT [d].[xDomainID], N'107.TEMP.FOLDER', 0, N'107', 0, 0
                    FROM [dbo].[fxtb_Domains] d WITH (NOLOCK)
                    WHERE NOT EXISTS(
	                    SELECT [xConfigID]
	                    FROM [dbo].[fxtb_Domains_Cfg] WITH (NOLOCK)
	                    WHERE xConfigID = N'107.TEMP.FOLDER'
                    )");

            return sqlQueries;
        }

        #endregion
    }
}
