/*
 * Builds SQL Server script text for a migration. Each method returns one batch as a string and
 * runs nothing itself, so the caller chooses when and in what order the scripts execute. The
 * _Create methods define routing, server type, storage, counter and transmit tables on fixed
 * filegroups. The _Seed methods fill lookup tables with fixed keys, and the _Alter methods rebuild
 * existing clustered indexes onto filegroups named in Constant. A _Seed must run after its
 * _Create, RouteOBRules_Create must run before RouteOBRulesAttempts_Create, and each _Alter needs
 * its table and key index to exist already.
 */
using System;
using System.Data.Entity.Migrations;
using _E = FENNOLIN.Entity;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        /// <summary>
        /// Creates the destination type table. The IDs are supplied explicitly and not by identity,
        /// so the seed controls them.
        /// </summary>
        public static string RouteDestTypes_Create()
        {
            // The try only wraps the return of a constant string. The catch rethrows with a bare
            // throw, which keeps the original stack trace, so callers see the same exception they
            // would see without the handler. Every method in this class follows this pattern.
            try
            {
                // xDestTypeID is NOT NULL and has no default, so an INSERT that leaves it out
                // fails. xDestTypeSelect is required and holds at most 30 characters, while
                // xDestTypeDesc may be NULL and holds at most 100.
                return @"CREATE TABLE [dbo].[fxtb_Route_Dest_Types] 
                                ( 
	                                xDestTypeID int NOT NULL 
	                                ,xDestTypeSelect nvarchar(30) NOT NULL 
	                                ,xDestTypeDesc nvarchar(100) NULL

	                                CONSTRAINT [fxtb_Route_Dest_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xDestTypeID] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch (Exception)
            {
                // Rethrows the same exception object unchanged.
                throw;
            }
        }

        /// <summary>
        /// Destination IDs 11 (USER) and 12 (GROUP) are fixed values. Code that compares against
        /// these numbers must change with them.
        /// </summary>
        public static string RouteDestTypes_Seed()
        {
            try
            {
                // The two INSERTs have no existence check. Running this text again on a seeded
                // table raises a primary key violation on ID 11 and again on ID 12.
                return @"INSERT INTO dbo.fxtb_Route_Dest_Types (xDestTypeID,xDestTypeSelect,xDestTypeDesc) VALUES (11,N'USER',N'USER'); 
                                INSERT INTO dbo.fxtb_Route_Dest_Types (xDestTypeID,xDestTypeSelect,xDestTypeDesc) VALUES (12,N'GROUP',N'GROUP');";
            }
            catch (Exception)
            {
                // This method only builds text, so any database error comes from the caller's
                // execution of the string, not from here.
                throw;
            }
        }

        /// <summary>
        /// Moves the existing primary-key index of the inbound rule table onto the system index
        /// filegroup. Unlike the other _Alter methods, the key column here is a literal and not a
        /// constant from Constant, so renaming that column does not update this script.
        /// </summary>
        public static string RouteIBRules_Alter()
        {
            // The string is interpolated, so Constant values are pasted into the SQL unquoted.
            // PKName appears without brackets and must be a plain identifier, while the table name
            // and filegroup are wrapped in square brackets. A literal brace in this text would
            // have to be written doubled, as {{ or }}, or the compiler reads it as a placeholder.
            try
            {
                // Fails if no index with the PK name exists, since DROP_EXISTING needs one to
                // replace.
                return $@"CREATE UNIQUE CLUSTERED INDEX {Constant.RouteIBRules.PKName} ON [dbo].[{Constant.RouteIBRules.TableName}] 
                                                        ([xIBRouteID] ASC) WITH (DROP_EXISTING = ON) ON [{Constant.FilegroupSecondary.SystemIndex}]";
            }
            catch (Exception)
            {
                // Rethrows unchanged. Building an interpolated string from constants raises no SQL
                // error, so failures show up only when the caller runs the result.
                throw;
            }
        }

        /// <summary>
        /// Creates the outbound rule table. The identity starts at 1, and xOBRouteID is the key
        /// that the attempts table references.
        /// </summary>
        public static string RouteOBRules_Create()
        {
            // The index on xRouteExpr1 is created in the same batch as the table. This works
            // because CREATE TABLE has already run by the time CREATE INDEX executes. xRouteExpr1
            // is nvarchar(255), up to 510 bytes, which is within the 900-byte limit for an index
            // key.
            try
            {
                // With IDENTITY(1,1) the first row gets xOBRouteID 1 and each later row one more.
                // A failed or rolled-back INSERT still uses up its number, so gaps can appear.
                // xOverridePriorityEnable has DEFAULT(0) but is not NOT NULL: an INSERT that omits
                // it stores 0, and one that passes NULL stores NULL. xServerType has no foreign
                // key here, so any int is accepted.
                return @"CREATE TABLE [dbo].[fxtb_Route_OB_Rules] 
                                ( 
	                                xOBRouteID int IDENTITY(1,1) NOT NULL 
	                                ,xCrDate datetime NOT NULL 
	                                ,xIsActive bit NOT NULL 
	                                ,xPriority int NULL 
	                                ,xRouteTypeID1 nvarchar(50) NULL 
	                                ,xRouteExpr1 nvarchar(255) NULL
	                                ,xRouteExprSrch1 nvarchar(255) NULL
	                                ,xRouteByString nvarchar(1000) NULL 
	                                ,xServerType int NULL 
	                                ,xAgentID int NULL
	                                ,xServerIP nvarchar(50) NULL 
	                                ,xPortAssignMethod nvarchar(15) NULL 
	                                ,xBoardID nvarchar(50) NULL 
	                                ,xPortID nvarchar(5) NULL 
	                                ,xIsRestrict bit NULL 
	                                ,xValidDay nvarchar(15) NULL 
	                                ,xValidBeginTime nvarchar(5) NULL 
	                                ,xValidEndTime nvarchar(5) NULL 
	                                ,xRmtUsn1 nvarchar(100) NULL 
	                                ,xRmtPwd1 varbinary(MAX) NULL 
	                                ,xRmtUsn2 nvarchar(100) NULL 
	                                ,xRmtPwd2 varbinary(MAX) NULL 
	                                ,xOverridePriorityEnable bit DEFAULT(0) 
	                                ,xOverridePriority int NULL

	                                CONSTRAINT [fxtb_Route_OB_Rules_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xOBRouteID] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Route_OB_Rules_idx_01] ON [dbo].[fxtb_Route_OB_Rules] 
                                ( 
	                                [xRouteExpr1] ASC
                                ) ON [gartevio_xsys_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged, like the other handlers.
                throw;
            }
        }

        /// <summary>
        /// Each row is one transmission attempt for an outbound rule. The foreign key means the
        /// rule must exist first, so RouteOBRules_Create has to run before this.
        /// </summary>
        public static string RouteOBRulesAttempts_Create()
        {
            // The nonclustered index leads with xOBRouteID, then xAttemptNo, then xIsActive
            // descending. A query for all attempts of one rule, read in attempt order, can seek on
            // it, but a search on xAttemptNo alone cannot, because xAttemptNo is not the leading
            // column. An INSERT whose xOBRouteID has no matching rule fails on the foreign key.
            // xCrDate and xAttemptNo have no default, so every INSERT must supply them.
            try
            {
                // The foreign key has no cascade. A rule that still has attempts cannot be deleted
                // until they are removed.
                return @"CREATE TABLE [dbo].[fxtb_Route_OB_Rules_Attempts] 
                                ( 
	                                xAttemptID int IDENTITY(1,1) NOT NULL 
	                                ,xOBRouteID int NOT NULL CONSTRAINT [fxtb_Route_OB_Rules_Attempts_xOBRouteID_FK] FOREIGN KEY (xOBRouteID) REFERENCES dbo.fxtb_Route_OB_Rules (xOBRouteID)
	                                ,xAttemptNo int NOT NULL 
	                                ,xCrDate datetime NOT NULL 
	                                ,xLastUpdDate datetime DEFAULT('')
	                                ,xLastUsedDate datetime DEFAULT('')
	                                ,xIsActive bit NOT NULL 
	                                ,xServerType int NULL 
	                                ,xAgentID int NULL
	                                ,xServerIP nvarchar(50) NULL 
	                                ,xPortAssignMethod nvarchar(15) NULL 
	                                ,xBoardID nvarchar(50) NULL 
	                                ,xPortID nvarchar(5) NULL 	
	                                ,xRmtUsn1 nvarchar(100) NULL 
	                                ,xRmtPwd1 varbinary(MAX) NULL 
	                                ,xRmtUsn2 nvarchar(100) NULL 
	                                ,xRmtPwd2 varbinary(MAX) NULL 

	                                CONSTRAINT [fxtb_Route_OB_Rules_Attempts_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xAttemptID] ASC 
	                                ) ON [gartevio_xsys_index] 	
                                ) ON [gartevio_xsys_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Route_OB_Rules_Attempts_idx_01] ON [fxtb_Route_OB_Rules_Attempts]
                                (
	                                [xOBRouteID] ASC
	                                ,[xAttemptNo] ASC 
	                                ,[xIsActive] DESC
                                ) ON [gartevio_xsys_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Creates the server type table. Its key has no identity, so every row needs an explicit
        /// xServerType.
        /// </summary>
        public static string RouteServerTypes_Create()
        {
            // xServerType is the clustered key, so rows are stored in the order of their numeric
            // type.
            try
            {
                // xServerLabel is required and holds at most 50 characters. No table in this file
                // declares a foreign key to xServerType. The xServerType columns of the outbound
                // rule and attempt tables therefore accept any int, not only the seeded 1 and 2.
                return @"CREATE TABLE [dbo].[fxtb_Route_Server_Types] 
                                ( 
	                                xServerType int NOT NULL
	                                ,xServerLabel nvarchar(50) NOT NULL 

	                                CONSTRAINT [fxtb_Route_Server_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xServerType] ASC
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Seeds server type 1 as a fax agent and 2 as a fax server. Outbound rules and attempts
        /// store these numbers in xServerType.
        /// </summary>
        public static string RouteServerTypes_Seed()
        {
            try
            {
                // New server types need numbers not already used, because the key is supplied
                // rather than generated. Rerunning these INSERTs fails on the primary key for 1
                // and 2.
                return @"INSERT INTO dbo.fxtb_Route_Server_Types (xServerType,xServerLabel) VALUES (1,N'Fax Agent'); 
                                INSERT INTO dbo.fxtb_Route_Server_Types (xServerType,xServerLabel) VALUES (2,N'Fax Server');";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// The route type key is text, for example 'BARCODE'. The seed rows fix these keys.
        /// </summary>
        public static string RouteTypes_Create()
        {
            // The outbound rule column xRouteTypeID1 is nvarchar(50) and has no foreign key to
            // this table's key. Values stored there are not checked against the seeded route
            // types.
            try
            {
                // xRouteTypeID allows 25 characters. The longest seeded keys, PAGECOUNT_GREATER
                // and EXCH_UM_RECIPIENT, use 17, so a new key can be up to 8 characters longer
                // than those. xIsForOutbound and xIsForInbound are NOT NULL with no default, so
                // every INSERT must give both flags.
                return @"CREATE TABLE [dbo].[fxtb_Route_Types] 
                                ( 
	                                xRouteTypeID nvarchar(25) NOT NULL 
	                                ,xRouteTypeSelect nvarchar(100) NOT NULL 
	                                ,xRouteTypeDesc nvarchar(100) NULL 
	                                ,xRouteTypeToken nvarchar(100) NULL
	                                ,xIsForOutbound bit NOT NULL 
	                                ,xIsForInbound bit NOT NULL

	                                CONSTRAINT [fxtb_Route_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xRouteTypeID] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Two flags mark each type as usable for outbound rules, inbound rules or both. GLOBAL and
        /// USERGROUPID have both flags set to 0 and carry no token.
        /// </summary>
        public static string RouteTypes_Seed()
        {
            // Worked flags: BARCODE is 0,1, so it applies only to inbound rules. DOMAINID is 1,0,
            // for outbound only, and RDIGITS is 1,1, for both. The three PAGECOUNT rows share one
            // token and differ only in the comparison sign after it: =, > or <. That sign and the
            // space before it are part of the stored token text.
            try
            {
                // The tokens are $$-delimited placeholders. Changing a token string breaks
                // whatever code matches that text.
                return @"INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'BARCODE',N'Barcode Data',N'Barcode Data',N'$$MESSAGE.XSACT.BARCODE$$',0,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'DOMAINID',N'Domain',N'Domain',N'$$USER.DOMAIN_ID$$',1,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'GLOBAL',N'Global',N'Global',N'',0,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'FPORT',N'Fax Port No',N'Fax Port No',N'$$MESSAGE.XSACT.XMIT.PORT_NO$$',0,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'RDIGITS',N'Routing Digits',N'Routing Digits',N'$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$',1,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'RMCALLERID',N'Remote Caller ID',N'Remote Caller ID',N'$$MESSAGE.XSACT.XMIT.CALLER_ID$$',0,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'RMCSID',N'Remote CSID',N'Remote CSID',N'$$MESSAGE.XSACT.XMIT.REMOTE_CSID$$',0,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'USERGROUPID',N'Group User',N'Group User',N'',0,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'USERID',N'User',N'User',N'$$USER.USERID$$',1,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'SERVERNAME',N'Server Name',N'Server Name',N'$$MESSAGE.XSACT.XMIT.SERVER_NAME$$',0,1); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'PAGECOUNT_EQUAL',N'Page Count equal to',N'Page Count equal to setting',N'$$MESSAGE.XSACT_PAGE_COUNT$$ =',1,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'PAGECOUNT_GREATER',N'Page Count greater than',N'Page Count greater than setting',N'$$MESSAGE.XSACT_PAGE_COUNT$$ >',1,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'PAGECOUNT_LESSER',N'Page Count lesser than',N'Page Count lesser than setting',N'$$MESSAGE.XSACT_PAGE_COUNT$$ <',1,0); 
                                INSERT INTO dbo.fxtb_Route_Types (xRouteTypeID,xRouteTypeSelect,xRouteTypeDesc,xRouteTypeToken,xIsForOutbound,xIsForInbound) VALUES (N'EXCH_UM_RECIPIENT',N'Message Exchange UM Recipient',N'Message Exchange UM Recipient',N'$$MESSAGE.EXCH_UM_RECIPIENT$$',0,1); ";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Same rebuild for the sync map table. The table, PK and column names all come from
        /// Constant, so they follow any rename there.
        /// </summary>
        public static string SyncMaps_Alter()
        {
            // Like the other _Alter methods, this needs the sync map table and its key index to
            // exist before the text runs.
            try
            {
                // Rebuilding a clustered index on another filegroup moves the table's rows with
                // it, because the leaf level of a clustered index is the data itself. So the whole
                // sync map table ends up on Constant.FilegroupSecondary.SystemIndex.
                return $@"CREATE UNIQUE CLUSTERED INDEX {Constant.SyncMaps.PKName} ON [dbo].[{Constant.SyncMaps.TableName}] 
                                                        ([{Constant.SyncMaps.PKColumnName}] ASC) WITH (DROP_EXISTING = ON) ON [{Constant.FilegroupSecondary.SystemIndex}]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// The clustered key of the provider table is ProviderType, so only one row per provider
        /// type can exist.
        /// </summary>
        public static string SyncProviders_Alter()
        {
            // The rebuild follows the same pattern as SyncMaps_Alter, with every identifier taken
            // from Constant.SyncProviders.
            try
            {
                // DROP_EXISTING = ON drops and recreates the index named by PKName in one
                // statement. If no index of that name exists, the statement fails. Because the
                // index is declared UNIQUE, the rebuild also fails if the key column holds
                // duplicate values.
                return $@"CREATE UNIQUE CLUSTERED INDEX {Constant.SyncProviders.PKName} ON [dbo].[{Constant.SyncProviders.TableName}] 
                                                        ([{Constant.SyncProviders.PKColumnName}] ASC) WITH (DROP_EXISTING = ON) ON [{Constant.FilegroupSecondary.SystemIndex}]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Holds one named counter per row. The application reads and advances these values; the
        /// table only stores the current value.
        /// </summary>
        public static string SystemSeq_Create()
        {
            // xSeqID has no IDENTITY, so each counter row is inserted with its own ID.
            // IGNORE_DUP_KEY = OFF makes an INSERT with an existing xSeqID raise an error instead
            // of being skipped. ALLOW_ROW_LOCKS and ALLOW_PAGE_LOCKS = ON let the engine take row
            // or page locks when a counter row is updated. xSeqName holds at most 50 characters,
            // and the longest seeded name, RENDERING_XML_FILENAME, uses 22.
            try
            {
                // xSeqValue is bigint, so a counter can reach 9,223,372,036,854,775,807. Unlike
                // the other tables here, both the data and the index go on gartevio_xsys_index.
                return @"CREATE TABLE [dbo].[fxtb_System_Seq](
	                        [xSeqID] [int] NOT NULL,
	                        [xSeqName] [nvarchar](50) NOT NULL,
	                        [xSeqValue] [bigint] NOT NULL,
                        CONSTRAINT [fxtb_SystemSeq_xSeqID_PK] PRIMARY KEY CLUSTERED 
                        (
	                        [xSeqID] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [gartevio_xsys_index]
                        ) ON [gartevio_xsys_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Seeds fixed counter IDs 1 to 15. Code that looks up a counter by xSeqID depends on these
        /// exact pairs of ID and name. Running the seed twice fails on the primary key.
        /// </summary>
        public static string SystemSeq_Seed()
        {
            // Worked range: the largest start, 345692100000000000 for RENDERING_XML_FILENAME, is
            // about 3.5 × 10^17. That is roughly one twenty-sixth of the bigint maximum, so it can
            // grow about 26-fold before it overflows. Several starts, such as USER_ID's and
            // DOCUMENT_ID's, already exceed the int maximum of 2,147,483,647, so reading xSeqValue
            // into a 32-bit int would overflow.
            try
            {
                // The starting values differ per counter and each counter grows from its own
                // start. Changing a start after data exists can make new numbers collide with
                // numbers already issued.
                return @"INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (1, 'MSG_INBOUND_NO', 10000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (2, 'MSG_OUTBOUND_NO', 10000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (3, 'SCHEDULE_BATCH_NUMBER', 0);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (4, 'REF_INBOUND_NO', 10000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (5, 'REF_OUTBOUND_NO', 10000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (6, 'IMAGE.STORAGE.DATABASE.NO', 0);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (7, 'DOMAIN_ID', 10000300);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (8, 'DOCUMENT_ID', 3268000932100000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (9, 'NOTIFY_NO', 1);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (10, 'RENDERING_ID', 1357900000000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (11, 'RENDERING_XML_FILENAME', 345692100000000000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (12, 'MSG_TRANSMISSION_ID', 201800000000000110);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (13, 'USER_ID', 10180032002800001);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (14, 'TEMPLATE_ID', 4000);
                        INSERT INTO [dbo].[fxtb_System_Seq] ([xSeqID],[xSeqName],[xSeqValue]) VALUES (15, 'STORAGE_ID', 7000);";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Creates the storage table. xStorageID has no identity, so callers must supply the ID
        /// themselves.
        /// </summary>
        public static string Storage_Create()
        {
            // The storage table lives on the xsys filegroups, like the routing tables.
            try
            {
                // xCrDate is NOT NULL with no default, so every INSERT must supply it.
                // xIsEncrypted has DEFAULT(0) but allows NULL: an omitted value becomes 0, and an
                // explicit NULL stays NULL. xIsEditable and xIsSystem are nullable bits, so each
                // can be 0, 1 or NULL. xLoginPwd is varbinary(MAX), so it holds raw bytes rather
                // than text.
                return @"CREATE TABLE [dbo].[fxtb_Storage] 
                                (
	                                xStorageID int NOT NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xName nvarchar(50) NULL
	                                ,xLabel nvarchar(100) NULL
	                                ,xAddrRootPath nvarchar(255) NULL
	                                ,xAddrMaskPath nvarchar(255) NULL
	                                ,xDesc nvarchar(100) NULL
	                                ,xIsEditable bit NULL 
	                                ,xIsSystem bit NULL 
	                                ,xLoginName nvarchar(100) NULL 
	                                ,xLoginPwd varbinary(MAX) NULL 
	                                ,xIsEncrypted bit DEFAULT(0) 

	                                CONSTRAINT [fxtb_Storage_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xStorageID] ASC
	                                ) ON [gartevio_xsys_index]
                                ) ON [gartevio_xsys_data] ";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the template PK index on the system index filegroup. An index of that name must
        /// already exist.
        /// </summary>
        public static string Templates_Alter()
        {
            // Templates use the same DROP_EXISTING rebuild onto
            // Constant.FilegroupSecondary.SystemIndex as the sync tables. MessagesTransacts_Alter
            // instead moves its table to UserIndex.
            try
            {
                // The table, key index and key column all come from Constant.Templates. Renaming
                // any of them there changes this text, and the database objects must already carry
                // the new names when it runs.
                return $@"CREATE UNIQUE CLUSTERED INDEX {Constant.Templates.PKName} ON [dbo].[{Constant.Templates.TableName}] 
                                                        ([{Constant.Templates.PKColumnName}] ASC) WITH (DROP_EXISTING = ON) ON [{Constant.FilegroupSecondary.SystemIndex}]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// Builds one batch that adds a column, resets the identity seed and rebuilds the indexes
        /// of the message transaction table. The steps run in order in the same batch, so a failing
        /// step stops the ones after it.
        /// </summary>
        public static string MessagesTransacts_Alter()
        {
            // Adding xBaseAddrTypeID as NOT NULL works on a table that already has rows only
            // because of DEFAULT(0): SQL Server fills 0 into every existing row. The default
            // constraint has no name in this text, so SQL Server generates one. A later script
            // that drops the column must drop that constraint first.
            try
            {
                // RESEED sets the identity's current value to Constant.SeedValue.MessageTransacts.
                // On a table that has had rows, the next INSERT gets that value plus the
                // increment; with an increment of 1 and a seed of 5000, the next key is 5001. If
                // existing keys already exceed the seed, new keys can collide with them and fail
                // on the primary key. Indexes 01 and 03 both lead with
                // NonClusteredIndexColumnName01a, and indexes 03 and 04 both include
                // NonClusteredIndexColumnName03b.
                return $@"ALTER TABLE [dbo].[{Constant.MessagesTransacts.TableName}]
                                                        ADD xBaseAddrTypeID INT NOT NULL DEFAULT(0)

                                                    DBCC CHECKIDENT('[dbo].[{Constant.MessagesTransacts.TableName}]', RESEED, {Constant.SeedValue.MessageTransacts})
                                                    CREATE UNIQUE CLUSTERED INDEX {Constant.MessagesTransacts.PKName} ON [dbo].[{Constant.MessagesTransacts.TableName}] 
                                                        ([{Constant.MessagesTransacts.PKColumnName}] ASC) WITH(DROP_EXISTING = ON) ON [{Constant.FilegroupSecondary.UserIndex}]
                                                    CREATE NONCLUSTERED INDEX {Constant.MessagesTransacts.NonClusteredIndexName01} ON [dbo].[{Constant.MessagesTransacts.TableName}] 
                                                        ([{Constant.MessagesTransacts.NonClusteredIndexColumnName01a}] ASC) ON [{Constant.FilegroupSecondary.UserIndex}]
                                                    CREATE NONCLUSTERED INDEX {Constant.MessagesTransacts.NonClusteredIndexName02} ON [dbo].[{Constant.MessagesTransacts.TableName}]
                                                        ([{Constant.MessagesTransacts.NonClusteredIndexColumnName02}] ASC) ON [{Constant.FilegroupSecondary.UserIndex}]
                                                    CREATE NONCLUSTERED INDEX {Constant.MessagesTransacts.NonClusteredIndexName03} ON [dbo].[{Constant.MessagesTransacts.TableName}]
                                                        ([{Constant.MessagesTransacts.NonClusteredIndexColumnName01a}] ASC, [{Constant.MessagesTransacts.NonClusteredIndexColumnName03b}] ASC) ON [{Constant.FilegroupSecondary.UserIndex}]
                                                    CREATE NONCLUSTERED INDEX {Constant.MessagesTransacts.NonClusteredIndexName04} ON [dbo].[{Constant.MessagesTransacts.TableName}]
                                                        ([{Constant.MessagesTransacts.NonClusteredIndexColumnName04a}] ASC, [{Constant.MessagesTransacts.NonClusteredIndexColumnName03b}] ASC, [{Constant.MessagesTransacts.NonClusteredIndexColumnName04c}] ASC) ON [{Constant.FilegroupSecondary.UserIndex}]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// This table and the other two Messages_Transmits tables have the same columns and
        /// indexes. A column change must be made in all three, or queries that treat them alike
        /// will fail.
        /// </summary>
        public static string MessagesTransmits1_Create()
        {
            // The three transmit tables sit on the gartevio_xmsg filegroups, apart from the xsys
            // filegroups that hold the routing, storage and counter tables.
            try
            {
                // xMsgTransmitID is bigint with no IDENTITY, so the inserting code supplies every
                // key, and a duplicate raises a primary key violation. The nonclustered index on
                // xMsgTransactID serves lookups of all transmit rows for one transaction. That
                // column is not unique, so many rows may share it. Besides the key, only
                // xMsgTransactID, xCrDate, xPriority and xAttemptNo are NOT NULL, so every other
                // column may be left out of an INSERT.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_1] 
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

	                                CONSTRAINT [fxtb_Messages_Transmits_1_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_1_idx_01] ON [dbo].[fxtb_Messages_Transmits_1] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// This table has the same columns as fxtb_Messages_Transmits_1, but its PK and index names
        /// end in _2, because those names must be unique within the database.
        /// </summary>
        public static string MessagesTransmits2_Create()
        {
            // The table itself must have its own name too, since the three transmit tables share
            // one schema and filegroups.
            try
            {
                // The column list must match fxtb_Messages_Transmits_1 exactly in names, types,
                // sizes and nullability; only the table, PK and index names differ. For example,
                // xBoardID stays nvarchar(125) and xServerIP nvarchar(25) in all three. A change
                // made here alone would make the three tables differ.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_2] 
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

	                                CONSTRAINT [fxtb_Messages_Transmits_2_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_2_idx_01] ON [dbo].[fxtb_Messages_Transmits_2] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged.
                throw;
            }
        }

        /// <summary>
        /// This table has the same columns as fxtb_Messages_Transmits_1, but its PK and index names
        /// end in _3, because those names must be unique within the database.
        /// </summary>
        public static string MessagesTransmits3_Create()
        {
            // This is the third copy of the transmit schema, built the same way as the first two.
            try
            {
                // As in the other two tables, xCalledNumber and xCallingNumber allow 225
                // characters, xCompressionMode 256, and xErrorExtended 1000. The index on
                // xMsgTransactID has the same single ascending column. xMsgTransmitID has no
                // identity here either, so keys must be supplied by the inserting code.
                return @"CREATE TABLE [dbo].[fxtb_Messages_Transmits_3] 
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

	                                CONSTRAINT [fxtb_Messages_Transmits_3_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xMsgTransmitID] ASC
	                                ) ON [gartevio_xmsg_index]
                                ) ON [gartevio_xmsg_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Messages_Transmits_3_idx_01] ON [dbo].[fxtb_Messages_Transmits_3] 
                                (
	                                [xMsgTransactID] ASC
                                ) ON [gartevio_xmsg_index]";
            }
            catch (Exception)
            {
                // Rethrows unchanged, like every other method in this class.
                throw;
            }
        }
    }
}
