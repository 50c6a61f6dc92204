/*
 * Builds SQL Server T-SQL text for a schema migration of delegation, message, agent, printer,
 * purge and system tables, and runs none of it. Each static method returns a fresh string or list,
 * and the methods share no state. Most methods take one of three shapes: batches that reseed an
 * identity with DBCC CHECKIDENT, rebuild an existing clustered index onto a chosen filegroup and
 * add nonclustered indexes; two-item lists that drop a table if present and then create it; and
 * single CREATE TABLE batches with no drop. The caller must run each list in order, run a reseed
 * batch only after its table and named clustered index exist, and run the seed after the table it
 * fills.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        #region For table: [fxtb_Delg_Assign]
        /// <summary>
        /// Returns one batch for [fxtb_Delg_Assign]. It reseeds the identity from
        /// Constant.SeedValue.DelgAssign, rebuilds the clustered index on xAssignID and adds
        /// fxtb_Delg_Assign_idx_01 over (xProfileID, xDelegatee, xDelegator). The twelve format
        /// arguments fill {0} to {11} strictly by position, so inserting or removing one shifts
        /// every later placeholder. With too few arguments, string.Format throws FormatException.
        /// </summary>
        public static string DelgAssign_Alter()
        {
            // Any exception here, including a FormatException from string.Format, leaves through
            // catch { throw; } unchanged with its original stack trace; the same pattern wraps
            // every method below.
            try
            {
                // After RESEED to 23001, SQL Server hands out 23002 next on a table that already
                // holds rows. On a table that has never had rows, the first value is 23001.
                // DROP_EXISTING = ON rebuilds the existing index named fxtb_Delg_Assign_PK, and
                // the statement fails if no index by that name exists. Rebuilding the clustered
                // index ON [gartevio_xuser_index] moves the table's data rows to that filegroup. The
                // nonclustered index has no DROP_EXISTING, so running the script a second time
                // fails with a duplicate index name.
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC, [{9}] ASC, [{10}] ASC) ON [{11}]",
                                                        "fxtb_Delg_Assign", Constant.SeedValue.DelgAssign, "fxtb_Delg_Assign_PK", "fxtb_Delg_Assign", "xAssignID", "gartevio_xuser_index",
                                                            "fxtb_Delg_Assign_idx_01", "fxtb_Delg_Assign", "xProfileID", "xDelegatee", "xDelegator", "gartevio_xuser_index");
            }
            catch { throw; }
        }
        #endregion

        #region For table: [fxtb_Delg_Profile_Cfg]
        /// <summary>
        /// Returns one batch for [fxtb_Delg_Profile_Cfg]: a reseed from
        /// Constant.SeedValue.DelgProfileCfg, a DROP_EXISTING rebuild of fxtb_Delg_Profile_Cfg_PK
        /// on xProfileID, and a new fxtb_Delg_Profile_Cfg_idx_01 on xUserID. Ten arguments map to
        /// {0} through {9}, and the clustered index named in {2} must already exist on the table
        /// for the rebuild to succeed.
        /// </summary>
        public static string DelgProfileCfg_Alter2()
        {
            try
            {
                // The clustered index, which holds the data rows, goes to the data filegroup
                // [gartevio_xuser_data]. The secondary index goes to [gartevio_xuser_index]. Swapping {5}
                // and {9} would move the whole table onto the index filegroup.
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC) ON [{9}]",
                                                        "fxtb_Delg_Profile_Cfg", Constant.SeedValue.DelgProfileCfg, "fxtb_Delg_Profile_Cfg_PK", "fxtb_Delg_Profile_Cfg", "xProfileID", "gartevio_xuser_data",
                                                            "fxtb_Delg_Profile_Cfg_idx_01", "fxtb_Delg_Profile_Cfg", "xUserID", "gartevio_xuser_index");
            }
            catch { throw; }
        }
        #endregion

        #region For table: [fxtb_Messages_Contents]
        /// <summary>
        /// Returns two statements for [fxtb_Messages_Contents] as separate list items: a
        /// conditional drop and the CREATE TABLE. Running them in list order replaces the table and
        /// discards any rows it held. Running the create alone fails if the table exists. OBJECT_ID
        /// with type 'U' matches only a user table, so a view or other object of that name is not
        /// dropped, and the create then fails on the name clash.
        /// </summary>
        public static List<string> MessagesContents_Create()
        {
            try
            {
                // xID starts at 1 and steps by 1 on the freshly created table. The clustered
                // primary key, and with it the rows, sits on [gartevio_xcontent_index], while
                // TEXTIMAGE_ON sends the ntext xContent values to [gartevio_xcontent_data]. The
                // WITH options spell out SQL Server's own defaults for those index settings.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxtb_Messages_Contents', 'U' ) IS NOT NULL 
                                            DROP TABLE [dbo].[fxtb_Messages_Contents] ",

                    @"CREATE TABLE [dbo].[fxtb_Messages_Contents](
	                                    [xID] [bigint] IDENTITY(1,1) NOT NULL,
	                                    [xDocumentID] [bigint] NOT NULL,
	                                    [xMessageID] [bigint] NOT NULL,
	                                    [xPageNo] [int] NOT NULL,
	                                    [xContent] [ntext] NULL,
                                        CONSTRAINT [fxtb_Messages_Contents_PK] PRIMARY KEY CLUSTERED 
                                    (
	                                    [xID] ASC
                                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xcontent_index]
                                    ) ON [gartevio_xcontent_index] TEXTIMAGE_ON [gartevio_xcontent_data]"
                };
            }
            catch { throw; }
        }
        #endregion

        #region For table: [fxtb_Messages_BarCodes]
        /// <summary>
        /// Returns a single CREATE TABLE for [fxtb_Messages_BarCodes] with no preceding drop, so it
        /// fails if the table already exists. xMsgBarCodeID is a bigint identity whose first value
        /// is 500697451001, then 500697451002 and so on. That seed exceeds the int maximum of
        /// 2147483647, so the column cannot be narrowed to int.
        /// </summary>
        public static string MessagesBarcodes_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Messages_BarCodes](
	                            [xMsgBarCodeID] [bigint] IDENTITY(500697451001,1) NOT NULL,
	                            [xMessageID] [bigint] NOT NULL,
	                            [xAppearInPage] [int] NULL,
	                            [xBarCodeValue] [nvarchar](3000) NULL,
	                            [xBarCodeType] [nvarchar](50) NULL,
                             CONSTRAINT [fxtb_Messages_BarCodes_PK] PRIMARY KEY CLUSTERED 
                            (
	                            [xMsgBarCodeID] ASC
                            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                            ) ON [gartevio_xmsg_index]";
            }
            catch(System.Exception) { throw; }
        }
        #endregion

        #region For table: [fxtb_Messages]
        /// <summary>
        /// Returns one batch for [fxtb_Messages]: a reseed from Constant.SeedValue.Messages, a
        /// rebuild of fxtb_Messages_PK on xMessageID, then eight nonclustered indexes idx_01 to
        /// idx_08. Forty-seven arguments fill {0} to {46}. The placeholder numbers run on across
        /// statements, so editing one index shifts every later number. DBCC CHECKIDENT needs the
        /// table to have an identity column. If the reseed value is below the highest xMessageID
        /// already stored, later inserts can generate a key that the unique clustered index
        /// rejects.
        /// </summary>
        public static string Messages_Alter2()
        {
            try
            {
                // The clustered index, and so the table rows, goes to [gartevio_xmsg_index].
                // idx_01 on (xUserID, xFolderID) is the only index placed on [gartevio_xmsg_data].
                // idx_03 keys xCrDate ascending but xScheduleDate and xCompleteDate descending, so
                // a query ordered the same way, or exactly reversed, can read it without a sort.
                // idx_06, idx_07 and idx_08 use INCLUDE to carry extra columns at the leaf level
                // only, so those columns can cover a query without being part of the key.
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC, [{9}] ASC) ON [{10}]
                                                        CREATE NONCLUSTERED INDEX {11} ON [dbo].[{12}]
                                                            ([{13}] ASC) ON [{14}]
                                                        CREATE NONCLUSTERED INDEX {15} ON [dbo].[{16}] 
                                                            ([{17}] ASC, [{18}] DESC, [{19}] DESC)  ON [{20}]
                                                        CREATE NONCLUSTERED INDEX {21} ON [dbo].[{22}]
                                                            ([{23}] ASC) ON [{24}]
                                                        CREATE NONCLUSTERED INDEX {25} ON [dbo].[{26}] 
                                                            ([{27}] ASC) ON [{28}]
                                                        CREATE NONCLUSTERED INDEX {29} ON [dbo].[{30}] 
                                                            ([{31}] ASC) INCLUDE([{32}]) ON [{33}]
                                                        CREATE NONCLUSTERED INDEX {34} ON [dbo].[{35}]
                                                            ([{36}] ASC) INCLUDE([{37}]) ON [{38}]
                                                        CREATE NONCLUSTERED INDEX {39} ON [dbo].[{40}]
                                                            ([{41}] ASC) INCLUDE([{42}], [{43}], [{44}], [{45}]) ON [{46}]",
                                                        "fxtb_Messages", Constant.SeedValue.Messages, "fxtb_Messages_PK", "fxtb_Messages",
                                                            "xMessageID", "gartevio_xmsg_index", "fxtb_Messages_idx_01", "fxtb_Messages", "xUserID", "xFolderID", "gartevio_xmsg_data",
                                                            "fxtb_Messages_idx_02", "fxtb_Messages", "xMsgTypeID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_03", "fxtb_Messages", "xCrDate", "xScheduleDate", "xCompleteDate", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_04", "fxtb_Messages", "xBillingCode", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_05", "fxtb_Messages", "xMsgNo", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_06", "fxtb_Messages", "xIsPurge", "xCrDate", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_07", "fxtb_Messages", "xExtDownloadCount", "xMessageID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_idx_08", "fxtb_Messages", "xCrDate", "xMessageID", "xMsgNo", "xSenderName", "xMsgTypeID", "gartevio_xmsg_index");
            }
            catch { throw; }
        }
        #endregion

        #region For tables fxtb_Messages_Template_Compts
        /// <summary>
        /// Returns a single CREATE TABLE for [fxtb_Messages_Template_Compts] with no drop, so it
        /// fails if the table exists. The rows, the clustered primary key on xRecUID and, through
        /// TEXTIMAGE_ON, the nvarchar(max) xData values all go to [gartevio_xmsg_index].
        /// xMsgTransactID, xTemplateID, xAddressTypeID, xComptSeq and xUsageRef are required, but
        /// no uniqueness is declared over them, so two rows may repeat the same combination.
        /// </summary>
        public static string MessagesTemplateCompts_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Messages_Template_Compts](
	                            [xRecUID] [bigint] IDENTITY(1,1) NOT NULL,
	                            [xMsgTransactID] [bigint] NOT NULL,
	                            [xTemplateID] [bigint] NOT NULL,
	                            [xAddressTypeID] [int] NOT NULL,
	                            [xComptSeq] [int] NOT NULL,
	                            [xUsageRef] [nvarchar](50) NOT NULL,
	                            [xFileExtension] [nvarchar](10) NULL,
	                            [xData] [nvarchar](max) NULL,
                             CONSTRAINT [fxtb_Messages_Template_Compts_PK] PRIMARY KEY CLUSTERED 
                            (
	                            [xRecUID] ASC
                            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xmsg_index]
                            ) ON [gartevio_xmsg_index] TEXTIMAGE_ON [gartevio_xmsg_index]";
            }
            catch(System.Exception) { throw; }
        }
        #endregion

        #region for table: [fxtb_Messages_Owners]
        /// <summary>
        /// Returns one batch for [fxtb_Messages_Owners]: a reseed from
        /// Constant.SeedValue.MessagesOwners, a rebuild of the clustered index on xUserMsgID, then
        /// six nonclustered indexes, all on [gartevio_xmsg_index]. Thirty-nine arguments fill {0}
        /// to {38}. The batch needs fxtb_Messages_Owners_PK to exist already, and a repeat run
        /// meets index names that are already taken.
        /// </summary>
        public static string MessagesOwners_Alter2()
        {
            try
            {
                // idx_01 keys on (xUserID, xFolderID, xIsDeleted, xProcessSignID) and includes
                // xMessageID. Key order matters here, because a seek needs the leading column, so
                // a filter on xFolderID without xUserID cannot seek this index. idx_05 keys all of
                // xDomainID, xMessageID and xUserMsgID. idx_06 keys only xDomainID and carries
                // xMessageID, xUserMsgID and xUserID as included columns.
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC, [{9}] ASC, [{10}] ASC, [{11}] ASC) INCLUDE ([{12}]) ON [{13}]
                                                        CREATE NONCLUSTERED INDEX {14} ON [dbo].[{15}]
                                                            ([{16}] ASC) ON [{17}]
                                                        CREATE NONCLUSTERED INDEX {18} ON [dbo].[{19}] 
                                                            ([{20}] ASC) ON [{21}]
                                                        CREATE NONCLUSTERED INDEX {22} ON [dbo].[{23}]
                                                            ([{24}] ASC) ON [{25}]
                                                        CREATE NONCLUSTERED INDEX {26} ON [dbo].[{27}] 
                                                            ([{28}] ASC, [{29}] ASC, [{30}] ASC) ON [{31}]
                                                        CREATE NONCLUSTERED INDEX {32} ON [dbo].[{33}] 
                                                            ([{34}] ASC) INCLUDE ([{35}], [{36}], [{37}]) ON [{38}]",
                                                        "fxtb_Messages_Owners", Constant.SeedValue.MessagesOwners, "fxtb_Messages_Owners_PK", "fxtb_Messages_Owners",
                                                            "xUserMsgID", "gartevio_xmsg_index", "fxtb_Messages_Owners_idx_01", "fxtb_Messages_Owners", "xUserID", "xFolderID",
                                                            "xIsDeleted", "xProcessSignID", "xMessageID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Owners_idx_02", "fxtb_Messages_Owners", "xIsDeleted", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Owners_idx_03", "fxtb_Messages_Owners", "xIsPrinted", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Owners_idx_04", "fxtb_Messages_Owners", "xMessageID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Owners_idx_05", "fxtb_Messages_Owners", "xDomainID", "xMessageID", "xUserMsgID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Owners_idx_06", "fxtb_Messages_Owners", "xDomainID", "xMessageID", "xUserMsgID", "xUserID", "gartevio_xmsg_index");
            }
            catch { throw; }
        }
        #endregion

        #region for table: [fxtb_Messages_Transacts]
        /// <summary>
        /// Returns one batch for [fxtb_Messages_Transacts]. It first adds the column
        /// xBaseAddrTypeID, then reseeds from Constant.SeedValue.MessageTransacts, rebuilds the
        /// clustered index on xMsgTransactID and creates five nonclustered indexes. The column is
        /// NOT NULL with DEFAULT(0), so every existing row receives 0 when it is added; without the
        /// default, adding a NOT NULL column to a table that holds rows would fail. The ADD has no
        /// existence check, so a second run fails because the column already exists.
        /// </summary>
        public static string MessagesTransacts_Alter2()
        {
            try
            {
                // {0} and {1} both carry the table name, one for ALTER TABLE and one for DBCC
                // CHECKIDENT. As a result the seed is {2}, and the later placeholders sit one
                // higher than in the sibling batches; thirty-six arguments fill {0} to {35}. The
                // last index keys (xMessageID, xBaseAddrTypeID), so it depends on the ADD at the
                // top of the batch. idx_01 keys xMessageID and includes xDocumentID.
                return string.Format(@"ALTER TABLE [dbo].[{0}]
                                                        ADD xBaseAddrTypeID INT NOT NULL DEFAULT(0)

                                                    DBCC CHECKIDENT('[dbo].[{1}]', RESEED, {2})
                                                    CREATE UNIQUE CLUSTERED INDEX {3} ON [dbo].[{4}] 
                                                        ([{5}] ASC) WITH(DROP_EXISTING = ON) ON [{6}]
                                                    CREATE NONCLUSTERED INDEX {7} ON [dbo].[{8}] 
                                                        ([{9}] ASC) INCLUDE([{10}]) ON [{11}]
                                                    CREATE NONCLUSTERED INDEX {12} ON [dbo].[{13}]
                                                        ([{14}] ASC) ON [{15}]
                                                    CREATE NONCLUSTERED INDEX {16} ON [dbo].[{17}]
                                                        ([{18}] ASC, [{19}] ASC) ON [{20}]
                                                    CREATE NONCLUSTERED INDEX {21} ON [dbo].[{22}]
                                                        ([{23}] ASC, [{24}] ASC, [{25}] ASC) ON [{26}]
                                                    CREATE NONCLUSTERED INDEX {27} ON [dbo].[{28}] 
                                                        ([{29}] ASC, [{30}] ASC) INCLUDE([{31}], [{32}], [{33}], [{34}]) ON [{35}]",
                                                        "fxtb_Messages_Transacts", "fxtb_Messages_Transacts", Constant.SeedValue.MessageTransacts, "fxtb_Messages_Transacts_PK",
                                                            "fxtb_Messages_Transacts", "xMsgTransactID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Transacts_idx_01", "fxtb_Messages_Transacts", "xMessageID", "xDocumentID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Transacts_idx_02", "fxtb_Messages_Transacts", "xTransactStatus", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Transacts_idx_03", "fxtb_Messages_Transacts", "xMessageID", "xIsNotifyTransaction", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Transacts_idx_04", "fxtb_Messages_Transacts", "xParentMsgTransactID", "xIsNotifyTransaction", "xNotifyID", "gartevio_xmsg_index",
                                                            "fxtb_Messages_Transacts_idx_06", "fxtb_Messages_Transacts", "xMessageID", "xBaseAddrTypeID", "xMsgTransactID", "xRecpName", "xMsgDisplayAddr", "xTransactStatus", "gartevio_xmsg_index");
            }
            catch { throw; }
        }
        #endregion

        #region For table: [fxtb_Messages_Transacts_Types]
        /// <summary>
        /// Returns the drop-if-present and CREATE TABLE statements for
        /// [fxtb_Messages_Transacts_Types] as two list items, to be run in that order.
        /// xTransactAsTypeID is not an identity, so every row must supply its own id, as
        /// MessagesTransactsTypes_Seed does. Because the column is the primary key, SQL Server
        /// makes it NOT NULL even though its column line does not say so.
        /// </summary>
        public static List<string> MessagesTransactsTypes_Create()
        {
            try
            {
                // Because the primary key is clustered, SQL Server honours the ON
                // [gartevio_xsys_index] inside the constraint and ignores the table's ON
                // [gartevio_xsys_data], so the rows land on [gartevio_xsys_index]. The name and
                // description columns stay nullable.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxtb_Messages_Transacts_Types', 'U' ) IS NOT NULL 
                                    DROP TABLE [dbo].[fxtb_Messages_Transacts_Types] " ,

                    @"CREATE TABLE [dbo].[fxtb_Messages_Transacts_Types] 
                                    ( 
	                                    xTransactAsTypeID int 
	                                    ,xTransactAsTypeName nvarchar(50) 
	                                    ,xTransactAsTypeDesc nvarchar(100) 

	                                    CONSTRAINT [fxtb_Messages_Transacts_Types_PK] PRIMARY KEY CLUSTERED 
	                                    ( 
		                                    [xTransactAsTypeID] ASC 
	                                    ) ON [gartevio_xsys_index] 
                                    ) ON [gartevio_xsys_data]"
                };
            }
            catch { throw; }
        }

        /// <summary>
        /// Returns the three rows for [fxtb_Messages_Transacts_Types] as one batch: 301 To, 302 CC
        /// and 303 BCC, each with the same text as name and description. It needs the table from
        /// MessagesTransactsTypes_Create. Nothing is deleted first, so a second run breaks the
        /// primary key on every row.
        /// </summary>
        public static string MessagesTransactsTypes_Seed()
        {
            try
            {
                // Each INSERT ... SELECT gives no column list and relies on the declared order id,
                // name, description. Reordering the table's columns would put these values into
                // the wrong columns. The N prefix makes each text an nvarchar literal.
                return @"INSERT INTO dbo.fxtb_Messages_Transacts_Types SELECT 301,N'To',N'To'; 
                                INSERT INTO dbo.fxtb_Messages_Transacts_Types SELECT 302,N'CC',N'CC';
                                INSERT INTO dbo.fxtb_Messages_Transacts_Types SELECT 303,N'BCC',N'BCC'";
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_Agents_Channels]
        /// <summary>
        /// Returns a single batch that creates [fxtb_Agents_Channels] and its two nonclustered
        /// indexes. It has no drop, so it fails if the table already exists. xChannelID is an int
        /// identity starting at 11200001, so the first channel gets 11200001 and the next 11200002.
        /// A DEFAULT applies only when an INSERT leaves the column out. An explicit NULL is stored
        /// as NULL in the columns that allow it, including xDIDDigit, xDTMFDigit and xDTMFTimeOut,
        /// which declare both DEFAULT(0) and NULL.
        /// </summary>
        public static string AgentsChannels_Alter2()
        {
            try
            {
                // As with the other clustered primary keys here, the constraint's ON clause
                // decides where the rows go, so they land on [gartevio_xsys_index]. TEXTIMAGE_ON
                // puts the varbinary(max) xChannelLic data there as well. idx_01 keys (xAgentID,
                // xPortNo) and includes xModuleNo, and idx_02 keys xChannelGrpID. Neither index is
                // unique, so the same agent and port may appear on several rows.
                return @"CREATE TABLE [dbo].[fxtb_Agents_Channels]
                            ( 
	                            xChannelID int IDENTITY(11200001,1) NOT NULL
	                            ,xAgentID int NOT NULL 	
	                            ,xIsActive bit DEFAULT(0) 
	                            ,xModuleNo varchar(125) NOT NULL
	                            ,xPortNo int NOT NULL
	                            ,xEnabled bit DEFAULT(0) 
	                            ,xSendEnabled bit DEFAULT(0)  
	                            ,xReceiveEnabled bit DEFAULT(0)  
 	                            ,xPortStatus nvarchar(50) DEFAULT(N'Idle')
 	                            ,xDialTimeOut int DEFAULT(60)  
	                            ,xHeaderStyle nvarchar(50) DEFAULT(N'Default')
	                            ,xHeaderCustomStr nvarchar(255) 
	                            ,xAnswerRings int DEFAULT(3) 
	                            ,xGreetingType nvarchar(50) DEFAULT(N'Tone')
	                            ,xGreetingWavFile nvarchar(255) NULL
	                            ,xToneDetectDigits int DEFAULT(4)
	                            ,xToneDetectEnabled bit DEFAULT(0)
	                            ,xToneWaitTimeOut int DEFAULT(5)
	                            ,xLocalCSID nvarchar(50) DEFAULT(N'WELSARIX') 
	                            ,xRemoteCSID nvarchar(50) NULL 
	                            ,xDIDDigit int DEFAULT(0) NULL
	                            ,xDTMFDigit int DEFAULT(0) NULL 
	                            ,xDTMFTimeOut int DEFAULT(0) NULL  
	                            ,xIntlDialPrefix nvarchar(50) DEFAULT(N'w,00') 
	                            ,xDomsDialPrefix nvarchar(50) DEFAULT(N'w,') 
	                            ,xCustomDialPrefix nvarchar(50) DEFAULT(N'w,') 
	                            ,xRawDialPrefix nvarchar(50) DEFAULT(N'')  
	                            ,xIntlDialSuffix nvarchar(50) NULL 
	                            ,xDomsDialSuffix nvarchar(50) NULL 
	                            ,xCustomDialSuffix nvarchar(50) NULL 
	                            ,xRawDialSuffix nvarchar(50) NULL 
	                            ,xConnectSpeed int NULL 
	                            ,xConnectTime int NULL 
	                            ,xCurrentPage int NULL 
	                            ,xChannelGrpID int NULL 
	                            ,xRemarks nvarchar(100) NULL
	                            ,xObLastUsedDate datetime NULL 
	                            ,xIbLastUsedDate datetime NULL 
	                            ,xChannelLic varbinary(max) NULL

	                            CONSTRAINT [fxtb_Agents_Channels_PK] PRIMARY KEY CLUSTERED 
	                            ( 
		                            [xChannelID] ASC 
	                            ) ON [gartevio_xsys_index] 
                            ) ON [gartevio_xsys_data] TEXTIMAGE_ON [gartevio_xsys_index]

                            CREATE NONCLUSTERED INDEX [fxtb_Agents_Channels_idx_01] ON [dbo].[fxtb_Agents_Channels] 
                            (
	                            [xAgentID] ASC,
	                            [xPortNo] ASC
                            ) INCLUDE ( [xModuleNo]) ON [gartevio_xsys_index]

                            CREATE NONCLUSTERED INDEX [fxtb_Agents_Channels_idx_02] ON [dbo].[fxtb_Agents_Channels] 
                            ( 
	                            [xChannelGrpID] ASC 
                            ) ON [gartevio_xsys_index]";
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [[fxtb_Msg_Track_Dictionaries]]
        /// <summary>
        /// Returns one batch for [fxtb_Msg_Track_Dictionaries]: a reseed from
        /// Constant.SeedValue.MsgTrackDictionaries, a rebuild of the clustered index on xDictID,
        /// and a new index on xDomainID, both on [gartevio_xmsg_index]. Ten arguments fill {0} to
        /// {9}. The batch fails if fxtb_Msg_Track_Dictionaries_PK does not already exist, and a
        /// repeat run fails on the existing idx_01.
        /// </summary>
        public static string MsgTrackDictionaries_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC) ON [{9}]",
                                                        "fxtb_Msg_Track_Dictionaries", Constant.SeedValue.MsgTrackDictionaries, "fxtb_Msg_Track_Dictionaries_PK", "fxtb_Msg_Track_Dictionaries",
                                                            "xDictID", "gartevio_xmsg_index", "fxtb_Msg_Track_Dictionaries_idx_01", "fxtb_Msg_Track_Dictionaries", "xDomainID", "gartevio_xmsg_index");
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_PersonalFolder]
        /// <summary>
        /// Returns one batch for [fxtb_PersonalFolder]: a reseed from
        /// Constant.SeedValue.PersonalFolder, a rebuild of the clustered index on xFolderID, and
        /// idx_01 over (xUserID, xParentFolderID), all on [gartevio_xuser_index]. A lookup of one
        /// user's folders under one parent can seek on both key columns. A lookup by
        /// xParentFolderID alone cannot seek, because xUserID leads the key.
        /// </summary>
        public static string PersonalFolder_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC, [{9}] ASC) ON [{10}]",
                                                        "fxtb_PersonalFolder", Constant.SeedValue.PersonalFolder, "fxtb_PersonalFolder_PK", "fxtb_PersonalFolder", 
                                                            "xFolderID", "gartevio_xuser_index", "fxtb_PersonalFolder_idx_01", "fxtb_PersonalFolder", "xUserID", "xParentFolderID", "gartevio_xuser_index");
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_Printers]
        /// <summary>
        /// Returns a single CREATE TABLE for [fxtb_Printers] with no drop, so it fails if the table
        /// already exists. xPrinterID numbers from 801, then 802 and so on. xPrinterLabel is UNIQUE
        /// NOT NULL, so a second printer with an existing label is rejected, and the name of that
        /// unique constraint is generated by SQL Server. The other columns carry no NOT NULL.
        /// </summary>
        public static string Printers_Alter()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Printers] 
                            ( 
	                            xPrinterID int IDENTITY(801,1) NOT NULL
	                            ,xPrinterLabel nvarchar(256) UNIQUE NOT NULL
	                            ,xCrDate datetime 
	                            ,xDomainID bigint
	                            ,xIsActive bit
	                            ,xVisibilityID int
	                            ,xServerName nvarchar(256)
	                            ,xPrinterName nvarchar(256)
	                            ,xPageSize nvarchar(25)
	                            ,xFontName nvarchar(50)
	                            ,xFontSize int
	                            ,xFontWeight int
	                            ,xHorizontalMargin nvarchar(10)
	                            ,xVerticalMargin nvarchar(10)
	                            ,xPrintDuplex int
	                            ,xNetDomainName nvarchar(256)
	                            ,xNetUserName nvarchar(100)
	                            ,xNetUserPwd varbinary(MAX)
	                            ,xAllowBannerPage bit
	                            ,xBannerPageValue nvarchar(4000) 
	                            ,xDesc nvarchar(100)

	                            CONSTRAINT [fxtb_Printers_PK] PRIMARY KEY CLUSTERED 
	                            ( 
		                            [xPrinterID] ASC 
	                            ) ON [gartevio_xsys_index] 
                            ) ON [gartevio_xsys_data]";
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_Purge_Logs], [[fxtb_Purge_RecList]]
        /// <summary>
        /// Returns the drop-if-present and create statements for [fxtb_Purge_Logs] as two list
        /// items. The second item holds both the CREATE TABLE and its index, so they go together as
        /// one batch after the drop. idx_01 over (xPurgeID, xPurgeCtlDate) is not unique, so
        /// repeated log entries for the same pair are all kept.
        /// </summary>
        public static List<string> PurgeLogs_Create()
        {
            try
            {
                // Because the table is dropped and recreated, xLogID numbering starts again at 1
                // rather than continuing from earlier rows.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxtb_Purge_Logs', 'U' ) IS NOT NULL 
                                    DROP TABLE [dbo].[fxtb_Purge_Logs] ",

                    @"CREATE TABLE [dbo].[fxtb_Purge_Logs] 
                                        (
	                                        xLogID bigint IDENTITY (1,1) NOT NULL 
	                                        ,xCrDate datetime NOT NULL 
	                                        ,xPurgeID int NULL 
	                                        ,xPurgeCtlDate bigint NULL 

	                                        CONSTRAINT [fxtb_Purge_Logs_PK] PRIMARY KEY CLUSTERED 
	                                        ( 
		                                        [xLogID] ASC 
	                                        ) ON [gartevio_xsys_index] 
                                        ) ON [gartevio_xsys_data]

                                        CREATE NONCLUSTERED INDEX [fxtb_Purge_Logs_idx_01] ON [dbo].[fxtb_Purge_Logs]
                                        (
	                                        [xPurgeID] ASC 
	                                        ,[xPurgeCtlDate] ASC 
                                        ) ON [gartevio_xsys_index]"
                };
            }
            catch { throw; }
        }

        /// <summary>
        /// Returns the drop-if-present and create statements for [fxtb_Purge_RecList]. The table
        /// has no primary key or clustered index, so it is stored as a heap on [gartevio_xsys_data]
        /// and accepts fully duplicate rows. Only xPurgeID and xPurgeType are required. The three
        /// nonclustered indexes on [gartevio_xsys_index] pair xMessageID with xBatchNo, xPurgeType
        /// with xBatchNo, and xMessageID with xRecCrBatchNo.
        /// </summary>
        public static List<string> PurgeRecList_Create()
        {
            try
            {
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxtb_Purge_RecList', 'U' ) IS NOT NULL 
                                        DROP TABLE [dbo].[fxtb_Purge_RecList] ",

                    @"CREATE table [dbo].[fxtb_Purge_RecList] 
                                        ( 
	                                        xPurgeID int NOT NULL 
	                                        ,xMessageID bigint NULL 
	                                        ,xPurgeType nvarchar(10) NOT NULL 
	                                        ,xMaskPurgeFolderName nvarchar(255) NULL 
	                                        ,xDomainID bigint NULL 
	                                        ,xExtraCount int NULL 
	                                        ,xBatchNo varchar(20) NULL 
	                                        ,xBatchDate datetime NULL,
                                            xRecCrBatchNo varchar(20) NULL
                                        ) ON [gartevio_xsys_data]

                                        CREATE NONCLUSTERED INDEX [fxtb_Purge_RecList_idx_01] ON [dbo].[fxtb_Purge_RecList]
                                        (
	                                        [xMessageID] ASC 
                                            ,[xBatchNo] ASC
                                        ) ON [gartevio_xsys_index]

                                        CREATE NONCLUSTERED INDEX [fxtb_Purge_RecList_idx_02] ON [fxtb_Purge_RecList]
                                        (
	                                        xPurgeType ASC
	                                        ,xBatchNo ASC 
                                        ) ON [gartevio_xsys_index]

                                        CREATE NONCLUSTERED INDEX [fxtb_Purge_RecList_idx_03] ON [fxtb_Purge_RecList]
                                        (
	                                        xMessageID ASC
	                                        ,xRecCrBatchNo ASC 
                                        ) ON [gartevio_xsys_index];"
                };
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_Purge_Profiles]
        /// <summary>
        /// Returns one batch for [fxtb_Purge_Profiles]: a reseed from
        /// Constant.SeedValue.PurgeProfiles, a rebuild of the clustered index on xPurgeID, and
        /// idx_01 on xDomainID, both on [gartevio_xsys_index]. Ten arguments fill {0} to {9}, and
        /// the PK index named in {2} must already exist.
        /// </summary>
        public static string PurgeProfiles_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC) ON [{9}]",
                                                        "fxtb_Purge_Profiles", Constant.SeedValue.PurgeProfiles, "fxtb_Purge_Profiles_PK" , "fxtb_Purge_Profiles", 
                                                            "xPurgeID", "gartevio_xsys_index", "fxtb_Purge_Profiles_idx_01", "fxtb_Purge_Profiles", "xDomainID", "gartevio_xsys_index");
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_System_Lic]
        /// <summary>
        /// Returns one batch for [fxtb_System_Lic] whose seed is the literal 401 rather than a
        /// Constant.SeedValue member. Worked case: on a table that already holds rows, the next
        /// xLicID is 402; on one that has never held rows, the first is 401. idx_01 keys (xLicType,
        /// xLicSourceID), so a seek needs xLicType.
        /// </summary>
        public static string SystemLic_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC, [{9}] ASC) ON [{10}]",
                                                        "fxtb_System_Lic", 401, "fxtb_System_Lic_PK" , "fxtb_System_Lic", 
                                                            "xLicID", "gartevio_xsys_index", "fxtb_System_Lic_idx_01", "fxtb_System_Lic", "xLicType", "xLicSourceID", "gartevio_xsys_index");
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_System_Ser]
        /// <summary>
        /// Returns only a reseed and a clustered rebuild for [fxtb_System_Ser]; no nonclustered
        /// index is created. With the literal seed 2007001, the next xUniqueID is 2007002 on a
        /// table that already holds rows. Six arguments fill {0} to {5}.
        /// </summary>
        public static string SystemSer_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]",
                                                        "fxtb_System_Ser", 2007001, "fxtb_System_Ser_PK", "fxtb_System_Ser", 
                                                            "xUniqueID" , "gartevio_xsys_index");
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_System_Ver]
        /// <summary>
        /// Returns the drop-if-present and create statements for [fxtb_System_Ver] as two list
        /// items. Running both discards any existing rows, and xVerUniqueID restarts at 2008001,
        /// then 2008002 and so on. xVersionName is required and holds up to 1000 characters. The
        /// clustered primary key's ON clause places the rows on [gartevio_xsys_index].
        /// </summary>
        public static List<string> SystemVer_Create()
        {
            try
            {
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxtb_System_Ver', 'U' ) IS NOT NULL 
                                    DROP TABLE [dbo].[fxtb_System_Ver] ",

                    @"CREATE TABLE [dbo].[fxtb_System_Ver]
                                        (
	                                        xVerUniqueID int IDENTITY(2008001,1) NOT NULL 
	                                        ,xVersionName nvarchar(1000) NOT NULL 
	                                        ,xVersionNo nvarchar(50) NULL 
	                                        ,xInstallDate datetime NULL 
	                                        ,xLastUpdateDate datetime NULL

	                                        CONSTRAINT [fxtb_System_Ver_PK] PRIMARY KEY CLUSTERED 
	                                        (
		                                        xVerUniqueID ASC
	                                        ) ON [gartevio_xsys_index]
                                        ) ON [gartevio_xsys_data]"
                };
            }
            catch { throw; }
        }
        #endregion

        #region For Table: [fxtb_Templates_Raw_Compts]
        /// <summary>
        /// Returns a reseed from Constant.SeedValue.TemplatesRawCompts and a rebuild of the
        /// clustered index on xTemplateComptID onto [gartevio_xsys_index]. DROP_EXISTING looks up
        /// the index by the name in {2}, fxtb_Template_Compts_PK, on the table in {3},
        /// fxtb_Templates_Raw_Compts. The index on that table must carry exactly that name, or the
        /// statement fails.
        /// </summary>
        public static string TemplatesRawCompts_Alter()
        {
            try
            {
                return string.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]",
                                                        "fxtb_Templates_Raw_Compts", Constant.SeedValue.TemplatesRawCompts, "fxtb_Template_Compts_PK", "fxtb_Templates_Raw_Compts", 
                                                            "xTemplateComptID", "gartevio_xsys_index");
            }
            catch { throw; }
        }
        #endregion
    }
}
