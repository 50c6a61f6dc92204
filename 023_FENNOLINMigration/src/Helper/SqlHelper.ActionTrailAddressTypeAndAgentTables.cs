/*
 * Builds T-SQL scripts as strings for database migrations on SQL Server tables. They alter indexes
 * on the action trail and agent channel tables, create and drop the address type, fax protocol,
 * registration control and result tables, and seed fixed rows. Each method only returns text and
 * executes nothing, so the caller decides when and in which order the scripts run. Table and
 * column names come from nameof over entity classes, so renaming an entity property changes the
 * generated SQL at compile time. The two seed scripts are the exception: they spell the names out.
 * A Create script must run before its Seed, and Drop undoes Create together with its data.
 */
using System;
using System.Data.Entity.Migrations;
using FENNOLIN.Entity.Entities;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// <appSetting>
    /// SQL-Script-Helper:
    /// In dieser Klasse werden SQL-Statements gekapselt, die innerhalb von Migrations ausgeführt werden können
    /// </appSetting>
    /// </summary>
    public static partial class SqlHelper
    {

        #region ==== TABLE ActionTrail ====

        /// <summary>
        /// Returns a single statement with no GO separator, so it can be combined with other
        /// scripts in one batch. nameof yields only the bare class and property names, giving
        /// [dbo].[fxtb_ActionTrail_Refs] and ([xActionID] ASC); the schema dbo is fixed in the
        /// text.
        /// </summary>
        public static string ActionTrail_Alter()
            {
                                                    try
                                                    {
                                                        // DROP_EXISTING = ON rebuilds the existing clustered
                                                        // index in a single statement and moves it to the
                                                        // gartevio_xsys_index filegroup. An index with this name
                                                        // must already exist on the table, or the statement
                                                        // fails. The index name and its UNIQUE setting must
                                                        // match the existing key.
                                                        return $@"CREATE UNIQUE CLUSTERED INDEX fxtb_ActionTrail_Refs_PK
                                                            ON [dbo].[{nameof(fxtb_ActionTrail_Refs)}] 
                                                        ([{nameof(fxtb_ActionTrail_Refs.xActionID)}] ASC) WITH (DROP_EXISTING = ON) 
                                                            ON [gartevio_xsys_index]";
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            }

        #endregion

        #region ==== TABLE AddressType ====

        #region Table structure 

        /// <summary>
        /// Creates the address type table with xAddressTypeID as a caller-supplied key. It is not
        /// an IDENTITY column, so every insert, including the seed rows 11 and 12, must give the ID
        /// explicitly. xAddressTypeName is required, while xAddressCtrl and xBaseAddrTypeID accept
        /// NULL. The nonclustered index on xAddressCtrl is not unique, so several types may share
        /// one control value.
        /// </summary>
        public static string AddressType_Create()
            {
                                                    try
                                                    {
                                                        // The table data is placed on gartevio_xsys_data, while
                                                        // the primary key and the secondary index are placed
                                                        // on gartevio_xsys_index. Both filegroups must exist in
                                                        // the target database before this script runs.
                                                        return $@"CREATE TABLE [dbo].[{nameof(fxtb_Address_Types)}] 
                                (
	                                {nameof(fxtb_Address_Types.xAddressTypeID)} int NOT NULL
	                                ,{nameof(fxtb_Address_Types.xAddressTypeName)} nvarchar(50) NOT NULL 
	                                ,{nameof(fxtb_Address_Types.xAddressCtrl)} int NULL 
	                                ,{nameof(fxtb_Address_Types.xBaseAddrTypeID)} int NULL

	                                CONSTRAINT [fxtb_Address_Types_PK] PRIMARY KEY CLUSTERED
	                                (
		                                [{nameof(fxtb_Address_Types.xAddressTypeID)}] ASC
	                                ) ON [gartevio_xsys_index]
                                ) ON [gartevio_xsys_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Address_Types_Idx_01] 
                                    ON [dbo].[{nameof(fxtb_Address_Types)}] 
                                ( 
	                                [{nameof(fxtb_Address_Types.xAddressCtrl)}] ASC 
                                ) ON [gartevio_xsys_index]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            }

        /// <summary>
        /// Removes the address type table with its rows and indexes. There is no IF EXISTS guard,
        /// so the statement fails if the table is missing. SQL Server also refuses it while a
        /// foreign key in another table references the table.
        /// </summary>
        public static string AddressType_Drop()
            {
                                                    try
                                                    {
                                                        return $@"DROP TABLE [dbo].[{nameof(fxtb_Address_Types)}]";
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            } 

        #endregion 

        /// <summary>
        /// Seeds two address types with explicit keys: 11 named INTERNAL USER with xAddressCtrl 7,
        /// and 12 named CSID with xAddressCtrl NULL. Each row's xBaseAddrTypeID equals its own ID.
        /// Each SELECT only returns matching rows to the caller and does not decide whether the
        /// following INSERT runs, so both INSERTs execute every time and a second run is rejected
        /// by the primary key on xAddressTypeID.
        /// </summary>
        public static string AddressType_Seed()
            {
                                                   try
                                                   {
                                                       // WITH (NOLOCK) reads without taking shared locks,
                                                       // so the SELECT can also see uncommitted rows from
                                                       // other sessions. Table and column names here are
                                                       // literal text, so they do not follow a rename of
                                                       // the entity.
                                                       return @"SELECT * FROM dbo.fxtb_Address_Types WITH (NOLOCK) WHERE xAddressTypeID = 11 
                                INSERT INTO dbo.fxtb_Address_Types (xAddressTypeID,xAddressTypeName,xAddressCtrl,xBaseAddrTypeID) VALUES (11,N'INTERNAL USER',7,11)
                                SELECT * FROM dbo.fxtb_Address_Types WITH (NOLOCK) WHERE xAddressTypeID = 12
                                INSERT INTO dbo.fxtb_Address_Types (xAddressTypeID,xAddressTypeName,xAddressCtrl,xBaseAddrTypeID) VALUES (12,N'CSID',NULL,12)";
                                                   }
                                                   catch (Exception exp)
                                                   {
                                                       throw;
                                                   } 
            } 

        #endregion

        #region ==== TABLE AgentsChannels ====

        

        /// <summary>
        /// Runs four statements in order: reseed the identity, rebuild the primary key on the index
        /// filegroup, then add two nonclustered indexes. idx_01 keys on xAgentID then xPortNo and
        /// carries xModuleNo as an included column, so a lookup by agent and port can read the
        /// module number from the index alone. The two new indexes have no DROP_EXISTING, so they
        /// fail if indexes with those names already exist. Statements before them stay applied
        /// unless the caller wraps the batch in a transaction.
        /// </summary>
        public static string AgentsChannels_Alter()
        {
                                                    try
                                                    {
                                                        // DBCC CHECKIDENT with RESEED sets the identity's
                                                        // current value to 11200001 and changes no existing
                                                        // rows. If no rows were ever inserted (or the table
                                                        // was truncated), the next insert gets 11200001;
                                                        // otherwise it gets 11200001 plus the increment,
                                                        // e.g. 11200002 with an increment of 1. The command
                                                        // fails if the table has no identity column.
                                                        return $@"DBCC CHECKIDENT ('[dbo].[{nameof(fxtb_Agents_Channels)}]', RESEED, 11200001)
                                                        CREATE UNIQUE CLUSTERED INDEX fxtb_Agents_Channels_PK ON [dbo].[{nameof(fxtb_Agents_Channels)}] 
                                                            ([{nameof(fxtb_Agents_Channels.xChannelID)}] ASC) WITH (DROP_EXISTING = ON) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX fxtb_Agents_Channels_idx_01 ON [dbo].[{nameof(fxtb_Agents_Channels)}] 
                                                            ([{nameof(fxtb_Agents_Channels.xAgentID)}] ASC, [{nameof(fxtb_Agents_Channels.xPortNo)}] ASC) INCLUDE ([{nameof(fxtb_Agents_Channels.xModuleNo)}]) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX fxtb_Agents_Channels_idx_02 ON [dbo].[{nameof(fxtb_Agents_Channels)}]
                                                            ([{nameof(fxtb_Agents_Channels.xChannelGrpID)}] ASC) ON [gartevio_xsys_index]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    }
        }


        /// <summary>
        /// Rebuilds the primary key of the custom channel table on xCustomID and adds separate
        /// single-column indexes on xChannelID and xAgentID, so lookups by channel or by agent can
        /// each seek. Unlike the channel and channel group scripts, it does not reseed an identity.
        /// The rebuild needs an existing index named fxtb_Agents_Channels_Cust_PK, and the two new
        /// index names must not exist yet.
        /// </summary>
        public static string AgentsChannelsCust_Alter()
        {
                                                    try
                                                    {
                                                        return $@"CREATE UNIQUE CLUSTERED INDEX fxtb_Agents_Channels_Cust_PK ON [dbo].[{nameof(fxtb_Agents_Channels_Cust)}] 
                                                            ([{nameof(fxtb_Agents_Channels_Cust.xCustomID)}] ASC) WITH (DROP_EXISTING = ON) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX fxtb_Agents_Channels_Cust_idx_01 ON [dbo].[{nameof(fxtb_Agents_Channels_Cust)}] 
                                                            ([{nameof(fxtb_Agents_Channels_Cust.xChannelID)}] ASC) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX fxtb_Agents_Channels_Cust_idx_02 ON [dbo].[{nameof(fxtb_Agents_Channels_Cust)}]
                                                            ([{nameof(fxtb_Agents_Channels_Cust.xAgentID)}] ASC) ON [gartevio_xsys_index]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    }
            }

        /// <summary>
        /// Follows the same pattern for the channel group table: reseed, rebuild the primary key on
        /// xChannelGrpID, and index xAgentID. After the reseed to 75201, a table that already had
        /// rows hands out 75202 next with an increment of 1, while an untouched table hands out
        /// 75201.
        /// </summary>
        public static string AgentsChannelsGroupsAlter()
        {
                                                   try
                                                   {
                                                       return $@"DBCC CHECKIDENT ('[dbo].[{nameof(fxtb_Agents_Channels_Groups)}]', RESEED, 75201)
                                                        CREATE UNIQUE CLUSTERED INDEX fxtb_Agents_Channels_Groups_PK ON [dbo].[{nameof(fxtb_Agents_Channels_Groups)}] 
                                                            ([{nameof(fxtb_Agents_Channels_Groups.xChannelGrpID)}] ASC) WITH (DROP_EXISTING = ON) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX fxtb_Agents_Channels_Groups_idx_01 ON [dbo].[{nameof(fxtb_Agents_Channels_Groups)}]
                                                            ([{nameof(fxtb_Agents_Channels_Groups.xAgentID)}] ASC) ON [gartevio_xsys_index]";
                                                   }
                                                   catch (Exception exp)
                                                   {
                                                       throw;
                                                   }
            } 

        #endregion

        #region ==== TABLE AGENTS FaxProtocols ====

#region Table structure 

        /// <summary>
        /// Creates the fax protocol lookup table with a caller-supplied integer key. xConnectSpeed
        /// and xFaxProtocName have no NULL or NOT NULL clause, so their nullability follows the
        /// session's ANSI null default setting; under the usual default they accept NULL.
        /// xFaxProtocName holds at most 20 characters.
        /// </summary>
        public static string AgentsFaxProtocols_Create()
            {
                                                    try
                                                    {
                                                        return $@"CREATE TABLE [dbo].[{nameof(fxtb_Agents_FaxProtocols)}] 
                                ( 
	                                {nameof(fxtb_Agents_FaxProtocols.xFaxProtocID)} int NOT NULL
	                                ,{nameof(fxtb_Agents_FaxProtocols.xConnectSpeed)} int
	                                ,{nameof(fxtb_Agents_FaxProtocols.xFaxProtocName)} nvarchar(20) 

	                                CONSTRAINT [fxtb_Agents_FaxProtocols_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [{nameof(fxtb_Agents_FaxProtocols.xFaxProtocID)}] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data] "; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            }

        /// <summary>
        /// Drops the fax protocol table together with its seeded rows. Like the other drops, it
        /// fails if the table does not exist.
        /// </summary>
        public static string AgentFaxProtocols_Drop()
            {
                                                    try
                                                    {
                                                        return $@"DROP TABLE [dbo].[{nameof(fxtb_Agents_FaxProtocols)}]";
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            } 
#endregion 

        /// <summary>
        /// Inserts three fixed protocols with explicit keys 1, 2 and 3, pairing V29 with 9600, V17
        /// with 14400 and V34 with 33600 in xConnectSpeed. The inserts are unconditional, so the
        /// script must run once after AgentsFaxProtocols_Create; a second run fails on the first
        /// duplicate key. Names are literal rather than nameof.
        /// </summary>
        public static string AgentsFaxProtocols_Seed()
            {
                                    try
                                    {
                                        return @"INSERT INTO dbo.fxtb_Agents_FaxProtocols (xFaxProtocID,xConnectSpeed,xFaxProtocName) VALUES (1,9600,N'V29');
                                INSERT INTO dbo.fxtb_Agents_FaxProtocols (xFaxProtocID,xConnectSpeed,xFaxProtocName) VALUES (2,14400,N'V17');
                                INSERT INTO dbo.fxtb_Agents_FaxProtocols (xFaxProtocID,xConnectSpeed,xFaxProtocName) VALUES (3,33600,N'V34');";
                                    }
                                    catch (Exception exp)
                                    {
                                        throw;
                                    } 
            } 
#endregion

        #region ==== TABLE AGENTS Groups ====

        /// <summary>
        /// Rebuilds the agent group table's clustered index on xUniqRecID and adds an index on
        /// xPartnerAgentID. DROP_EXISTING matches by name, so an index called exactly
        /// fxtb_Agents_Groups_PR must already exist on the table. The UNIQUE keyword also makes the
        /// rebuild fail if xUniqRecID holds duplicates.
        /// </summary>
        public static string AgentsGroupsAlter()
        {
                                                    try
                                                    {
                                                        return $@"CREATE UNIQUE CLUSTERED INDEX [fxtb_Agents_Groups_PR] ON [dbo].[{nameof(fxtb_Agents_Groups)}] 
                                                            ([{nameof(fxtb_Agents_Groups.xUniqRecID)}] ASC) WITH (DROP_EXISTING = ON) ON [gartevio_xsys_index]
                                                        CREATE NONCLUSTERED INDEX [fxtb_Agents_Groups_idx_01] ON [dbo].[{nameof(fxtb_Agents_Groups)}]
                                                            ([{nameof(fxtb_Agents_Groups.xPartnerAgentID)}] ASC) ON [gartevio_xsys_index]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    }
        } 

        #endregion

        #region ==== TABLE AgentsRegCtrl ====

        #region Table structure 

        /// <summary>
        /// Creates the registration control table with an IDENTITY(1,1) key. The database assigns
        /// xUniqueID starting at 1 and stepping by 1, so inserts must omit it unless
        /// IDENTITY_INSERT is on. The other columns carry no nullability clause and follow the
        /// session default. xAgentID is bigint here, and xModuleNo is text of up to 125 characters.
        /// </summary>
        public static string AgentsRegCtrl_Create()
            {
                                                    try
                                                    {
                                                        return $@"CREATE TABLE dbo.{nameof(fxtb_Agents_RegCtrl)} 
                                (
	                                {nameof(fxtb_Agents_RegCtrl.xUniqueID)} int IDENTITY(1,1) NOT NULL 
	                                ,{nameof(fxtb_Agents_RegCtrl.xAgentID)} bigint 
	                                ,{nameof(fxtb_Agents_RegCtrl.xModuleNo)} varchar(125) 
	                                ,{nameof(fxtb_Agents_RegCtrl.xPortCount)} int 
	                                ,{nameof(fxtb_Agents_RegCtrl.xLogDate)} datetime 
	                                ,{nameof(fxtb_Agents_RegCtrl.xReleaseDate)} datetime 
	                                ,{nameof(fxtb_Agents_RegCtrl.xIsCreated)} bit 

	                                CONSTRAINT [fxtb_Agents_RegCtrl_PK] PRIMARY KEY CLUSTERED
	                                (
		                                [{nameof(fxtb_Agents_RegCtrl.xUniqueID)}] ASC
	                                ) ON [gartevio_xsys_index]
                                ) ON [gartevio_xsys_data]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            }

        /// <summary>
        /// Drops the registration control table. The identity counter is removed with it, so a
        /// later AgentsRegCtrl_Create starts numbering again at 1.
        /// </summary>
        public static string AgentsRegCtrl_Drop()
            {
                                                    try
                                                    {
                                                        return $@"DROP TABLE [dbo].[{nameof(fxtb_Agents_RegCtrl)}]";
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            } 
#endregion


        #endregion

        #region ==== TABLE AGENTS Results ====

        #region Table structure 

        /// <summary>
        /// Creates the agent result table with a caller-supplied key xAgentResultID. xAddressTypeID
        /// is a plain int column with no foreign key, so its values are not checked against the
        /// address type table. xDesc, xResultType and xResultContext are explicitly nullable, while
        /// xResultName, xIsContinue and xAddressTypeID follow the session's null default.
        /// </summary>
        public static string AgentsResults_Create()
            {
                                                    try
                                                    {
                                                        return $@"CREATE TABLE [dbo].[{nameof(fxtb_Agents_Results)}] 
                                ( 
	                                {nameof(fxtb_Agents_Results.xAgentResultID)} int NOT NULL
	                                ,{nameof(fxtb_Agents_Results.xResultName)} nvarchar(150)
	                                ,{nameof(fxtb_Agents_Results.xIsContinue)} bit
	                                ,{nameof(fxtb_Agents_Results.xAddressTypeID)} int 
	                                ,{nameof(fxtb_Agents_Results.xDesc)} nvarchar(1000) NULL 
	                                ,{nameof(fxtb_Agents_Results.xResultType)} nvarchar(50) NULL 
	                                ,{nameof(fxtb_Agents_Results.xResultContext)} nvarchar(150) NULL

	                                CONSTRAINT [fxtb_Agents_Results_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [{nameof(fxtb_Agents_Results.xAgentResultID)}] ASC 
	                                ) ON [gartevio_xsys_index] 
                                ) ON [gartevio_xsys_data]"; 
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            }

        /// <summary>
        /// Drops the agent result table and its rows. There is no existence check, so running it
        /// after the table is gone raises an error.
        /// </summary>
        public static string AgentsResults_Drop()
            {
                                                    try
                                                    {
                                                        return $@"DROP TABLE [dbo].[{nameof(fxtb_Agents_Results)}]";
                                                    }
                                                    catch (Exception exp)
                                                    {
                                                        throw;
                                                    } 
            } 
#endregion

        #endregion
    }
}
