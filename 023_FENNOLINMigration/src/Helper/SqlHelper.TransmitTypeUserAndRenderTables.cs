/*
 * Builds T-SQL scripts as strings for creating, seeding and re-indexing tables, and hands them
 * back to a caller that runs them. No method here executes SQL or keeps state, so each call is
 * independent and repeatable. The scripts still depend on each other once run. A seed needs its
 * table, an _Alter needs the table and its existing clustered index, and Guid_Add needs rows and
 * the xUID and xDID columns to be present. Each method wraps its body in a try whose catch
 * rethrows with a bare throw, so any exception reaches the caller unchanged with its stack intact.
 */
using System;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        /// <summary>
        /// Returns the script for transmit table 4: a CREATE TABLE followed by a CREATE INDEX in
        /// the same string. The two statements are separated only by whitespace, which T-SQL
        /// accepts. The table is created first, so the index statement always finds it when the
        /// batch runs in order.
        /// </summary>
        public static string MessagesTransmits4_Create()
        {
            try
            {
                // The clustered primary key on xMsgTransmitID means two rows with the same
                // transmit id are rejected at insert. The key's index is placed on the
                // gartevio_xmsg_index filegroup and the table on gartevio_xmsg_data. The column
                // list is repeated in tables 5, 6, 7 and 11, so a schema change has to be made in
                // all five strings to keep them alike.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_4] 
                                (
	                                xMsgTransmitID bigint NOT NULL
	                                ,xMsgTransactID bigint NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xScheduleDate datetime NULL
	                                ,xPriority int NOT NULL
	                                ,xAttemptMaxNo int NULL 
	                                ,xAttemptNo int NOT NULL 
 	                                ,xPageCountInit int NULL 
	                                ,xStartPageNo int NULL
	                                ,xPageCountSent int NULL
	                                ,xTransmitStatus int NULL
	                                ,xCompleteDate datetime NULL
	                                ,xPortNo int NULL
	                                ,xBoardID nvarchar(125) NULL
	                                ,xServerIP nvarchar(25) NULL 
	                                ,xAgentID int NULL
	                                ,xFaxProtocol nvarchar(20) NULL
	                                ,xTransmitSpeed int NULL
	                                ,xCallDuration int NULL
	                                ,xTransmitDuration int NULL 
	                                ,xFaxResolution	nvarchar(25) NULL
	                                ,xFaxDialString nvarchar(50) NULL
	                                ,xCalledNumber nvarchar(225) NULL 
	                                ,xCallingNumber nvarchar(225) NULL 
	                                ,xRemoteCSID nvarchar(100) NULL 
	                                ,xRoutingInfo nvarchar(100) NULL 
	                                ,xCompressionMode nvarchar(256) NULL 
	                                ,xErrorID int NULL 
	                                ,xErrorInfo nvarchar(150) NULL
	                                ,xErrorExtended nvarchar(1000) NULL

	                                CONSTRAINT [fxtb_Messages_Transmits_4_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_4_idx_01] ON [dbo].[fxtb_Messages_Transmits_4] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                // A bare throw rethrows the original exception with its stack trace intact, unlike
                // throw ex, which would reset the trace.
                throw;
            }
        }

        /// <summary>
        /// Same schema as table 4. Only the table name and the constraint and index names change,
        /// to carry the _5 suffix. SQL Server requires constraint and index names to be unique, so
        /// the suffix on the PK name matters.
        /// </summary>
        public static string MessagesTransmits5_Create()
        {
            try
            {
                // A second CREATE TABLE with the _5 names fails if this table already exists, so
                // the script runs only once per database.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_5] 
                                (
	                                xMsgTransmitID bigint NOT NULL
	                                ,xMsgTransactID bigint NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xScheduleDate datetime NULL
	                                ,xPriority int NOT NULL
	                                ,xAttemptMaxNo int NULL 
	                                ,xAttemptNo int NOT NULL 
 	                                ,xPageCountInit int NULL 
	                                ,xStartPageNo int NULL
	                                ,xPageCountSent int NULL
	                                ,xTransmitStatus int NULL
	                                ,xCompleteDate datetime NULL
	                                ,xPortNo int NULL
	                                ,xBoardID nvarchar(125) NULL
	                                ,xServerIP nvarchar(25) NULL 
	                                ,xAgentID int NULL
	                                ,xFaxProtocol nvarchar(20) NULL
	                                ,xTransmitSpeed int NULL
	                                ,xCallDuration int NULL
	                                ,xTransmitDuration int NULL 
	                                ,xFaxResolution	nvarchar(25) NULL
	                                ,xFaxDialString nvarchar(50) NULL
	                                ,xCalledNumber nvarchar(225) NULL 
	                                ,xCallingNumber nvarchar(225) NULL 
	                                ,xRemoteCSID nvarchar(100) NULL 
	                                ,xRoutingInfo nvarchar(100) NULL 
	                                ,xCompressionMode nvarchar(256) NULL 
	                                ,xErrorID int NULL 
	                                ,xErrorInfo nvarchar(150) NULL
	                                ,xErrorExtended nvarchar(1000) NULL

	                                CONSTRAINT [fxtb_Messages_Transmits_5_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_5_idx_01] ON [dbo].[fxtb_Messages_Transmits_5] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same column set, key and xMsgTransactID index as the other numbered transmit tables,
        /// under the _6 names.
        /// </summary>
        public static string MessagesTransmits6_Create()
        {
            try
            {
                // The nonclustered index on xMsgTransactID lets queries look up all transmit rows
                // for one transaction without scanning the clustered key order.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_6]  
                                (
	                                xMsgTransmitID bigint NOT NULL
	                                ,xMsgTransactID bigint NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xScheduleDate datetime NULL
	                                ,xPriority int NOT NULL
	                                ,xAttemptMaxNo int NULL 
	                                ,xAttemptNo int NOT NULL 
 	                                ,xPageCountInit int NULL 
	                                ,xStartPageNo int NULL
	                                ,xPageCountSent int NULL
	                                ,xTransmitStatus int NULL
	                                ,xCompleteDate datetime NULL
	                                ,xPortNo int NULL
	                                ,xBoardID nvarchar(125) NULL
	                                ,xServerIP nvarchar(25) NULL 
	                                ,xAgentID int NULL
	                                ,xFaxProtocol nvarchar(20) NULL
	                                ,xTransmitSpeed int NULL
	                                ,xCallDuration int NULL
	                                ,xTransmitDuration int NULL 
	                                ,xFaxResolution	nvarchar(25) NULL
	                                ,xFaxDialString nvarchar(50) NULL
	                                ,xCalledNumber nvarchar(225) NULL 
	                                ,xCallingNumber nvarchar(225) NULL 
	                                ,xRemoteCSID nvarchar(100) NULL 
	                                ,xRoutingInfo nvarchar(100) NULL 
	                                ,xCompressionMode nvarchar(256) NULL 
	                                ,xErrorID int NULL 
	                                ,xErrorInfo nvarchar(150) NULL
	                                ,xErrorExtended nvarchar(1000) NULL

	                                CONSTRAINT [fxtb_Messages_Transmits_6_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_6_idx_01] ON [dbo].[fxtb_Messages_Transmits_6] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Copy of the transmit schema for table 7. Keep its column list in step with tables 4, 5,
        /// 6 and 11.
        /// </summary>
        public static string MessagesTransmits7_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_7]  
                                (
	                                xMsgTransmitID bigint NOT NULL
	                                ,xMsgTransactID bigint NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xScheduleDate datetime NULL
	                                ,xPriority int NOT NULL
	                                ,xAttemptMaxNo int NULL 
	                                ,xAttemptNo int NOT NULL 
 	                                ,xPageCountInit int NULL 
	                                ,xStartPageNo int NULL
	                                ,xPageCountSent int NULL
	                                ,xTransmitStatus int NULL
	                                ,xCompleteDate datetime NULL
	                                ,xPortNo int NULL
	                                ,xBoardID nvarchar(125) NULL
	                                ,xServerIP nvarchar(25) NULL 
	                                ,xAgentID int NULL
	                                ,xFaxProtocol nvarchar(20) NULL
	                                ,xTransmitSpeed int NULL
	                                ,xCallDuration int NULL
	                                ,xTransmitDuration int NULL 
	                                ,xFaxResolution	nvarchar(25) NULL
	                                ,xFaxDialString nvarchar(50) NULL
	                                ,xCalledNumber nvarchar(225) NULL 
	                                ,xCallingNumber nvarchar(225) NULL 
	                                ,xRemoteCSID nvarchar(100) NULL 
	                                ,xRoutingInfo nvarchar(100) NULL 
	                                ,xCompressionMode nvarchar(256) NULL 
	                                ,xErrorID int NULL 
	                                ,xErrorInfo nvarchar(150) NULL
	                                ,xErrorExtended nvarchar(1000) NULL

	                                CONSTRAINT [fxtb_Messages_Transmits_7_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_7_idx_01] ON [dbo].[fxtb_Messages_Transmits_7] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Copy of the transmit schema under the _11 names. Beyond the names, it differs from the
        /// others only in trailing whitespace.
        /// </summary>
        public static string MessagesTransmits11_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_11] 
                                (
	                                xMsgTransmitID bigint NOT NULL
	                                ,xMsgTransactID bigint NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xScheduleDate datetime NULL
	                                ,xPriority int NOT NULL
	                                ,xAttemptMaxNo int NULL 
	                                ,xAttemptNo int NOT NULL 
 	                                ,xPageCountInit int NULL 
	                                ,xStartPageNo int NULL
	                                ,xPageCountSent int NULL
	                                ,xTransmitStatus int NULL
	                                ,xCompleteDate datetime NULL
	                                ,xPortNo int NULL
	                                ,xBoardID nvarchar(125) NULL
	                                ,xServerIP nvarchar(25) NULL 
	                                ,xAgentID int NULL
	                                ,xFaxProtocol nvarchar(20) NULL
	                                ,xTransmitSpeed int NULL
	                                ,xCallDuration int NULL
	                                ,xTransmitDuration int NULL 
	                                ,xFaxResolution	nvarchar(25) NULL
	                                ,xFaxDialString nvarchar(50) NULL
	                                ,xCalledNumber nvarchar(225) NULL 
	                                ,xCallingNumber nvarchar(225) NULL 
	                                ,xRemoteCSID nvarchar(100) NULL 
	                                ,xRoutingInfo nvarchar(100) NULL 
	                                ,xCompressionMode nvarchar(256) NULL 
	                                ,xErrorID int NULL 
	                                ,xErrorInfo nvarchar(150) NULL
	                                ,xErrorExtended nvarchar(1000) NULL 

	                                CONSTRAINT [fxtb_Messages_Transmits_11_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_11_idx_01] ON [dbo].[fxtb_Messages_Transmits_11] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a narrower table that holds one row per transmit id with its transaction id,
        /// xBaseAddrTypeID, a sequence and a message id. This sets it apart from the detailed
        /// numbered tables.
        /// </summary>
        public static string MessagesTransmitsAll_Create()
        {
            try
            {
                // Three nonclustered indexes follow the table. idx_01 serves lookups by
                // transaction, and idx_02 by message. idx_03 keys on xMessageID then
                // xBaseAddrTypeID, so a filter on both columns can seek straight to matching rows.
                // xMessageID and xMsgTransmitSeq allow NULL, so rows with no message id still fit
                // and sort together at the front of idx_02.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_All] 
                                ( 
	                                xMsgTransmitID bigint NOT NULL 
	                                ,xMsgTransactID bigint NOT NULL 
	                                ,xBaseAddrTypeID int NOT NULL 
	                                ,xMsgTransmitSeq int NULL 
	                                ,xMessageID bigint NULL
 
	                                CONSTRAINT [fxtb_Messages_Transmits_All_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xMsgTransmitID] ASC 
	                                ) ON [gartevio_xmsg_index] 
                                ) ON [gartevio_xmsg_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_All_idx_01] ON [dbo].[fxtb_Messages_Transmits_All] 
                                ( 
	                                [xMsgTransactID] ASC 
                                ) ON [gartevio_xmsg_index] 

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_All_idx_02] ON [dbo].[fxtb_Messages_Transmits_All] 
                                ( 
	                                [xMessageID] ASC 
                                ) ON [gartevio_xmsg_index] 

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_All_idx_03] ON [dbo].[fxtb_Messages_Transmits_All] 
                                ( 
	                                [xMessageID] ASC 
	                                ,[xBaseAddrTypeID] ASC 
                                ) ON [gartevio_xmsg_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for the message type lookup keyed by xMsgTypeID.
        /// MessagesTypes_Seed fills it afterwards.
        /// </summary>
        public static string MessagesTypes_Create()
        {
            try
            {
                // No filegroup follows the table's closing parenthesis here. Only the primary
                // key's ON clause names one, gartevio_xmsg_index.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Types] 
                                ( 
	                                xMsgTypeID int NOT NULL
	                                ,xMsgTypeName nvarchar(50) NULL 
	                                ,xMsgTypeDesc nvarchar(100) NULL

	                                CONSTRAINT [fxtb_Messages_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xMsgTypeID] ASC 
	                                ) ON [gartevio_xmsg_index]
                                )";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns two INSERTs for ids 1 and 2. Because xMsgTypeID is the primary key, running this
        /// seed a second time fails with a duplicate key error on the first statement.
        /// </summary>
        public static string MessagesTypes_Seed()
        {
            try
            {
                // N'' prefixes keep the literals Unicode, to match the nvarchar columns.
                return @"INSERT INTO dbo.fxtb_Messages_Types (xMsgTypeID,xMsgTypeName,xMsgTypeDesc) VALUES (1,N'Outbound',N'Outbound message'); 
                                INSERT INTO dbo.fxtb_Messages_Types (xMsgTypeID,xMsgTypeName,xMsgTypeDesc) VALUES (2,N'Inbound',N'Inbound message');";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for the priority table. Its key xPrioLevel is paired with a
        /// separate xPrioValue, and both plus the label are NOT NULL, so a seed row must supply all
        /// three.
        /// </summary>
        public static string PriorityLevels_Create()
        {
            try
            {
                // Unlike the message tables, this one and the other lookup tables below use the
                // gartevio_xsys_data and gartevio_xsys_index filegroups.
                return @"CREATE TABLE [dbo].[fxtb_Priority_Levels] 
                                ( 
	                                xPrioLevel int NOT NULL
	                                ,xPrioLabel nvarchar(100) NOT NULL 
	                                ,xPrioValue int NOT NULL 

	                                CONSTRAINT [fxtb_Priority_Levels_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xPrioLevel] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Seeds four levels whose numbers differ from their stored values. For example, level 2
        /// 'Normal' carries xPrioValue 60 and level 3 'High' carries 70. The step from level 0 to
        /// level 1 is 40 (10 to 50), while later steps are 10. Code that compares priorities has to
        /// choose between the level and the value.
        /// </summary>
        public static string PriorityLevels_Seed()
        {
            try
            {
                // Statements end with semicolons and run in order. A duplicate xPrioLevel in any
                // line stops that insert with a key violation.
                return @"INSERT INTO dbo.fxtb_Priority_Levels (xPrioLevel,xPrioLabel,xPrioValue) VALUES (0,N'Lowest',10);
                                INSERT INTO dbo.fxtb_Priority_Levels (xPrioLevel,xPrioLabel,xPrioValue) VALUES (1,N'Low',50); 
                                INSERT INTO dbo.fxtb_Priority_Levels (xPrioLevel,xPrioLabel,xPrioValue) VALUES (2,N'Normal',60); 
                                INSERT INTO dbo.fxtb_Priority_Levels (xPrioLevel,xPrioLabel,xPrioValue) VALUES (3,N'High',70);";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for the process sign lookup. It has an int key and optional
        /// name and description columns.
        /// </summary>
        public static string ProcessSigns_Create()
        {
            try
            {
                // The table has three columns in the order id, name, desc. ProcessSigns_Seed
                // depends on that order because its inserts name no columns.
                return @"CREATE TABLE [dbo].[fxtb_Process_Signs]
                                ( 
	                                xProcessSignID int NOT NULL 
	                                ,xProcessSignName nvarchar(50) NULL 
	                                ,xProcessSignDesc nvarchar(100) NULL 

	                                CONSTRAINT [fxtb_Process_Signs_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xProcessSignID] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Seeds ids 1 through 6, which pair New and Old forms of owned, forwarded-out and
        /// forwarded-in states.
        /// </summary>
        public static string ProcessSigns_Seed()
        {
            try
            {
                // INSERT ... SELECT without a column list maps values by column position. Adding,
                // removing or reordering a column in ProcessSigns_Create makes these rows fail or
                // land in the wrong columns. The primary key rejects a second run.
                return @"INSERT INTO dbo.fxtb_Process_Signs SELECT 1,N'New - Owned Unviewed',N'new unviewed message transaction';
                                INSERT INTO dbo.fxtb_Process_Signs SELECT 2,N'Old - Owned Viewed',N'old viewed message transaction';
                                INSERT INTO dbo.fxtb_Process_Signs SELECT 3,N'New - Forwarded Out',N'forward out new unviewed to other user';
                                INSERT INTO dbo.fxtb_Process_Signs SELECT 4,N'Old - Forwarded Out',N'forward out viewed to other user';
                                INSERT INTO dbo.fxtb_Process_Signs SELECT 5,N'New - Forwarded In',N'new unviewed forwarded received from other user';
                                INSERT INTO dbo.fxtb_Process_Signs SELECT 6,N'Old - Forwarded In',N'old viewed forwarded received from other user';";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for the user table plus an index on xDomainID, joined by a
        /// semicolon into one script.
        /// </summary>
        public static string Users_Create()
        {
            try
            {
                // xIsMultipleLogin defaults to 0, so an insert may omit it. Every other NOT NULL
                // column has no default and must be supplied. TEXTIMAGE_ON sends the
                // VARBINARY(MAX) storage for xUserPwd to gartevio_xuser_data, apart from the key
                // on gartevio_xuser_index. The xDomainID index is created on the data filegroup
                // named in its own ON clause.
                return @"CREATE TABLE [dbo].[fxtb_Users] 
                                (
                                    [xUserID]          BIGINT          NOT NULL,
                                    [xDomainID]        BIGINT          NOT NULL,
                                    [xUserName]        NVARCHAR (100)  NOT NULL,
                                    [xUserPwd]         VARBINARY (MAX) NOT NULL,
                                    [xRoleID]          INT             NOT NULL,
                                    [xUserTypeID]      INT             NOT NULL,
                                    [xIsMultipleLogin] BIT             DEFAULT ((0)) NOT NULL,
                                    [xIsExternalAuth]  INT             NOT NULL,
                                    [xIsUserActive]    INT             NOT NULL,
                                    [xUserCrDate]      DATETIME        NOT NULL,
                                    [xSyncObjectID]    NVARCHAR (255)  NULL,
                                    [xSyncUserName]    NVARCHAR (255)  NULL,
                                    [xDesc]            NVARCHAR (255)  NULL,
                                    [xLastLoginDate]   DATETIME        NULL,
                                    [xLastSyncDate]    DATETIME        NULL,
                                    [xLastUpdateDate]  DATETIME        NULL,
                                    CONSTRAINT [fxtb_Users_PK] PRIMARY KEY CLUSTERED ([xUserID] ASC) ON [gartevio_xuser_index]
                                ) TEXTIMAGE_ON [gartevio_xuser_data];

                                CREATE NONCLUSTERED INDEX [fxtb_Users_idx_01]
                                    ON [dbo].[fxtb_Users]([xDomainID] ASC)
                                    ON [gartevio_xuser_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a script that rebuilds the user table's primary key index, then creates the
        /// xDomainID index, with names filled into a template by string.Format.
        /// </summary>
        public static string Users_Alter()
        {
            try
            {
                // WITH (DROP_EXISTING = ON) rebuilds the existing fxtb_Users_PK in one step
                // instead of dropping and recreating it, and moves it to the filegroup in the ON
                // clause. The statement fails if no index of that name exists. Because a primary
                // key backs that index, the rebuild has to stay UNIQUE on xUserID. The second
                // CREATE INDEX has no DROP_EXISTING, so it succeeds only while no index named
                // fxtb_Users_idx_01 exists yet on the table.
                return string.Format(
                            @"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX [{4}] ON [dbo].[{5}]
                                                            ([{6}] ASC) ON [{7}]",
                            "fxtb_Users_PK",
                            "fxtb_Users",
                            "xUserID",
                            "gartevio_xuser_index",
                            "fxtb_Users_idx_01",
                            "fxtb_Users",
                            "xDomainID",
                            "gartevio_xuser_data");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a single rebuild of fxtb_Users_Cfg_PK as a unique clustered index over the pair
        /// xUserID, xConfigID on gartevio_xuser_index.
        /// </summary>
        public static string UsersCfg_Alter()
        {
            try
            {
                // Uniqueness applies to the pair. For example, user 5 may hold configs 1 and 2,
                // but a second row for (5, 1) is rejected. DROP_EXISTING requires the index to be
                // present already.
                return string.Format(
                            @"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC, [{3}] ASC) WITH (DROP_EXISTING = ON) ON [{4}]",
                            "fxtb_Users_Cfg_PK",
                            "fxtb_Users_Cfg",
                            "xUserID",
                            "xConfigID",
                            "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a rebuild of the group entry table's key on xRecUID and a new index on xGroupID,
        /// both on gartevio_xuser_index.
        /// </summary>
        public static string UsersGroupEntrys_Alter()
        {
            try
            {
                // The PK name uses User_Group while the table name uses Users_Group. Both are
                // passed as separate arguments, so each must match the actual object name for
                // DROP_EXISTING to find the index.
                return string.Format(
                            @"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX [{4}] ON [dbo].[{5}]
                                                            ([{6}] ASC) ON [{7}]",
                            "fxtb_User_Group_Entrys_PK",
                            "fxtb_Users_Group_Entrys",
                            "xRecUID",
                            "gartevio_xuser_index",
                            "fxtb_User_Group_Entrys_idx_01",
                            "fxtb_Users_Group_Entrys",
                            "xGroupID",
                            "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the create script for the role lookup. xRoleName is NOT NULL, so every seeded
        /// role must have a name.
        /// </summary>
        public static string UsersRoles_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Users_Roles] 
                                (
	                                xRoleID int NOT NULL
	                                ,xRoleName nvarchar(50) NOT NULL 

	                                CONSTRAINT [fxtb_Users_Roles_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xRoleID] ASC
	                                ) ON [gartevio_xsys_index]
                                ) ON [gartevio_xsys_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Seeds role ids 1 through 4. Those ids are the values that a user row's xRoleID is
        /// expected to hold.
        /// </summary>
        public static string UsersRoles_Seed()
        {
            try
            {
                // Each INSERT names its columns, so these rows keep working if columns are added
                // later with defaults. Rerunning the seed fails on the first existing key.
                return @"INSERT INTO dbo.fxtb_Users_Roles (xRoleID,xRoleName) VALUES (1,N'SYSTEM ADMIN');
                                INSERT INTO dbo.fxtb_Users_Roles (xRoleID,xRoleName) VALUES (2,N'DOMAIN ADMIN');
                                INSERT INTO dbo.fxtb_Users_Roles (xRoleID,xRoleName) VALUES (3,N'SUPER USER');
                                INSERT INTO dbo.fxtb_Users_Roles (xRoleID,xRoleName) VALUES (4,N'STANDARD USER');";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for user status definitions, keyed by an int id with a
        /// 30-character label.
        /// </summary>
        public static string UserStatus_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_User_StatusType] 
                                (
	                                xStatusID int NOT NULL
	                                ,xStatusDef nvarchar(30) NOT NULL

	                                CONSTRAINT [fxtb_User_StatusType_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xStatusID] ASC
	                                ) ON [gartevio_xsys_index]
                                ) ON [gartevio_xsys_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Seeds statuses 0 through 3, so 0 is a real status here rather than a missing value.
        /// </summary>
        public static string UserStatus_Seed()
        {
            try
            {
                // The longest label is 8 characters, well inside the nvarchar(30) limit. A label
                // over 30 characters would make that insert fail with a truncation error.
                return @"INSERT INTO dbo.fxtb_User_StatusType (xStatusID,xStatusDef) VALUES (0,N'Inactive'); 
                                INSERT INTO dbo.fxtb_User_StatusType (xStatusID,xStatusDef) VALUES (1,N'Active'); 
                                INSERT INTO dbo.fxtb_User_StatusType (xStatusID,xStatusDef) VALUES (2,N'Blocked'); 
                                INSERT INTO dbo.fxtb_User_StatusType (xStatusID,xStatusDef) VALUES (3,N'Deleted'); ";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the create script for visibility types. Only the id and label are required, and
        /// xIsUserOption and xAllowRoleID are optional ints.
        /// </summary>
        public static string VisibilityTypes_Create()
        {
            try
            {
                return @"CREATE TABLE [dbo].[fxtb_Visibility_Types] 
                                ( 
	                                xVisibilityID int NOT NULL 
	                                ,xVisibilityLabel nvarchar(50) NOT NULL 
	                                ,xVisibilityDesc nvarchar(100) NULL 
	                                ,xIsUserOption int NULL 
	                                ,xAllowRoleID int NULL

	                                CONSTRAINT [fxtb_Visibility_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xVisibilityID] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Seeds four visibility types with xAllowRoleID left NULL on every row. Private, Public
        /// and Disabled have xIsUserOption 1, while Global has 0.
        /// </summary>
        public static string VisibilityTypes_Seed()
        {
            try
            {
                // A trailing line of whitespace inside the literal is harmless to SQL Server. The
                // single quotes in the descriptions need no escaping because none of the texts
                // contains an apostrophe.
                return @"INSERT INTO dbo.fxtb_Visibility_Types (xVisibilityID,xVisibilityLabel,xVisibilityDesc,xIsUserOption,xAllowRoleID) VALUES (1,N'Private',N'Can be viewed by oneself only.',1,NULL); 
                                INSERT INTO dbo.fxtb_Visibility_Types (xVisibilityID,xVisibilityLabel,xVisibilityDesc,xIsUserOption,xAllowRoleID) VALUES (2,N'Public',N'Can be viewed by oneself and other users under the same Domain only.',1,NULL); 
                                INSERT INTO dbo.fxtb_Visibility_Types (xVisibilityID,xVisibilityLabel,xVisibilityDesc,xIsUserOption,xAllowRoleID) VALUES (3,N'Global',N'Can be viewed by oneself and all users in WelsaRix system.',0,NULL); 
                                INSERT INTO dbo.fxtb_Visibility_Types (xVisibilityID,xVisibilityLabel,xVisibilityDesc,xIsUserOption,xAllowRoleID) VALUES (4,N'Disabled',N'Diabled',1,NULL); 
                                ";
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns a script that rebuilds the render table's key on xRenderingID, then adds indexes
        /// on xSourceID and xRenderJobID, all on gartevio_xqueue_index.
        /// </summary>
        public static string WFRender_Alter()
        {
            try
            {
                // Twelve arguments fill placeholders {0} to {11} in order, four per statement:
                // index name, table, column and filegroup. Index names are inserted without
                // brackets, so they must stay valid plain identifiers. A literal brace added to
                // the template would have to be doubled, or string.Format throws a
                // FormatException, which the catch passes on.
                return string.Format(
                            @"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                            ([{6}] ASC) ON [{7}]
                                                        CREATE NONCLUSTERED INDEX {8} ON [dbo].[{9}]
                                                            ([{10}] ASC) ON [{11}]",
                            "fxtb_WF_Render_PK", "fxtb_WF_Render", "xRenderingID", "gartevio_xqueue_index",
                            "fxtb_WF_Render_idx_01", "fxtb_WF_Render", "xSourceID", "gartevio_xqueue_index",
                            "fxtb_WF_Render_idx_02", "fxtb_WF_Render", "xRenderJobID", "gartevio_xqueue_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the same three-statement pattern for the render jobs table: a rebuild of the key
        /// on xRenderJobID and new indexes on xRenderStatus and xUniqueStamp.
        /// </summary>
        public static string WFRenderJobs_Alter()
        {
            try
            {
                // Only the first statement uses DROP_EXISTING. If idx_01 or idx_02 already exists,
                // their CREATE fails after the key rebuild has run, unless the caller wraps the
                // batch in a transaction.
                return string.Format(
                            @"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                            ([{6}] ASC) ON [{7}]
                                                        CREATE NONCLUSTERED INDEX {8} ON [dbo].[{9}]
                                                            ([{10}] ASC) ON [{11}]",
                            "fxtb_WF_Render_Jobs_PK", "fxtb_WF_Render_Jobs", "xRenderJobID", "gartevio_xqueue_index",
                            "fxtb_WF_Render_jobs_idx_01", "fxtb_WF_Render_Jobs", "xRenderStatus", "gartevio_xqueue_index",
                            "fxtb_WF_Render_jobs_idx_02", "fxtb_WF_Render_Jobs", "xUniqueStamp", "gartevio_xqueue_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a script that writes a fresh 32-character identifier into xUID for eight fixed
        /// user ids and into xDID for two fixed domain ids, then makes both columns NOT NULL.
        /// </summary>
        public static string Guid_Add()
        {
            try
            {
                // ToString("N") gives 32 hex digits with no hyphens, exactly NVARCHAR(32). Each
                // call to NewGuid yields a new value, so every call to Guid_Add returns different
                // ids. An UPDATE whose id has no row changes nothing and raises no error. The
                // final ALTER ... NOT NULL fails if any row in either table still holds NULL, so
                // these UPDATEs must run before it and must cover every existing row.
                return string.Format(
                            @"UPDATE [dbo].[fxtb_Users] SET [xUID] = '{0}' WHERE [xUserID] = 2001
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{1}' WHERE [xUserID] = 2002
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{2}' WHERE [xUserID] = 2003
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{3}' WHERE [xUserID] = 2004 
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{4}' WHERE [xUserID] = 2005 
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{5}' WHERE [xUserID] = 2006 
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{6}' WHERE [xUserID] = 2007 
                                                    UPDATE [dbo].[fxtb_Users] SET [xUID] = '{7}' WHERE [xUserID] = 2114
                                                    UPDATE [dbo].[fxtb_Domains] SET [xDID] = '{8}' WHERE [xDomainID] = 0
                                                    UPDATE [dbo].[fxtb_Domains] SET [xDID] = '{9}' WHERE [xDomainID] = 1110 
                                                    ALTER TABLE [dbo].[fxtb_Users] ALTER COLUMN [xUID] NVARCHAR(32) NOT NULL
                                                    ALTER TABLE [dbo].[fxtb_Domains] ALTER COLUMN [xDID] NVARCHAR(32) NOT NULL", 
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"),
                            Guid.NewGuid().ToString("N"));
            }
            catch
            {
                throw;
            }
        }
    }
}
