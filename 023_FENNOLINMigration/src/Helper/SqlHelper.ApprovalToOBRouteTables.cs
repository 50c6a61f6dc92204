/*
 * Builds T-SQL batch text for database migration steps and returns it as a string; running it is
 * left to the caller. Each method yields one batch of one kind: CREATE TABLE with its clustered
 * key and secondary indexes, INSERTs of fixed lookup rows, ALTER TABLE column additions, or an
 * _Alter batch. An _Alter batch rebuilds an existing clustered index in place with DROP_EXISTING
 * on a named filegroup, adds nonclustered indexes and, for some tables, first reseeds the identity
 * from Constant.SeedValue. ContactTypes_Seed and MsgStatusType_Seed need the tables that
 * ContactTypes_Create and MsgStatusType_Create build, and an _Alter batch needs its named
 * clustered index to exist already. The methods hold no state, so they may be called in any order
 * and any number of times; only running the returned SQL has order rules.
 */
#region Imported Types
using System;
#endregion

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        /// <summary>
        /// Returns a two-statement batch for fxtb_ApprovalReqList. First the key on xApprovalReqID
        /// is rebuilt on gartevio_xmsg_index, then idx_01 on xFromUserID is created on the same
        /// filegroup. No reseed is issued, so the table's identity setting, if it has one, is left
        /// as it is. Running the batch a second time fails at the second CREATE, because idx_01
        /// then exists and that statement has no DROP_EXISTING.
        /// </summary>
        public static string ApprovalReqList_Alter()
        {
            // String.Format puts the nth argument after the template into each {n}, so the list
            // below must stay in step with the placeholders. Here eight arguments fill {0} to {7},
            // with the table name given twice. A literal brace added to the template would have to
            // be written doubled, or String.Format throws a FormatException.
            try
            {
                // DROP_EXISTING = ON requires an existing index with exactly this name; otherwise
                // the statement fails. The clustered index carries the table rows, so rebuilding
                // it on the named filegroup moves the table data there as well. Because the index
                // is UNIQUE, the rebuild fails if xApprovalReqID holds duplicate values.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX [{4}] ON [dbo].[{5}]
                                                            ([{6}] ASC) ON [{7}]",
                                                        "fxtb_ApprovalReqList_PK",
                                                        "fxtb_ApprovalReqList",
                                                        "xApprovalReqID",
                                                        "gartevio_xmsg_index",
                                                        "fxtb_ApprovalReqList_idx_01",
                                                        "fxtb_ApprovalReqList",
                                                        "xFromUserID",
                                                        "gartevio_xmsg_index");
            }
            catch
            {
                // throw; rethrows the caught exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Returns a batch that first resets the identity counter of fxtb_Agents to
        /// Constant.SeedValue.Agents and then rebuilds fxtb_Agents_PK on xAgentID in place on
        /// gartevio_xsys_index. It adds no secondary index, so the only existing object it relies
        /// on is fxtb_Agents_PK itself, and six arguments fill {0} to {5}.
        /// </summary>
        public static string Agents_Alter()
        {
            // The index name at {2} goes into the SQL without brackets, unlike the bracketed table
            // and column names. It must therefore stay a regular identifier with no spaces,
            // hyphens or reserved words.
            try
            {
                // DBCC CHECKIDENT RESEED sets the current identity value to 100001. If the table
                // has held rows since it was created, the next insert gets 100002; on a table
                // never inserted into, it gets 100001. Existing keys are not checked. If rows
                // already sit above the new value, inserts fail on the unique clustered key once
                // the counter reaches them.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]",
                                                        "fxtb_Agents", Constant.SeedValue.Agents,
                                                        "fxtb_Agents_PK", "fxtb_Agents", "xAgentID",
                                                        "gartevio_xsys_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_BlackList_Entries_PK on xBLeID, followed by a
        /// nonclustered index on three columns, both on gartevio_xsys_index. Ten arguments fill {0}
        /// to {9}, and the three column names sit at {6}, {7} and {8} in index key order.
        /// </summary>
        public static string BlackListEntries_Alter()
        {
            // idx_01 is not declared UNIQUE, so any number of entries may share one combination of
            // xBLpID, xDialString and xIsActive.
            try
            {
                // The three-column secondary index serves lookups that filter by xBLpID first. A
                // query on xDialString or xIsActive alone cannot seek on it, because column order
                // decides which prefixes are usable.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX [{4}] ON [dbo].[{5}]
                                                            ([{6}] ASC, [{7}] ASC, [{8}] ASC) ON [{9}]",
                                                        "fxtb_BlackList_Entries_PK",
                                                        "fxtb_BlackList_Entries",
                                                        "xBLeID",
                                                        "gartevio_xsys_index",
                                                        "fxtb_BlackList_Entries_idx_01",
                                                        "fxtb_BlackList_Entries",
                                                        "xBLpID", "xDialString", "xIsActive",
                                                        "gartevio_xsys_index");
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Returns a reseed of fxtb_BlackList_Publications to
        /// Constant.SeedValue.BlackListPublications, followed by the rebuild of its key on xBLpID.
        /// That same column leads fxtb_BlackList_Entries_idx_01 in BlackListEntries_Alter, so the
        /// entries that carry one xBLpID can be found by a seek there.
        /// </summary>
        public static string BlackListPublications_Alter()
        {
            // The reseed and the index rebuild are separate statements in one batch. Unless the
            // caller wraps the batch in a transaction, an error in the rebuild does not undo the
            // reseed that ran before it.
            try
            {
                // The reseed value 60001 marks the next key at 60002 on a table that has had rows,
                // or 60001 on one that never has.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]",
                                                        "fxtb_BlackList_Publications", Constant.SeedValue.BlackListPublications,
                                                        "fxtb_BlackList_Publications_PK", 
                                                        "fxtb_BlackList_Publications", "xBLpID",
                                                        "gartevio_xsys_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_BlackList_Subscriptions to
        /// Constant.SeedValue.BlackListSubscriptions and the rebuild of its clustered key on
        /// xBLsID. The key goes to gartevio_xuser_index, whereas BlackListEntries_Alter and
        /// BlackListPublications_Alter place their keys on gartevio_xsys_index.
        /// </summary>
        public static string BlackListSubscriptions_Alter()
        {
            // Arguments {0} and {3} both name fxtb_BlackList_Subscriptions, while {2} supplies the
            // index name on its own, so changing the table name does not change the index name
            // passed.
            try
            {
                // The reseed value 800001 gives a next key of 800002 on a used table. The
                // clustered index name passed below must match the name of the index that already
                // exists on this table, because DROP_EXISTING looks the index up by name.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]",
                                                        "fxtb_BlackList_Subscriptions", Constant.SeedValue.BlackListSubscriptions,
                                                        "fxtb_Users_BlackList_Subscriptions_PK",
                                                        "fxtb_BlackList_Subscriptions", "xBLsID",
                                                        "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch with no placeholders; it is not passed through String.Format, so
        /// its text may hold braces freely. It creates fxtb_Contact_AddrBooks with a clustered
        /// primary key on xAddrBookID and nonclustered indexes on xUserID and xDomainID.
        /// </summary>
        public static string ContactAddrBooks_Create()
        {
            // xCrDate and xAddrBookName are NOT NULL without a default, so every insert must
            // supply both. xAddrBookConnString is varbinary(MAX), which can be stored but cannot
            // be a key column of any index.
            try
            {
                // The IDENTITY(10,1) seed makes the first address book key 10, matching the reseed
                // in ContactAddrBooks_Alter. CREATE TABLE fails if the table already exists, so
                // this script runs once per database. Both bit flags default to 0 when an insert
                // omits them.
                return @"CREATE TABLE [dbo].[fxtb_Contact_AddrBooks] 
                                (
	                                xAddrBookID int IDENTITY(10,1) NOT NULL 
	                                ,xDomainID bigint NULL 
	                                ,xUserID bigint NULL
	                                ,xCrDate datetime NOT NULL
	                                ,xAddrBookName nvarchar(100) NOT NULL
	                                ,xAddrBookDesc nvarchar(100) NULL 
	                                ,xVisibilityID int NULL
	                                ,xIsAddrBookExt bit DEFAULT(0) 
	                                ,xIsDomainAddrBook bit DEFAULT(0) 
	                                ,xAddrBookConnTypeID int NULL
	                                ,xAddrBookConnString varbinary(MAX) NULL
	                                ,xQueryExpr nvarchar(3000) NULL 

	                                CONSTRAINT [fxtb_Contact_AddrBooks_PK] PRIMARY KEY CLUSTERED 
	                                (
		                                [xAddrBookID] ASC
	                                ) ON [gartevio_xuser_index]

                                ) ON [gartevio_xuser_data]

                                CREATE NONCLUSTERED INDEX [fxtb_Contact_AddrBook_idx_01] ON [dbo].[fxtb_Contact_AddrBooks] 
                                (
	                                [xUserID] ASC
                                ) ON [gartevio_xuser_index]

                                CREATE NONCLUSTERED INDEX [fxtb_Contact_AddrBook_idx_02] ON [dbo].[fxtb_Contact_AddrBooks] 
                                (
	                                [xDomainID] ASC
                                ) ON [gartevio_xuser_index]"; 
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_Contact_AddrBooks to Constant.SeedValue.ContactAddrBooks, the
        /// in-place rebuild of fxtb_Contact_AddrBooks_PK, and the creation of idx_01 on xUserID and
        /// idx_02 on xDomainID, all on gartevio_xuser_index. Fourteen arguments fill {0} to {13},
        /// with the table name appearing four times.
        /// </summary>
        public static string ContactAddrBooks_Alter()
        {
            // {6} and {10} name the two secondary indexes and {8} and {12} their key columns. Each
            // CREATE NONCLUSTERED INDEX here fails if an index of that name already exists on the
            // table.
            try
            {
                // Reseeding to 10 matches IDENTITY(10,1) in ContactAddrBooks_Create. On a table
                // that has had rows, the next key is 11; on an empty new table it is 10.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC) ON [{9}]
                                                        CREATE NONCLUSTERED INDEX {10} ON [dbo].[{11}]
                                                            ([{12}] ASC) ON [{13}]",
                                                        "fxtb_Contact_AddrBooks", 
                                                        Constant.SeedValue.ContactAddrBooks, "fxtb_Contact_AddrBooks_PK", 
                                                        "fxtb_Contact_AddrBooks", "xAddrBookID",
                                                        "gartevio_xuser_index", "fxtb_Contact_AddrBook_idx_01",
                                                        "fxtb_Contact_AddrBooks","xUserID",
                                                        "gartevio_xuser_index", "fxtb_Contact_AddrBook_idx_02",
                                                        "fxtb_Contact_AddrBooks", "xDomainID",
                                                        "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_Contact_Addresses_PK on xAddressID and a new idx_01
        /// on xContactID, both on gartevio_xuser_index. It issues no reseed, so the table's
        /// identity counter, if it has one, is not touched.
        /// </summary>
        public static string ContactAddresses_Alter()
        {
            try
            {
                // idx_01 on xContactID lets all addresses of one contact be found by a seek.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                        CREATE NONCLUSTERED INDEX [{4}] ON [dbo].[{5}]
                                                            ([{6}] ASC) ON [{7}]",
                                                        "fxtb_Contact_Addresses_PK", 
                                                        "fxtb_Contact_Addresses", "xAddressID",
                                                        "gartevio_xuser_index", 
                                                        "fxtb_Contact_Addresses_idx_01",
                                                        "fxtb_Contact_Addresses", "xContactID", 
                                                        "gartevio_xuser_index"
                                                        );
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch that creates fxtb_Contact_GroupList and idx_01. The table declares
        /// no foreign keys, so the database does not check xGroupContactID, xContactID or
        /// xAddressID against other tables, and all three accept NULL.
        /// </summary>
        public static string ContactGroupList_Create()
        {
            try
            {
                // The group list starts keys at 1. idx_01 on xGroupContactID lets all members of a
                // group be found without scanning the table.
                return @"CREATE TABLE [dbo].[fxtb_Contact_GroupList] 
                                ( 
	                                xGroupListID int IDENTITY(1,1) NOT NULL 
	                                ,xGroupContactID int NULL 
	                                ,xContactID bigint NULL
	                                ,xAddressID bigint NULL 

	                                CONSTRAINT [fxtb_Contact_GroupList_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xGroupListID] ASC 
	                                ) ON [gartevio_xuser_index] 
                                ) ON [gartevio_xuser_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Contact_GroupList_idx_01] ON [dbo].[fxtb_Contact_GroupList] 
                                ( 
	                                [xGroupContactID] ASC 
                                ) ON [gartevio_xuser_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_Contacts to Constant.SeedValue.Contacts, the in-place rebuild
        /// of fxtb_Contacts_PK on xContactID, and idx_01 on xUserID and idx_02 on xDomainID, all on
        /// gartevio_xuser_index. The layout matches ContactAddrBooks_Alter, which indexes the same
        /// two owner columns of fxtb_Contact_AddrBooks.
        /// </summary>
        public static string Contacts_Alter()
        {
            // Fourteen arguments fill {0} to {13}; the table name appears at {0}, {3}, {7} and
            // {11}.
            try
            {
                // The reseed value 2000000001 still fits in int. If xContactID is int, 2147483647
                // - 2000000001 = 147483646 inserts remain before the identity overflows and
                // inserts fail.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC) ON [{9}]
                                                        CREATE NONCLUSTERED INDEX {10} ON [dbo].[{11}]
                                                            ([{12}] ASC) ON [{13}]",
                                                        "fxtb_Contacts", Constant.SeedValue.Contacts,
                                                        "fxtb_Contacts_PK", "fxtb_Contacts", 
                                                        "xContactID", "gartevio_xuser_index",
                                                        "fxtb_Contacts_idx_01", "fxtb_Contacts",
                                                        "xUserID", "gartevio_xuser_index",
                                                        "fxtb_Contacts_idx_02", "fxtb_Contacts",
                                                        "xDomainID", "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch that creates fxtb_Contacts_Match_tmp with a bigint identity key
        /// and idx_01. Each row must carry an xTmpCode of at most 10 characters. Under default
        /// settings a longer value makes the insert fail with a truncation error rather than being
        /// cut.
        /// </summary>
        public static string ContactsMatchtmp_Create()
        {
            try
            {
                // The xTmpID identity starts at 1 each time the table is created. The composite
                // index lets rows be found by xTmpCode, then narrowed by xAddress within one code.
                return @"CREATE table [dbo].[fxtb_Contacts_Match_tmp] 
                                ( 
	                                xTmpID bigint IDENTITY(1,1) NOT NULL 
	                                ,xTmpCode nvarchar(10) NOT NULL 
	                                ,xContactID bigint NULL 
	                                ,xAddress nvarchar(100) NULL

	                                CONSTRAINT [fxtb_Contacts_Match_tmp_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xTmpID] ASC
	                                ) ON [gartevio_xuser_index] 
                                ) ON [gartevio_xuser_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Contacts_Match_tmp_idx_01] ON [dbo].[fxtb_Contacts_Match_tmp]
                                ( 
	                                [xTmpCode] ASC, [xAddress] ASC 
                                ) ON [gartevio_xuser_index] ";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch that creates the lookup table fxtb_Contact_Types.
        /// ContactTypes_Seed can run only after it, since its inserts target this table.
        /// xContactTypeName accepts NULL and at most 50 characters.
        /// </summary>
        public static string ContactTypes_Create()
        {
            try
            {
                // xContactTypeID has no IDENTITY, so every insert must supply the key explicitly,
                // as ContactTypes_Seed does.
                return @"CREATE TABLE [dbo].[fxtb_Contact_Types] 
                                ( 
	                                xContactTypeID int NOT NULL 
	                                ,xContactTypeName nvarchar(50) NULL 

	                                CONSTRAINT [fxtb_Contact_Types_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xContactTypeID] ASC 
	                                ) ON [gartevio_xuser_index] 
                                ) ON [gartevio_xuser_data]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns two INSERTs separated only by a line break, which T-SQL accepts without a
        /// semicolon. The N prefix makes each name an nvarchar literal, matching the
        /// xContactTypeName column.
        /// </summary>
        public static string ContactTypes_Seed()
        {
            try
            {
                // Both inserts fail on the primary key if the rows already exist, so this seed
                // runs only against an empty fxtb_Contact_Types. Key 1 is the single-contact type
                // and key 2 is the group type.
                return @"INSERT INTO dbo.fxtb_Contact_Types (xContactTypeID,xContactTypeName) VALUES (1,N'Contact')
                                INSERT INTO dbo.fxtb_Contact_Types (xContactTypeID,xContactTypeName) VALUES (2,N'Group Contact')";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_Delg_Profile_Cfg to Constant.SeedValue.DelgProfileCfg, the
        /// in-place rebuild of fxtb_Delg_Profile_Cfg_PK on xProfileID, and idx_01 on xUserID. Ten
        /// arguments fill {0} to {9}, and the two filegroup names sit at {5} and {9}.
        /// </summary>
        public static string DelgProfileCfg_Alter()
        {
            try
            {
                // The reseed value 901 makes the next xProfileID 902 on a table that has had rows.
                // Here the clustered index goes to gartevio_xuser_data, while the secondary index goes
                // to gartevio_xuser_index.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                    CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                        ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                    CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                        ([{8}] ASC) ON [{9}]",
                                                    "fxtb_Delg_Profile_Cfg", Constant.SeedValue.DelgProfileCfg,
                                                    "fxtb_Delg_Profile_Cfg_PK", 
                                                    "fxtb_Delg_Profile_Cfg", "xProfileID",
                                                    "gartevio_xuser_data",
                                                    "fxtb_Delg_Profile_Cfg_idx_01",
                                                    "fxtb_Delg_Profile_Cfg", "xUserID",
                                                    "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_Documents_PK on xDocumentID and a new idx_01 on
        /// xDocFolderID, both on gartevio_xuser_index, with no reseed. xDocFolderID is also the
        /// name of the key column that DocumentsFolders_Create gives fxtb_Documents_Folders.
        /// </summary>
        public static string Documents_Alter()
        {
            try
            {
                // idx_01 on xDocFolderID lets all documents in one folder be listed by a seek.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                        ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                    CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                        ([{6}] ASC) ON [{7}]",
                                                    "fxtb_Documents_PK", 
                                                    "fxtb_Documents", "xDocumentID",
                                                    "gartevio_xuser_index", 
                                                    "fxtb_Documents_idx_01",
                                                    "fxtb_Documents", "xDocFolderID",
                                                    "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Returns a fixed batch that creates fxtb_Documents_Folders and idx_01 on xUserID.
        /// xIsEditable accepts NULL, but xCrDate, xUserID and xDocFolderName are NOT NULL without
        /// defaults, so every insert must supply them.
        /// </summary>
        public static string DocumentsFolders_Create()
        {
            try
            {
                // The IDENTITY(80000,1) seed makes the first folder key 80000. If an insert omits
                // them, xIsDomainFolder defaults to 0 and xVisibilityID defaults to 1.
                return @"CREATE TABLE [dbo].[fxtb_Documents_Folders] 
                                ( 
	                                xDocFolderID int IDENTITY(80000,1) NOT NULL 
	                                ,xCrDate datetime NOT NULL 
	                                ,xUserID bigint NOT NULL 
	                                ,xDocFolderName nvarchar(150) NOT NULL 
	                                ,xIsEditable bit NULL 
	                                ,xIsDomainFolder bit DEFAULT(0)
	                                ,xVisibilityID int DEFAULT(1)

	                                CONSTRAINT [fxtb_Documents_Folders_PK] PRIMARY KEY CLUSTERED 
	                                ( 
		                                [xDocFolderID] ASC 
	                                ) ON [gartevio_xuser_index] 
                                ) ON [gartevio_xuser_data] 

                                CREATE NONCLUSTERED INDEX [fxtb_Documents_Folders_idx_01] ON [dbo].[fxtb_Documents_Folders] 
                                ( 
	                                [xUserID] ASC 
                                ) ON [gartevio_xuser_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch that creates fxtb_Domains_Joints and three nonclustered indexes.
        /// idx_01 and idx_02 serve lookups by xJntParentDomainID alone or by xJntChildDomainID
        /// alone. idx_03 on the pair lets a seek find the rows for one parent and child together,
        /// and it answers that lookup from the index without reading the table rows.
        /// </summary>
        public static string DomainsJoints_Create()
        {
            try
            {
                // The statements are ended with semicolons but still sent as one batch. The table
                // has no ON clause, while its clustered key and all three secondary indexes are
                // placed on gartevio_xuser_index.
                return @"CREATE TABLE [dbo].[fxtb_Domains_Joints] 
                                (
                                    [xJntID]             BIGINT IDENTITY (1, 1) NOT NULL,
                                    [xJntParentDomainID] BIGINT NULL,
                                    [xJntChildDomainID]  BIGINT NULL,
                                    [xLevel]             INT    NULL,
                                    CONSTRAINT [fxtb_Domains_Joints_PK] PRIMARY KEY CLUSTERED ([xJntID] ASC) ON [gartevio_xuser_index]
                                );

                                CREATE NONCLUSTERED INDEX [fxtb_Domains_Joints_idx_01]
                                    ON [dbo].[fxtb_Domains_Joints]([xJntParentDomainID] ASC)
                                    ON [gartevio_xuser_index];

                                CREATE NONCLUSTERED INDEX [fxtb_Domains_Joints_idx_02]
                                    ON [dbo].[fxtb_Domains_Joints]([xJntChildDomainID] ASC)
                                    ON [gartevio_xuser_index];

                                CREATE NONCLUSTERED INDEX [fxtb_Domains_Joints_idx_03]
                                    ON [dbo].[fxtb_Domains_Joints]([xJntParentDomainID] ASC, [xJntChildDomainID] ASC)
                                    ON [gartevio_xuser_index]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Four arguments fill {0} to {3}, and no identity reseed is issued.
        /// </summary>
        public static string Domains_Alter()
        {
            try
            {
                // This rebuilds only the primary key and adds no secondary index, so it does not
                // collide with any existing index besides fxtb_Domains_PK.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]",
                                                        "fxtb_Domains_PK",
                                                        "fxtb_Domains",
                                                        "xDomainID",
                                                        "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_Domains_Cfg_PK on xDomainID, then xConfigID. With
        /// xDomainID leading, the rows of one domain sit next to each other in the clustered index
        /// and can be read by a range seek on that column alone.
        /// </summary>
        public static string DomainsCfg_Alter()
        {
            try
            {
                // The key is the pair (xDomainID, xConfigID). Only the combination must be unique,
                // so one domain can hold many config rows. The rebuild fails if any pair repeats.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC, [{3}] ASC) WITH (DROP_EXISTING = ON) ON [{4}]",
                                                        "fxtb_Domains_Cfg_PK", "fxtb_Domains_Cfg",
                                                        "xDomainID", "xConfigID","gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Returns the in-place rebuild of fxtb_Domains_Cust_Rules_PK on xCustomID and a new idx_01
        /// on xDomainID, so the rules of one domain can be found by a seek. No reseed is issued.
        /// </summary>
        public static string DomainsCustRules_Alter()
        {
            try
            {
                // These tables keep both their clustered and secondary indexes on gartevio_xsys_index.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                        ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                    CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                        ([{6}] ASC) ON [{7}]",
                                                    "fxtb_Domains_Cust_Rules_PK", 
                                                    "fxtb_Domains_Cust_Rules", "xCustomID",
                                                    "gartevio_xsys_index", 
                                                    "fxtb_Domains_Cust_Rules_idx_01",
                                                    "fxtb_Domains_Cust_Rules", "xDomainID",
                                                    "gartevio_xsys_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the same pattern for fxtb_Domains_Email_Maps. The key on xMapID is rebuilt in
        /// place and idx_01 on xDomainID is added, both on gartevio_xsys_index, with no reseed.
        /// </summary>
        public static string DomainsEmailMaps_Alter()
        {
            try
            {
                // The index names at {0} and {4} are not bracketed in the template, unlike those
                // in DomainsCfg_Alter, so they must stay regular identifiers.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                        ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                    CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                        ([{6}] ASC) ON [{7}]",
                                                    "fxtb_Domains_Email_Maps_PK", 
                                                    "fxtb_Domains_Email_Maps", "xMapID",
                                                    "gartevio_xsys_index", 
                                                    "fxtb_Domains_Email_Maps_idx_01",
                                                    "fxtb_Domains_Email_Maps", "xDomainID",
                                                    "gartevio_xsys_index");
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Returns the in-place rebuild of fxtb_Domains_ExtAuth_Profiles_PK on
        /// gartevio_xuser_index. Four arguments fill {0} to {3}, and no reseed is issued.
        /// </summary>
        public static string DomainsExtAuthProfiles_Alter()
        {
            try
            {
                // Here xDomainID is the whole key, so the table holds at most one profile per
                // domain.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX [{0}] ON [dbo].[{1}] 
                                                            ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]",
                                                        "fxtb_Domains_ExtAuth_Profiles_PK", "fxtb_Domains_ExtAuth_Profiles",
                                                        "xDomainID", "gartevio_xuser_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a single INSERT with fixed literal values. Any column of
        /// fxtb_Domains_ExtAuth_Profiles left out of the column list must accept NULL or carry a
        /// default, or the insert fails. The text values are written without the N prefix, so they
        /// arrive as varchar literals and are converted to the column types.
        /// </summary>
        public static string DomainsExtAuthProfiles_Seed()
        {
            try
            {
                // The row uses xDomainID 0. getdate() stamps the database server's local time, not
                // the client's. The insert fails if a row with that key already exists.
                return @"INSERT INTO dbo. fxtb_Domains_ExtAuth_Profiles (xDomainID, xCrDate, xIsExtAuthOn, xExtAuthType, xExtAuthProvider, xSyncMode, xIsAutoSyncActive, xIsIncludeSubDomain) VALUES (0, getdate(), 1, 'None', 'AD.LDAP', 2, 0, 0)";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_Messages to Constant.SeedValue.Messages, the in-place key
        /// rebuild on xMessageID and seven nonclustered indexes, all on gartevio_xmsg_index.
        /// Thirty-seven arguments fill {0} to {36} in order, so a new index must add its
        /// placeholders and its arguments at the same place. idx_06 keys on xIsPurge with xCrDate
        /// included, so a query that filters on xIsPurge and reads xCrDate can be served from that
        /// index alone. idx_07 does the same for xExtDownloadCount with xMessageID.
        /// </summary>
        public static string Messages_Alter()
        {
            // In idx_01, xUserID leads and xFolderID follows, so a lookup by user, or by user and
            // folder, can seek on it, but a lookup by folder alone cannot.
            try
            {
                // The reseed value 208100000001 is larger than the int maximum of 2147483647, so
                // xMessageID has to be a bigint identity for this to succeed. String.Format writes
                // the long literal as plain digits, which DBCC reads as a number.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC, [{9}] ASC) ON [{10}]
                                                        CREATE NONCLUSTERED INDEX {11} ON [dbo].[{12}]
                                                            ([{13}] ASC) ON [{14}]
                                                        CREATE NONCLUSTERED INDEX {15} ON [dbo].[{16}] 
                                                            ([{17}] ASC)  ON [{18}]
                                                        CREATE NONCLUSTERED INDEX {19} ON [dbo].[{20}]
                                                            ([{21}] ASC) ON [{22}]
                                                        CREATE NONCLUSTERED INDEX {23} ON [dbo].[{24}] 
                                                            ([{25}] ASC) ON [{26}]
                                                        CREATE NONCLUSTERED INDEX {27} ON [dbo].[{28}] 
                                                            ([{29}] ASC) INCLUDE([{30}]) ON [{31}]
                                                        CREATE NONCLUSTERED INDEX {32} ON [dbo].[{33}] 
                                                            ([{34}] ASC) INCLUDE([{35}]) ON [{36}]",
                                                        "fxtb_Messages", Constant.SeedValue.Messages,
                                                        "fxtb_Messages_PK", "fxtb_Messages", "xMessageID",
                                                        "gartevio_xmsg_index", "fxtb_Messages_idx_01",
                                                        "fxtb_Messages", "xUserID", "xFolderID",
                                                        "gartevio_xmsg_index", "fxtb_Messages_idx_02",
                                                        "fxtb_Messages", "xMsgTypeID", "gartevio_xmsg_index",
                                                        "fxtb_Messages_idx_03", "fxtb_Messages",
                                                        "xCrDate","gartevio_xmsg_index", 
                                                        "fxtb_Messages_idx_04", "fxtb_Messages",
                                                        "xBillingCode", "gartevio_xmsg_index",
                                                        "fxtb_Messages_idx_05", "fxtb_Messages",
                                                        "xIsPurge","gartevio_xmsg_index",
                                                        "fxtb_Messages_idx_06", "fxtb_Messages",
                                                        "xIsPurge", "xCrDate","gartevio_xmsg_index",
                                                        "fxtb_Messages_idx_07", "fxtb_Messages",
                                                        "xExtDownloadCount", "xMessageID", "gartevio_xmsg_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a reseed of fxtb_Messages_Owners to Constant.SeedValue.MessagesOwners, the
        /// in-place key rebuild on xUserMsgID and five nonclustered indexes on gartevio_xmsg_index.
        /// Thirty-four arguments fill {0} to {33}. idx_01 is keyed on xUserID, xFolderID,
        /// xIsDeleted and xProcessSignID in that order, so a lookup for one user, or for one user
        /// and folder, can seek on it. idx_03 keys on xIsPrinted and xIsSave and includes
        /// xUserMsgID and xMessageID.
        /// </summary>
        public static string MessagesOwners_Alter()
        {
            try
            {
                // The reseed value 236980100000004541 fits within bigint, whose maximum is about
                // 9.22e18. With an increment of 1, that leaves roughly 9.0e18 further keys.
                return String.Format(@"DBCC CHECKIDENT ('[dbo].[{0}]', RESEED, {1})
                                                        CREATE UNIQUE CLUSTERED INDEX {2} ON [dbo].[{3}] 
                                                            ([{4}] ASC) WITH (DROP_EXISTING = ON) ON [{5}]
                                                        CREATE NONCLUSTERED INDEX {6} ON [dbo].[{7}] 
                                                            ([{8}] ASC, [{9}] ASC, [{10}] ASC, [{11}] ASC) ON [{12}]
                                                        CREATE NONCLUSTERED INDEX {13} ON [dbo].[{14}]
                                                            ([{15}] ASC) ON [{16}]
                                                        CREATE NONCLUSTERED INDEX {17} ON [dbo].[{18}] 
                                                            ([{19}] ASC, [{20}] ASC) INCLUDE ([{21}], [{22}]) ON [{23}]
                                                        CREATE NONCLUSTERED INDEX {24} ON [dbo].[{25}]
                                                            ([{26}] ASC) ON [{27}]
                                                        CREATE NONCLUSTERED INDEX {28} ON [dbo].[{29}] 
                                                            ([{30}] ASC, [{31}] ASC, [{32}] ASC) ON [{33}]",
                                                        "fxtb_Messages_Owners",
                                                        Constant.SeedValue.MessagesOwners, "fxtb_Messages_Owners_PK",
                                                        "fxtb_Messages_Owners", "xUserMsgID",
                                                        "gartevio_xmsg_index", "fxtb_Messages_Owners_idx_01",
                                                        "fxtb_Messages_Owners", "xUserID", "xFolderID",
                                                        "xIsDeleted", "xProcessSignID", "gartevio_xmsg_index",
                                                        "fxtb_Messages_Owners_idx_02", "fxtb_Messages_Owners",
                                                        "xIsDeleted","gartevio_xmsg_index",
                                                        "fxtb_Messages_Owners_idx_03", "fxtb_Messages_Owners",
                                                        "xIsPrinted", "xIsSave", "xUserMsgID", "xMessageID",
                                                        "gartevio_xmsg_index", "fxtb_Messages_Owners_idx_04",
                                                        "fxtb_Messages_Owners", "xMessageID", "gartevio_xmsg_index",
                                                        "fxtb_Messages_Owners_idx_05", "fxtb_Messages_Owners",
                                                        "xDomainID", "xMessageID", "xUserMsgID", "gartevio_xmsg_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch that creates fxtb_Msg_StatusType on gartevio_xsys_data with its
        /// key on gartevio_xsys_index. xStatusDef is NOT NULL and holds at most 30 characters; the
        /// longest name MsgStatusType_Seed inserts, N'Unauthorized Destination', has 24.
        /// </summary>
        public static string MsgStatusType_Create()
        {
            try
            {
                // xStatusID has no IDENTITY, so MsgStatusType_Seed supplies every key explicitly.
                return @"CREATE TABLE [dbo].[fxtb_Msg_StatusType] 
                                (
	                                xStatusID int NOT NULL 
	                                ,xStatusDef nvarchar(30) NOT NULL
	                                ,xImageFileName nvarchar(255) NULL 

	                                CONSTRAINT [fxtb_Msg_StatusType_PK] PRIMARY KEY CLUSTERED 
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
        /// Returns 29 INSERTs with keys between 0 and 29, each ended by a semicolon. Under default
        /// settings with no surrounding transaction, a duplicate key stops only its own INSERT
        /// while the others still run and commit. A rerun on a filled table therefore leaves the
        /// rows unchanged but reports an error for each.
        /// </summary>
        public static string MsgStatusType_Seed()
        {
            try
            {
                // Each xStatusID is fixed by this seed. The inserts run in one batch, so a key
                // that already exists raises a primary key error for that statement. Every status
                // from 5 onward uses the image name 'Completed'.
                return @"INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (0,N'Completed',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (1,N'Failed',N'Failed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (2,N'Blocked',N'Blocked'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (3,N'Processing ...',N'Processing ...'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (4,N'Re - Attempting ...',N'Re - Attempting ...'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (5,N'In Queue',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (6,N'In Schedule',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (7,N'Sending ...',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (8,N'Receiving ...',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (9,N'Rendering ...',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (10,N'Awaiting Approval',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (11,N'Approved',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (12,N'Disapproved',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (13,N'On Hold - Schedule',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (14,N'On Hold - Queue',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (15,N'Cancelled',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (16,N'Rendering Failed',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (17,N'Uploading ...',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (18,N'Partial Failed',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (19,N'On Hold - Message',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (20,N'No Permission',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (21,N'Forced To Stop By Agent',N'Completed'); 
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (22,N'In Render Queue',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (23,N'Pause',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (24,N'Resume',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (26,N'Purged',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (27,N'Deleted',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (28,N'Unauthorized Destination',N'Completed');
                                INSERT INTO dbo.fxtb_Msg_StatusType (xStatusID,xStatusDef,xImageFileName) VALUES (29,N'Exceed Page Limit',N'Completed');";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_Msg_Track_Cfg_PK on xTrackCfgID and a new idx_01 on
        /// xDomainID, with no reseed. Eight arguments fill {0} to {7}.
        /// </summary>
        public static string MsgTrackCfg_Alter()
        {
            try
            {
                // The clustered key and the xDomainID secondary index are both placed on
                // gartevio_xmsg_index.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                        ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                    CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                        ([{6}] ASC) ON [{7}]",
                                                    "fxtb_Msg_Track_Cfg_PK", 
                                                    "fxtb_Msg_Track_Cfg", "xTrackCfgID",
                                                    "gartevio_xmsg_index", 
                                                    "fxtb_Msg_Track_Cfg_idx_01",
                                                    "fxtb_Msg_Track_Cfg", "xDomainID",
                                                    "gartevio_xmsg_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the in-place rebuild of fxtb_Msg_Track_Dict_Values_PK on xDictValueID and a new
        /// idx_01 on xDictID, both on gartevio_xmsg_index, with no reseed.
        /// </summary>
        public static string MsgTrackDictValues_Alter()
        {
            try
            {
                // idx_01 on xDictID lets all values of one dictionary be read without scanning the
                // whole table.
                return String.Format(@"CREATE UNIQUE CLUSTERED INDEX {0} ON [dbo].[{1}] 
                                                        ([{2}] ASC) WITH (DROP_EXISTING = ON) ON [{3}]
                                                    CREATE NONCLUSTERED INDEX {4} ON [dbo].[{5}] 
                                                        ([{6}] ASC) ON [{7}]",
                                                    "fxtb_Msg_Track_Dict_Values_PK", 
                                                    "fxtb_Msg_Track_Dict_Values", "xDictValueID",
                                                    "gartevio_xmsg_index", 
                                                    "fxtb_Msg_Track_Dict_Values_idx_01",
                                                    "fxtb_Msg_Track_Dict_Values", "xDictID",
                                                    "gartevio_xmsg_index");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a fixed batch of three ALTER TABLE statements that add xRouteTypeID1,
        /// xRouteExpr1 and xRouteExprSrch1 to fxtb_Route_OB_Rules. Rows already in the table get
        /// NULL in each new column.
        /// </summary>
        public static string OBRoute_Alter()
        {
            try
            {
                // Each ADD fails if the column already exists, so the script runs only once per
                // table. The new columns are nullable, which lets them be added to a table that
                // already holds rows without supplying a default.
                return @"ALTER TABLE [dbo].[fxtb_Route_OB_Rules]
                                    ADD xRouteTypeID1 NVARCHAR(50) NULL
                                ALTER TABLE [dbo].[fxtb_Route_OB_Rules]
                                    ADD xRouteExpr1 NVARCHAR(255) NULL
                                ALTER TABLE [dbo].[fxtb_Route_OB_Rules]
                                    ADD xRouteExprSrch1 NVARCHAR(255) NULL";
            }
            catch
            {
                throw;
            }
        }
    }
}
