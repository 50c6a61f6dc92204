/*
 * Gathers, as compile-time constants, the names of database objects: seven secondary filegroup
 * names, one number per table in SeedValue, and, for each table, its name, its primary key
 * constraint name, its key column or columns, and the names and columns of its nonclustered
 * indexes. Nothing here runs. Callers read values through the type, as in
 * Constant.Agents.TableName, so no instance is needed. Each table has its own nested class, so
 * different tables can reuse a member name such as PKColumnName without clashing. Because every
 * value is a C# const, the compiler copies it into each assembly that reads it, and a changed
 * value reaches only the callers that are rebuilt.
 */
using System;

namespace FENNOLIN.Migration
{
    /// <summary>
    /// Outer holder with no fields of its own. Consts are static, so every nested value can be read
    /// without creating a Constant.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Creating a Constant gives an object with no state. Nothing in this file needs an
        /// instance.
        /// </summary>
        public Constant()
        {
        }

        /// <summary>
        /// Seven filegroup names, one per const. None of the table classes below refer to them, so
        /// this file does not pair any table or index with a group.
        /// </summary>
        public class FilegroupSecondary
        {
            public const string ActionIndex = "gartevio_xaction_index";
            public const string MessageData = "gartevio_xmsg_data";
            public const string MessageIndex = "gartevio_xmsg_index";
            public const string QueueIndex = "gartevio_xqueue_index";
            public const string SystemIndex = "gartevio_xsys_index";
            public const string UserData = "gartevio_xuser_data";
            public const string UserIndex = "gartevio_xuser_index";
        }
        /// <summary>
        /// One number per name, and each name matches a table class below. Not every table class
        /// has an entry: Users, Domains, Documents, Templates, RouteIBRules, SyncMaps and
        /// SyncProviders, among others, have none here.
        /// </summary>
        public class SeedValue
        {
            #region Seed
            public const int Agents = 100001;
            public const int AgentsChannelsGroups = 75201;
            public const int AgentsChannels = 11200001;
            public const int BlackListPublications = 60001;
            public const int BlackListSubscriptions = 800001;
            public const int ContactAddrBooks = 10;
            /// <summary>
            /// 2,000,000,001 still fits an int, whose largest value is 2,147,483,647, leaving a
            /// margin of 147,483,646. A larger literal would no longer compile as a const int and
            /// would need Int64, as the next member uses.
            /// </summary>
            public const int Contacts = 2000000001;
            public const int DelgAssign = 23001;
            public const int DelgProfileCfg = 901;
            /// <summary>
            /// 208,100,000,001 is about 97 times the int limit, so this member and two others are
            /// Int64. Int64 is the System type, which is why the file imports System.
            /// </summary>
            public const Int64 Messages = 208100000001;
            /// <summary>
            /// 236,980,100,000,004,541 is still below Int64's maximum of 9,223,372,036,854,775,807;
            /// it is about 2.6 percent of it. Any larger literal would not compile as an Int64
            /// const.
            /// </summary>
            public const Int64 MessagesOwners = 236980100000004541;
            public const Int64 MessageTransacts = 3847983000001;
            public const int MsgTrackDictionaries = 101;
            public const int PersonalFolder = 2001;
            public const int Printers = 801;
            public const int PurgeProfiles = 8000;
            public const int SystemLic = 401;
            public const int SystemSer = 2007001;
            /// <summary>
            /// The third Int64 seed. 135,700,000,001 is too large for int, and the Templates class
            /// has no seed entry at all.
            /// </summary>
            public const Int64 TemplatesRawCompts = 135700000001;
            #endregion Seed
        }
        /// <summary>
        /// 13.2.17.a6908 #table #fxtb_ActionTrail_Logs
        /// </summary>
        public class ActionTrail_Logs
        {
            /// <summary>
            /// Every table class shares one shape: TableName, the primary key constraint as PKName,
            /// its column as PKColumnName, and then any nonclustered index names with their
            /// columns. Index names and columns are matched to each other by the suffix in the
            /// member name, not by where the member sits.
            /// </summary>
            public const string TableName = "fxtb_ActionTrail_Logs";
            public const string PKName = "fxtb_ActionTrail_Logs_PK";
            public const string PKColumnName = "xLogID";
            public const string NonClusteredIndexColumnName = "fxtb_ActionTrail_Logs_idx_01";
        }
        /// <summary>
        /// 13.2.16.a6908 #table #fxtb_ActionTrail_Refs
        /// </summary>
        public class ActionTrailRefs
        {
            public const string TableName = "fxtb_ActionTrail_Refs";
            public const string PKName = "fxtb_ActionTrail_Refs_PK";
            public const string PKColumnName = "xActionID";
            public const string NonClusteredIndexColumnName = "fxtb_ActionTrail_Logs_idx_01";
        }
        /// <summary>
        /// 13.2.1.a6908 #table #fxtb_Agents
        /// </summary>
        public class Agents
        {
            /// <summary>
            /// Only the three basic members. No index beyond the primary key is named for this
            /// table.
            /// </summary>
            public const string TableName = "fxtb_Agents";
            public const string PKName = "fxtb_Agents_PK";
            public const string PKColumnName = "xAgentID";
        }
        /// <summary>
        /// 13.2.2.a6908 #table #fxtb_Agents_Channels_Groups
        /// </summary>
        public class AgentsChannelsGroups
        {
            public const string TableName = "fxtb_Agents_Channels_Groups";
            public const string PKName = "fxtb_Agents_Channels_Groups_PK";
            public const string PKColumnName = "xChannelGrpID";
            /// <summary>
            /// When a table has one index with one column, the members are unsuffixed:
            /// NonClusteredIndexName and NonClusteredIndexColumnName. Tables with more indexes or
            /// columns switch to numbered suffixes such as 01 and 02.
            /// </summary>
            public const string NonClusteredIndexName = "fxtb_Agents_Channels_Groups_idx_01";
            public const string NonClusteredIndexColumnName = "xAgentID";
        }
        /// <summary>
        /// 13.2.3.a6908 #table #fxtb_Agents_Channels
        /// </summary>
        public class AgentsChannels
        {
            public const string TableName = "fxtb_Agents_Channels";
            public const string PKName = "fxtb_Agents_Channels_PK";
            public const string PKColumnName = "xChannelID";
            /// <summary>
            /// Two indexes. idx_01 goes with the 01a and 01b key columns and the 01 include column;
            /// idx_02 goes with column 02. A letter splits one index's several columns, listed in
            /// letter order.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Agents_Channels_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Agents_Channels_idx_02";
            public const string NonClusteredIndexColumnName01a = "xAgentID";
            public const string NonClusteredIndexColumnName01b = "xPortNo";
            /// <summary>
            /// Kept as a separate member from the key columns 01a and 01b. Code that builds idx_01
            /// must therefore read three members to get all its columns.
            /// </summary>
            public const string NonClusteredIndexIncludeColumnName01 = "xModuleNo";
            public const string NonClusteredIndexColumnName02 = "xChannelGrpID";
        }
        /// <summary>
        /// 13.2.4.a6908 #table #fxtb_Agents_Channels_Cust
        /// </summary>
        public class AgentsChannelsCust
        {
            public const string TableName = "fxtb_Agents_Channels_Cust";
            public const string PKName = "fxtb_Agents_Channels_Cust_PK";
            public const string PKColumnName = "xCustomID";
            /// <summary>
            /// Two single-column indexes, 01 on xChannelID and 02 on xAgentID, rather than one
            /// index that covers both columns.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Agents_Channels_Cust_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Agents_Channels_Cust_idx_02";
            public const string NonClusteredIndexColumnName01 = "xChannelID";
            public const string NonClusteredIndexColumnName02 = "xAgentID";
        }
        /// <summary>
        /// 13.2.5.a6908 #table #fxtb_Agents_Groups
        /// </summary>
        public class AgentsGroups
        {
            public const string TableName = "fxtb_Agents_Groups";
            public const string PKName = "fxtb_Agents_Groups_PR";
            /// <summary>
            /// The key column is xUniqRecID. The one index is on xPartnerAgentID, a column name
            /// that appears nowhere else in this file.
            /// </summary>
            public const string PKColumnName = "xUniqRecID";
            public const string NonClusteredIndexName = "fxtb_Agents_Groups_idx_01";
            public const string NonClusteredIndexColumnName = "xPartnerAgentID";
        }
        /// <summary>
        /// 16.2.1.a6933 #table #fxtb_ApprovalReqList
        /// </summary>
        public class ApprovalReqList
        {
            public const string TableName = "fxtb_ApprovalReqList";
            public const string PKName = "fxtb_ApprovalReqList_PK";
            public const string PKColumnName = "xApprovalReqID";
            /// <summary>
            /// Same single-index, single-column shape as AgentsChannelsGroups, here on xFromUserID.
            /// </summary>
            public const string NonClusteredIndexName = "fxtb_ApprovalReqList_idx_01";
            public const string NonClusteredIndexColumnName = "xFromUserID";
        }
        /// <summary>
        /// 13.2.6.a6908 #table #fxtb_BlackList_Entries
        /// </summary>
        public class BlackListEntries
        {
            public const string TableName = "fxtb_BlackList_Entries";
            public const string PKName = "fxtb_BlackList_Entries_PK";
            public const string PKColumnName = "xBLeID";
            /// <summary>
            /// One index over three columns, 01a to 01c. Unlike idx_01 of AgentsChannels, it has no
            /// include column.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_BlackList_Entries_idx_01";
            public const string NonClusteredIndexColumnName01a = "xBLpID";
            public const string NonClusteredIndexColumnName01b = "xDialString";
            public const string NonClusteredIndexColumnName01c = "xIsActive";
        }
        /// <summary>
        /// 13.2.7.a6908 #table #fxtb_BlackList_Publications
        /// </summary>
        public class BlackListPublications
        {
            public const string TableName = "fxtb_BlackList_Publications";
            public const string PKName = "fxtb_BlackList_Publications_PK";
            /// <summary>
            /// xBLpID is also the first column of the BlackListEntries index. The two classes
            /// repeat the name independently, so renaming the column means editing both.
            /// </summary>
            public const string PKColumnName = "xBLpID";
        }
        /// <summary>
        /// 13.2.8.a6908 #table #fxtb_BlackList_Subscriptions
        /// </summary>
        public class BlackListSubscriptions
        {
            public const string TableName = "fxtb_BlackList_Subscriptions";
            public const string PKName = "fxtb_Users_BlackList_Subscriptions_PK";
            public const string PKColumnName = "xBLsID";
        }
        /// <summary>
        /// 13.2.23.a6908 #table #fxtb_Contact_AddrBooks
        /// </summary>
        public class ContactAddrBooks
        {
            public const string TableName = "fxtb_Contact_AddrBooks";
            public const string PKName = "fxtb_Contact_AddrBooks_PK";
            public const string PKColumnName = "xAddrBookID";
            /// <summary>
            /// Two indexes, one on xUserID and one on xDomainID. Contacts uses the same two columns
            /// under its own index names, so editing one table's pair does not change the other's.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Contact_AddrBook_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Contact_AddrBook_idx_02";
            public const string NonClusteredIndexColumnName01 = "xUserID";
            public const string NonClusteredIndexColumnName02 = "xDomainID";
        }
        /// <summary>
        /// 13.2.25.a6908 #table #fxtb_Contact_Addresses
        /// </summary>
        public class ContactAddresses
        {
            public const string TableName = "fxtb_Contact_Addresses";
            public const string PKName = "fxtb_Contact_Addresses_PK";
            public const string PKColumnName = "xAddressID";
            public const string NonClusteredIndexName = "fxtb_Contact_Addresses_idx_01";
            /// <summary>
            /// The index column xContactID matches the PKColumnName of Contacts. Each class holds
            /// its own copy of that text.
            /// </summary>
            public const string NonClusteredIndexColumnName = "xContactID";
        }
        /// <summary>
        /// 13.2.22.a6908 #table #fxtb_Contacts
        /// </summary>
        public class Contacts
        {
            public const string TableName = "fxtb_Contacts";
            public const string PKName = "fxtb_Contacts_PK";
            public const string PKColumnName = "xContactID";
            public const string NonClusteredIndexName01 = "fxtb_Contacts_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Contacts_idx_02";
            public const string NonClusteredIndexColumnName01 = "xUserID";
            public const string NonClusteredIndexColumnName02 = "xDomainID";
        }
        /// <summary>
        /// In this class, and in DelgProfileCfg, Documents, MsgTrackDictValues,
        /// MsgTrackDictionaries, WFRender and WFRenderJobs, the summary sits on TableName rather
        /// than on the class. Its XML documentation therefore belongs to that field only.
        /// </summary>
        public class DelgAssign
        {
            /// <summary>
            /// 13.2.46.a6920 #table #fxtb_Delg_Assign
            /// </summary>
            public const string TableName = "fxtb_Delg_Assign";
            public const string PKName = "fxtb_Delg_Assign_PK";
            public const string PKColumnName = "xAssignID";
            public const string NonClusteredIndexName = "fxtb_Delg_Assign_idx_01";
            /// <summary>
            /// One index name with three numbered column members, 01 to 03. These numbers have no
            /// letters, but all three still belong to the single idx_01 and do not denote separate
            /// indexes.
            /// </summary>
            public const string NonClusteredIndexColumnName01 = "xProfileID";
            public const string NonClusteredIndexColumnName02 = "xDelegatee";
            public const string NonClusteredIndexColumnName03 = "xDelegator";
        }
        public class DelgProfileCfg
        {
            /// <summary>
            /// 13.2.45.a6920 #table #fxtb_Delg_Profile_Cfg
            /// </summary>
            public const string TableName = "fxtb_Delg_Profile_Cfg";
            public const string PKName = "fxtb_Delg_Profile_Cfg_PK";
            /// <summary>
            /// xProfileID, the key here, is also the first column of the DelgAssign index.
            /// </summary>
            public const string PKColumnName = "xProfileID";
            public const string NonClusteredIndexName = "fxtb_Delg_Profile_Cfg_idx_01";
            public const string NonClusteredIndexColumnName = "xUserID";
        }
        public class Documents
        {
            /// <summary>
            /// 13.2.37.a6908 #table #fxtb_Documents
            /// </summary>
            public const string TableName = "fxtb_Documents";
            public const string PKName = "fxtb_Documents_PK";
            /// <summary>
            /// xDocumentID, the key here, appears twice in idx_01 of MessagesTransacts: once as key
            /// column 01b and once as include column 01.
            /// </summary>
            public const string PKColumnName = "xDocumentID";
            public const string NonClusteredIndexName = "fxtb_Documents_idx_01";
            public const string NonClusteredIndexColumnName = "xDocFolderID";
        }
        /// <summary>
        /// 13.2.9.a6908 #table #fxtb_Domains
        /// </summary>
        public class Domains
        {
            public const string TableName = "fxtb_Domains";
            public const string PKName = "fxtb_Domains_PK";
            /// <summary>
            /// Only the basic members. xDomainID, the key here, is the index column of many other
            /// classes, such as Users, PurgeProfiles, MsgTrackCfg and DomainsEmailMaps.
            /// </summary>
            public const string PKColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.10.a6908 #table #fxtb_Domains_Cfg
        /// </summary>        
        public class DomainsCfg
        {
            public const string TableName = "fxtb_Domains_Cfg";
            public const string PKName = "fxtb_Domains_Cfg_PK";
            /// <summary>
            /// A composite key. PKColumnName01 and PKColumnName02 replace the single PKColumnName,
            /// so code that reads PKColumnName generically finds no such member in this class.
            /// UsersCfg has the same shape.
            /// </summary>
            public const string PKColumnName01 = "xDomainID";
            public const string PKColumnName02 = "xConfigID";
        }
        /// <summary>
        /// 13.2.11.a6908 #table #fxtb_Domains_Cust_Rules
        /// </summary>
        public class DomainsCustRules
        {
            public const string TableName = "fxtb_Domains_Cust_Rules";
            public const string PKName = "fxtb_Domains_Cust_Rules_PK";
            public const string PKColumnName = "xCustomID";
            public const string NonClusteredIndexName = "fxtb_Domains_Cust_Rules_idx_01";
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.32.a6908 #table #fxtb_Domains_Email_Maps
        /// </summary>
        public class DomainsEmailMaps
        {
            public const string TableName = "fxtb_Domains_Email_Maps";
            public const string PKName = "fxtb_Domains_Email_Maps_PK";
            public const string PKColumnName = "xMapID";
            public const string NonClusteredIndexName = "fxtb_Domains_Email_Maps_idx_01";
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.33.a6908 #table #fxtb_Domains_ExtAuth_Profiles
        /// </summary>
        public class DomainsExtAuthProfiles
        {
            public const string TableName = "fxtb_Domains_ExtAuth_Profiles";
            public const string PKName = "fxtb_Domains_ExtAuth_Profiles_PK";
            /// <summary>
            /// The key column is xDomainID, the same column name that keys Domains. No index beyond
            /// the key is named.
            /// </summary>
            public const string PKColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.17.a6908 #table #fxtb_Messages
        /// </summary>
        public class Messages
        {
            public const string TableName = "fxtb_Messages";
            public const string PKName = "fxtb_Messages_PK";
            public const string PKColumnName = "xMessageID";
            /// <summary>
            /// Eight indexes, idx_01 to idx_08. Each is tied by its two-digit suffix to its key
            /// columns, and for 06 to 08 also to its include columns.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Messages_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Messages_idx_02";
            public const string NonClusteredIndexName03 = "fxtb_Messages_idx_03";
            public const string NonClusteredIndexName04 = "fxtb_Messages_idx_04";
            public const string NonClusteredIndexName05 = "fxtb_Messages_idx_05";
            public const string NonClusteredIndexName06 = "fxtb_Messages_idx_06";
            public const string NonClusteredIndexName07 = "fxtb_Messages_idx_07";
            public const string NonClusteredIndexName08 = "fxtb_Messages_idx_08";
            public const string NonClusteredIndexColumnName01a = "xUserID";
            public const string NonClusteredIndexColumnName01b = "xFolderID";
            public const string NonClusteredIndexColumnName02 = "xMsgTypeID";
            /// <summary>
            /// Index 03 spans three date columns, in letter order a to c.
            /// </summary>
            public const string NonClusteredIndexColumnName03a = "xCrDate";
            public const string NonClusteredIndexColumnName03b = "xScheduleDate";
            public const string NonClusteredIndexColumnName03c = "xCompleteDate";
            public const string NonClusteredIndexColumnName04 = "xBillingCode";
            public const string NonClusteredIndexColumnName05 = "xMsgNo";
            public const string NonClusteredIndexColumnName06 = "xIsPurge";
            /// <summary>
            /// xCrDate appears three times: as a key column of indexes 03 and 08 and as an include
            /// column of 06. Each use is its own const, so renaming the column means changing all
            /// three.
            /// </summary>
            public const string NonClusteredIndexIncludeColumnName06 = "xCrDate";
            public const string NonClusteredIndexColumnName07 = "xExtDownloadCount";
            public const string NonClusteredIndexIncludeColumnName07 = "xMessageID";
            public const string NonClusteredIndexColumnName08 = "xCrDate";
            /// <summary>
            /// Index 08 carries four include columns, a to d, on top of its single key column
            /// xCrDate.
            /// </summary>
            public const string NonClusteredIndexIncludeColumnName08a = "xMessageID";
            public const string NonClusteredIndexIncludeColumnName08b = "xMsgNo";
            public const string NonClusteredIndexIncludeColumnName08c = "xSenderName";
            public const string NonClusteredIndexIncludeColumnName08d = "xMsgTypeID";
        }
        /// <summary>
        /// 13.2.18.a6908 #table #fxtb_Messages_Owners
        /// </summary>
        public class MessagesOwners
        {
            public const string TableName = "fxtb_Messages_Owners";
            public const string PKName = "fxtb_Messages_Owners_PK";
            public const string PKColumnName = "xUserMsgID";
            /// <summary>
            /// Six indexes. idx_01 has five key columns, 01a to 01e, the most of any index in this
            /// file.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Messages_Owners_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Messages_Owners_idx_02";
            public const string NonClusteredIndexName03 = "fxtb_Messages_Owners_idx_03";
            public const string NonClusteredIndexName04 = "fxtb_Messages_Owners_idx_04";
            public const string NonClusteredIndexName05 = "fxtb_Messages_Owners_idx_05";
            public const string NonClusteredIndexName06 = "fxtb_Messages_Owners_idx_06";
            public const string NonClusteredIndexColumnName01a = "xUserID";
            public const string NonClusteredIndexColumnName01b = "xFolderID";
            public const string NonClusteredIndexColumnName01c = "xIsDeleted";
            public const string NonClusteredIndexColumnName01d = "xProcessSignID";
            public const string NonClusteredIndexColumnName01e = "xMessageID";
            /// <summary>
            /// xIsDeleted is both the third column of idx_01 and the only column of idx_02.
            /// </summary>
            public const string NonClusteredIndexColumnName02 = "xIsDeleted";
            public const string NonClusteredIndexColumnName03a = "xIsPrinted";
            public const string NonClusteredIndexColumnName03b = "xIsSave";
            /// <summary>
            /// Index 03 has two key columns, xIsPrinted and xIsSave, and carries the key column
            /// xUserMsgID and xMessageID as include columns.
            /// </summary>
            public const string NonClusteredIndexIncludeColumnName03a = "xUserMsgID";
            public const string NonClusteredIndexIncludeColumnName03b = "xMessageID";
            public const string NonClusteredIndexColumnName04 = "xMessageID";
            /// <summary>
            /// Indexes 05 and 06 both start with xDomainID. Index 05 holds xMessageID and
            /// xUserMsgID as further key columns; 06 holds those two plus xUserID as include
            /// columns.
            /// </summary>
            public const string NonClusteredIndexColumnName05a = "xDomainID";
            public const string NonClusteredIndexColumnName05b = "xMessageID";
            public const string NonClusteredIndexColumnName05c = "xUserMsgID";
            public const string NonClusteredIndexColumnName06 = "xDomainID";
            public const string NonClusteredIndexIncludeColumnName06a = "xMessageID";
            public const string NonClusteredIndexIncludeColumnName06b = "xUserMsgID";
            public const string NonClusteredIndexIncludeColumnName06c = "xUserID";
        }
        /// <summary>
        /// 13.2.19.0.2.a6908 #table #fxtb_Messages_Transacts
        /// </summary>
        public class MessagesTransacts
        {
            public const string TableName = "fxtb_Messages_Transacts";
            public const string PKName = "fxtb_Messages_Transacts_PK";
            public const string PKColumnName = "xMsgTransactID";
            /// <summary>
            /// Index numbers run 01 to 04 and then 06, with no 05 members. The suffix, not the
            /// count of indexes, ties each name to its columns.
            /// </summary>
            public const string NonClusteredIndexName01 = "fxtb_Messages_Transacts_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_Messages_Transacts_idx_02";
            public const string NonClusteredIndexName03 = "fxtb_Messages_Transacts_idx_03";
            public const string NonClusteredIndexName04 = "fxtb_Messages_Transacts_idx_04";
            public const string NonClusteredIndexName06 = "fxtb_Messages_Transacts_idx_06";
            /// <summary>
            /// Include-column members come before the key-column members here, unlike in the other
            /// classes. Because these are named consts, their order in the class has no effect;
            /// only the suffix groups them.
            /// </summary>
            public const string NonClusteredIndexIncludeColumnName01 = "xDocumentID";
            public const string NonClusteredIndexIncludeColumnName06a = "xMsgTransactID";
            public const string NonClusteredIndexIncludeColumnName06b = "xRecpName";
            public const string NonClusteredIndexIncludeColumnName06c = "xMsgDisplayAddr";
            public const string NonClusteredIndexIncludeColumnName06d = "xTransactStatus";
            public const string NonClusteredIndexColumnName01a = "xMessageID";
            public const string NonClusteredIndexColumnName01b = "xDocumentID";
            public const string NonClusteredIndexColumnName02 = "xTransactStatus";
            /// <summary>
            /// Indexes 03 and 04 both contain xIsNotifyTransaction but lead with different columns,
            /// xMessageID and xParentMsgTransactID. Index 04 also adds xNotifyID as a third key
            /// column.
            /// </summary>
            public const string NonClusteredIndexColumnName03a = "xMessageID";
            public const string NonClusteredIndexColumnName03b = "xIsNotifyTransaction";
            public const string NonClusteredIndexColumnName04a = "xParentMsgTransactID";
            public const string NonClusteredIndexColumnName04b = "xIsNotifyTransaction";
            public const string NonClusteredIndexColumnName04c = "xNotifyID";
            /// <summary>
            /// Index 06 leads with xMessageID, as 01 and 03 do, and adds xBaseAddrTypeID plus four
            /// include columns.
            /// </summary>
            public const string NonClusteredIndexColumnName06a = "xMessageID";
            public const string NonClusteredIndexColumnName06b = "xBaseAddrTypeID";
        }
        /// <summary>
        /// 13.2.42.a6908 #table #fxtb_Msg_Track_Cfg
        /// </summary>
        public class MsgTrackCfg
        {
            public const string TableName = "fxtb_Msg_Track_Cfg";
            public const string PKName = "fxtb_Msg_Track_Cfg_PK";
            public const string PKColumnName = "xTrackCfgID";
            public const string NonClusteredIndexName = "fxtb_Msg_Track_Cfg_idx_01";
            /// <summary>
            /// Single-index, single-column shape on xDomainID, the same column that
            /// MsgTrackDictionaries indexes.
            /// </summary>
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// Its one index is on xDictID, which is the key column of MsgTrackDictionaries below. Each
        /// class holds its own copy of that name.
        /// </summary>
        public class MsgTrackDictValues
        {
            /// <summary>
            /// 13.2.44.a6908 #table #fxtb_Msg_Track_Dict_Values
            /// </summary>
            public const string TableName = "fxtb_Msg_Track_Dict_Values";
            public const string PKName = "fxtb_Msg_Track_Dict_Values_PK";
            public const string PKColumnName = "xDictValueID";
            public const string NonClusteredIndexName = "fxtb_Msg_Track_Dict_Values_idx_01";
            public const string NonClusteredIndexColumnName = "xDictID";
        }
        /// <summary>
        /// This table has a matching SeedValue member, MsgTrackDictionaries. MsgTrackCfg and
        /// MsgTrackDictValues have none.
        /// </summary>
        public class MsgTrackDictionaries
        {
            /// <summary>
            /// 13.2.43.a6908 #table #fxtb_Msg_Track_Dictionaries
            /// </summary>
            public const string TableName = "fxtb_Msg_Track_Dictionaries";
            public const string PKName = "fxtb_Msg_Track_Dictionaries_PK";
            public const string PKColumnName = "xDictID";
            public const string NonClusteredIndexName = "fxtb_Msg_Track_Dictionaries_idx_01";
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.12.a6908 #table #fxtb_PersonalFolder
        /// </summary>
        public class PersonalFolder
        {
            public const string TableName = "fxtb_PersonalFolder";
            public const string PKName = "fxtb_PersonalFolder_PK";
            public const string PKColumnName = "xFolderID";
            /// <summary>
            /// One index over two columns, xUserID then xParentFolderID, ordered by the letters a
            /// and b.
            /// </summary>
            public const string NonClusteredIndexName = "fxtb_PersonalFolder_idx_01";
            public const string NonClusteredIndexColumnName01a = "xUserID";
            public const string NonClusteredIndexColumnName01b = "xParentFolderID";
        }
        /// <summary>
        /// 13.2.13.a6908 #table #fxtb_Printers
        /// </summary>
        public class Printers
        {
            public const string TableName = "fxtb_Printers";
            public const string PKName = "fxtb_Printers_PK";
            public const string PKColumnName = "xPrinterID";
        }
        /// <summary>
        /// 13.2.26.a6908 #table #fxtb_Purge_Profiles
        /// </summary>
        public class PurgeProfiles
        {
            public const string TableName = "fxtb_Purge_Profiles";
            public const string PKName = "fxtb_Purge_Profiles_PK";
            public const string PKColumnName = "xPurgeID";
            public const string NonClusteredIndexName = "fxtb_Purge_Profiles_idx_01";
            /// <summary>
            /// Single-index shape on xDomainID. It has a matching SeedValue entry, PurgeProfiles.
            /// </summary>
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.14.a6908 #table #fxtb_System_Lic
        /// </summary>
        public class SystemLic
        {
            public const string TableName = "fxtb_System_Lic";
            public const string PKName = "fxtb_System_Lic_PK";
            public const string PKColumnName = "xLicID";
            /// <summary>
            /// A single index name with two numbered columns, 01 and 02. This is the same shape as
            /// DelgAssign, with one column fewer.
            /// </summary>
            public const string NonClusteredIndexName = "fxtb_System_Lic_idx_01";
            public const string NonClusteredIndexColumnName01 = "xLicType";
            public const string NonClusteredIndexColumnName02 = "xLicSourceID";
        }
        /// <summary>
        /// 13.2.48.a6908 #table #fxtb_Route_IB_Rules
        /// </summary>
        public class RouteIBRules
        {
            public const string TableName = "fxtb_Route_IB_Rules";
            public const string PKName = "fxtb_Route_IB_Rules_PK";
            /// <summary>
            /// RouteIBRules, SyncMaps and SyncProviders hold only the three basic members. None of
            /// them has a SeedValue entry.
            /// </summary>
            public const string PKColumnName = "xIBRouteID";
        }
        /// <summary>
        /// 13.2.47.a6908 #table #fxtb_Sync_Maps
        /// </summary>
        public class SyncMaps
        {
            public const string TableName = "fxtb_Sync_Maps";
            public const string PKName = "fxtb_Sync_Maps_PK";
            public const string PKColumnName = "xSyncMapID";
        }
        /// <summary>
        /// 13.2.50.a6908 #table #fxtb_Sync_Providers
        /// </summary>
        public class SyncProviders
        {
            public const string TableName = "fxtb_Sync_Providers";
            public const string PKName = "fxtb_Sync_Providers_PK";
            public const string PKColumnName = "xProviderType";
        }
        /// <summary>
        /// 13.2.15.a6908 #table #fxtb_System_Ser
        /// </summary>
        public class SystemSer
        {
            public const string TableName = "fxtb_System_Ser";
            public const string PKName = "fxtb_System_Ser_PK";
            /// <summary>
            /// Only the basic members, keyed on xUniqueID. It has a SeedValue entry, SystemSer.
            /// </summary>
            public const string PKColumnName = "xUniqueID";
        }
        /// <summary>
        /// 13.2.27.a6908 #table #fxtb_Templates
        /// </summary>
        public class Templates
        {
            public const string TableName = "fxtb_Templates";
            public const string PKName = "fxtb_Templates_PK";
            /// <summary>
            /// Templates has no seed entry, while TemplatesRawCompts below has an Int64 one.
            /// </summary>
            public const string PKColumnName = "xTemplateID";
        }
        /// <summary>
        /// 13.2.28.a6908 #table #fxtb_Templates_Raw_Compts
        /// </summary>
        public class TemplatesRawCompts
        {
            public const string TableName = "fxtb_Templates_Raw_Compts";
            public const string PKName = "fxtb_Template_Compts_PK";
            public const string PKColumnName = "xTemplateComptID";
        }
        /// <summary>
        /// 13.2.16.a6908 #table #fxtb_Users
        /// </summary>
        public class Users
        {
            /// <summary>
            /// Indexed on xDomainID. Its key, xUserID, is the leading index column of Contacts,
            /// ContactAddrBooks, DelgProfileCfg, Messages, MessagesOwners and PersonalFolder, each
            /// of which holds its own copy of the name.
            /// </summary>
            public const string TableName = "fxtb_Users";
            public const string PKName = "fxtb_Users_PK";
            public const string PKColumnName = "xUserID";
            public const string NonClusteredIndexName = "fxtb_Users_idx_01";
            public const string NonClusteredIndexColumnName = "xDomainID";
        }
        /// <summary>
        /// 13.2.17.a6908 #table #fxtb_Users_Cfg
        /// </summary>
        public class UsersCfg
        {
            public const string TableName = "fxtb_Users_Cfg";
            public const string PKName = "fxtb_Users_Cfg_PK";
            /// <summary>
            /// A composite key like DomainsCfg, with xUserID in place of xDomainID as the first
            /// column. There is no single PKColumnName member.
            /// </summary>
            public const string PKColumnName01 = "xUserID";
            public const string PKColumnName02 = "xConfigID";
        }
        /// <summary>
        /// 13.2.52.a6908 #table #fxtb_Users_Group_Entrys
        /// </summary>
        public class UsersGroupEntrys
        {
            public const string TableName = "fxtb_Users_Group_Entrys";
            public const string PKName = "fxtb_User_Group_Entrys_PK";
            public const string PKColumnName = "xRecUID";
            public const string NonClusteredIndexName = "fxtb_User_Group_Entrys_idx_01";
            /// <summary>
            /// The one index is on xGroupID, a column that no other class in this file names.
            /// </summary>
            public const string NonClusteredIndexColumnName = "xGroupID";
        }
        public class WFRender
        {
            /// <summary>
            /// 13.2.41.a6908 #table #fxtb_WF_Render
            /// </summary>
            public const string TableName = "fxtb_WF_Render";
            public const string PKName = "fxtb_WF_Render_PK";
            public const string PKColumnName = "xRenderingID";
            public const string NonClusteredIndexName01 = "fxtb_WF_Render_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_WF_Render_idx_02";
            /// <summary>
            /// Index 01 is on xSourceID. Index 02 is on xRenderJobID, the key column of
            /// WFRenderJobs below.
            /// </summary>
            public const string NonClusteredIndexColumnName01 = "xSourceID";
            public const string NonClusteredIndexColumnName02 = "xRenderJobID";
        }
        public class WFRenderJobs
        {
            /// <summary>
            /// 13.2.40.a6908 #table #fxtb_WF_Render_Jobs
            /// </summary>
            public const string TableName = "fxtb_WF_Render_Jobs";
            public const string PKName = "fxtb_WF_Render_Jobs_PK";
            /// <summary>
            /// xRenderJobID is also the column of WFRender's idx_02, and the two classes name it
            /// independently. Renaming the column means editing both, plus any caller compiled
            /// against the old value.
            /// </summary>
            public const string PKColumnName = "xRenderJobID";
            public const string NonClusteredIndexName01 = "fxtb_WF_Render_jobs_idx_01";
            public const string NonClusteredIndexName02 = "fxtb_WF_Render_jobs_idx_02";
            /// <summary>
            /// Two single-column indexes, one on xRenderStatus and one on xUniqueStamp, matched to
            /// idx_01 and idx_02 by suffix.
            /// </summary>
            public const string NonClusteredIndexColumnName01 = "xRenderStatus";
            public const string NonClusteredIndexColumnName02 = "xUniqueStamp";
        }
    }
}
