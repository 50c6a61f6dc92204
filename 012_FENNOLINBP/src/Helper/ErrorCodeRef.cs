/*
 * Defines the layer's numeric error codes as integer constants grouped by feature, with no state
 * and no methods. Every value has seven digits, read as a one-digit family, a three-digit group
 * and a three-digit item: 2005102 is family 2, group 005, item 102. Within a group, the hundreds
 * digit of the item often marks a sub-entity. Many groups give create, update, delete and
 * delete-list the items 001 to 004. The block headings carry their own numbering, so the value
 * itself is what places a code.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.BP.Helper {
    /// <summary>
    /// The class is static and internal, so it is never instantiated and is reachable by name only
    /// inside this assembly. Each const value is written into the reading code at compile time, so
    /// these names can serve as switch case labels.
    /// </summary>
    internal static class ErrorCodeRef {
        //1xxx-Security
        public const int LoginInvalid = 1000001;
        /// <summary>
        /// Family 1, group 000 holds the login codes, and group 001 holds the user permission
        /// codes, so a refused send permission is 1001 followed by item 003.
        /// </summary>
        public const int LoginInvalidUsn = 1000002;
        public const int UserPermInactive = 1001001;
        public const int UserPermDelPermanent = 1001002;
        public const int UserPermSend = 1001003;
        public const int UserPermEditAB = 1001004;
        //2xxx-Message
        public const int MsgNoRecp = 1002001;
        /// <summary>
        /// Group 002 holds message codes. Items 001 to 013 cover sending, receiving, rendering and
        /// job handling, numbered in declaration order with no gaps.
        /// </summary>
        public const int MsgNoDoc = 1002002;
        public const int MsgSend = 1002003;
        public const int MsgBroadcast = 1002004;
        public const int MsgRecv = 1002005;
        public const int MsgWFRendering = 1002006;
        public const int MsgSendApprReq = 1002007;
        public const int MsgOBResultFA = 1002008;
        public const int MsgOBResultOth = 1002009;
        public const int MsgPickJob = 1002010;
        public const int MsgDropJob = 1002011;
        public const int FailedRenderList = 1002012;
        public const int MsgEmptyRecpGrp = 1002013;
        //2xxx-Message-MsgList
        public const int MsgActMoveList = 1002101;
        /// <summary>
        /// List actions take items 1xx, single-message actions 2xx and transaction actions 3xx. Up
        /// to 15, the last two digits name the same action in each set: cancel is 08, giving
        /// 1002108, 1002208 and 1002308.
        /// </summary>
        public const int MsgActTrashList = 1002102;
        public const int MsgActDelPermList = 1002103;
        public const int MsgActDelList = 1002104;
        public const int MsgActFwdUsrList = 1002105;
        public const int MsgActPrintLocalList = 1002106;
        public const int MsgActPrintNetworkList = 1002107;
        public const int MsgActCancelList = 1002108;
        public const int MsgActPauseList = 1002109;
        public const int MsgActResumeList = 1002110;
        public const int MsgActResendList = 1002111;
        public const int MsgActRetryList = 1002112;
        public const int MsgActAssignList = 1002113;
        public const int MsgActApproveList = 1002114;
        public const int MsgActDisapproveList = 1002115;
        /// <summary>
        /// Past 15 the tails diverge. Marking a list read is 116 but a single message is 220, and
        /// 216 is the single save-file code. The failed-notify retry is 118 for lists but 222 for
        /// one message.
        /// </summary>
        public const int MsgActMarkListRead = 1002116;
        public const int MsgActMarkListUnread = 1002117;
        public const int MsgActRetryListFailedNotify = 1002118;
        //2xxx-Message-Message
        public const int MsgActDelPerm = 1002203;
        /// <summary>
        /// The single-message set has no 201, 202 or 211, so moving, trashing and resending have
        /// list codes only. Deleting starts at 203 to line up with the list's 103.
        /// </summary>
        public const int MsgActDel = 1002204;
        public const int MsgActFwdUsr = 1002205;
        public const int MsgActPrintLocal = 1002206;
        public const int MsgActPrintNetwork = 1002207;
        public const int MsgActCancel = 1002208;
        public const int MsgActPause = 1002209;
        public const int MsgActResume = 1002210;
        public const int MsgActRetry = 1002212;
        public const int MsgActAssign = 1002213;
        public const int MsgActApprove = 1002214;
        public const int MsgActDisapprove = 1002215;
        public const int MsgActSaveFile = 1002216;
        public const int MsgActTrackRecCr = 1002217;
        public const int MsgActTrackRecUp = 1002218;
        public const int MsgActInvalidPrinter = 1002219;
        public const int MsgActMarkRead = 1002220;
        public const int MsgActMarkUnread = 1002221;
        public const int MsgActRetryMsgFailedNotify = 1002222;
        //2xxx-Message-Transaction
        public const int XsactActPrintLocal = 1002306;
        /// <summary>
        /// Transaction codes exist only for print, cancel, pause, resume, retry and save, reusing
        /// the tails 06, 07, 08, 09, 10, 12 and 16. The two notify retries take 317 and 318.
        /// </summary>
        public const int XsactActPrintNetwork = 1002307;
        public const int XsactActCancel = 1002308;
        public const int XsactActPause = 1002309;
        public const int XsactActResume = 1002310;
        public const int XsactActRetry = 1002312;
        public const int XsactActSaveFile = 1002316;
        public const int XsactActXsactRetryNotify = 1002317;
        public const int XsactActRetryNotify = 1002318;
        //3xxx-Pers Folder
        public const int PFolderCr = 1002401;
        /// <summary>
        /// Personal folders stay in message group 002, under items 4xx after the transaction items.
        /// </summary>
        public const int PFolderRename = 1002402;
        public const int PFolderDel = 1002403;
        //4xxx-Address Book
        public const int AddrBookCr = 1003001;
        /// <summary>
        /// Group 003 is the address book; items 004 and 005 are validation codes rather than
        /// actions.
        /// </summary>
        public const int AddrBookRename = 1003002;
        public const int AddrBookDel = 1003003;
        public const int AddrBookInvalid = 1003004;
        public const int AddrBookTypeInvalid = 1003005;
        //5xxx-Doc Folder
        public const int DFolderCr = 1004001;
        /// <summary>
        /// Group 004 holds document folders at items 0xx and documents at 1xx.
        /// </summary>
        public const int DFolderRename = 1004002;
        /// <summary>
        /// This code takes item 004 even though it is declared before delete, which is 003.
        /// </summary>
        public const int DFolderRenameToSig = 1004004;//Sig = Signature
        public const int DFolderDel = 1004003;
        //5xxx-Doc
        public const int DocCr = 1004101;
        /// <summary>
        /// Document codes run 101 to 107; 106 and 107 separate permanent storage from temporary
        /// storage.
        /// </summary>
        public const int DocUp = 1004102;
        public const int DocDelList = 1004103;
        public const int DocMoveList = 1004104;
        public const int DocUpload = 1004105;
        public const int DocStorage = 1004106;
        public const int DocTempStorage = 1004107;
        //6xxx-User
        public const int UserProUp = 1005001;
        /// <summary>
        /// Group 005 holds the user's own profile and password codes.
        /// </summary>
        public const int UserPwdUp = 1005002;
        /// <summary>
        /// The MFP entries move to group 006 instead of continuing group 005.
        /// </summary>
        public const int UserMFPUp = 1006001;
        public const int UserMFPInUse = 1006002;

        //99xx-Admin
        public const int InvalidAdmin = 2000001;
        /// <summary>
        /// Family 2 begins here. Group 000 holds admin identity and role checks, with the invalid
        /// download type at item 003.
        /// </summary>
        public const int NonAdminRole = 2000002;
        public const int InvalidDownloadFileType=2000003;
        //2xxx-Settings (single)
        public const int SaveServerSetting = 2001001;
        /// <summary>
        /// Group 001 keeps single saves at 0xx. For the first six settings, the apply-to-all code
        /// at 1xx shares the tail, so server settings are 2001001 and 2001101.
        /// </summary>
        public const int SaveDomainSetting = 2001002;
        public const int SaveDomainPermission = 2001003;
        public const int SaveUserPermission = 2001004;
        public const int SaveFaxSetting = 2001005;
        public const int SaveSMTPRelay = 2001006;
        public const int SaveDomainCustomRule = 2001007;
        public const int SaveDomainSaml = 2001008;

        /// <summary>
        /// Items 007 and 008 have no apply-to-all partner, and 107, two-factor enforcement, has no
        /// single save.
        /// </summary>
        public const int ApplyAllServerSetting = 2001101;
        public const int ApplyAllDomainSetting = 2001102;
        public const int ApplyAllDomainPermission = 2001103;
        public const int ApplyAllUserPermission = 2001104;
        public const int ApplyAllFaxSetting = 2001105;
        public const int ApplyAllSMTPRelay = 2001106;
        public const int ApplyAllUserEnforce2FA = 2001107;

        //2xxx-DocStore
        public const int DocStoreCr = 2002001;
        /// <summary>
        /// DocStore, email mapping, inbound and outbound routes, printers and tracking
        /// configurations all use 001 create, 002 update, 003 delete and 004 delete-list. Any extra
        /// items come after 004.
        /// </summary>
        public const int DocStoreUp = 2002002;
        public const int DocStoreDel = 2002003;
        public const int DocStoreDelList = 2002004;
        //3xxx-Email Mapping
        public const int EmailMapCr = 2003001;
        public const int EmailMapUp = 2003002;
        public const int EmailMapDel = 2003003;
        public const int EmailMapDelList = 2003004;
        public const int EmailInvalidTemplate = 2003005;
        //4xxx-Inb Route
        public const int IBRouteCr = 2004001;
        public const int IBRouteUp = 2004002;
        public const int IBRouteDel = 2004003;
        public const int IBRouteDelList = 2004004;
        /// <summary>
        /// Inbound routes add 005 for a duplicate and 006 for an invalid condition after the
        /// standard four.
        /// </summary>
        public const int IBRouteDup = 2004005;
        public const int IBInvalidCondition = 2004006;
        //5xxx-Outb Route
        public const int OBRouteCr = 2005001;
        public const int OBRouteUp = 2005002;
        public const int OBRouteDel = 2005003;
        public const int OBRouteDelList = 2005004;
        /// <summary>
        /// Route attempts are a sub-entity of outbound routes. They keep group 005 but move to
        /// items 1xx with the same four tails, and add swap at 105.
        /// </summary>
        public const int OBRouteAttemptCr = 2005101;
        public const int OBRouteAttemptUp = 2005102;
        public const int OBRouteAttemptDel = 2005103;
        public const int OBRouteAttemptDelList = 2005104;
        public const int OBRouteAttemptSwap = 2005105;
        //6xxx-Printer
        public const int PrinterCr = 2006001;
        /// <summary>
        /// Printers add a test code at 005.
        /// </summary>
        public const int PrinterUp = 2006002;
        public const int PrinterDel = 2006003;
        public const int PrinterDelList = 2006004;
        public const int PrinterTest = 2006005;
        //7xxx-Black List (only for Fax)
        public const int BLPubCr = 2007001;
        /// <summary>
        /// Group 007 splits by hundreds digit: published lists at 0xx, their entries at 1xx and
        /// subscriptions at 2xx.
        /// </summary>
        public const int BLPubUp = 2007002;
        public const int BLPubDel = 2007003;
        public const int BLPubDelList = 2007004;
        /// <summary>
        /// Entries and subscriptions have only create and delete, at tails 01 and 02.
        /// </summary>
        public const int BLEntryCr = 2007101;
        public const int BLEntryDel = 2007102;
        public const int BLSubCr = 2007201;
        public const int BLSubDel = 2007202;
        //8xxx-Dir Sync
        public const int DirSyncCr = 2008001;
        /// <summary>
        /// Directory sync codes run 001 to 007 in declaration order, with delete last rather than
        /// at 003.
        /// </summary>
        public const int DirSyncUp = 2008002;
        public const int DirSyncTest = 2008003;
        public const int DirSyncRead = 2008004;
        public const int DirSyncSimulate = 2008005;
        public const int DirSyncFull = 2008006;
        public const int DirSyncDel = 2008007;
        //9xxx-Tracking
        public const int TrackCfgCr = 2009001;
        public const int TrackCfgUp = 2009002;
        public const int TrackCfgDel = 2009003;
        public const int TrackCfgDelList = 2009004;
        //9xxx-Tracking-Dict
        public const int TrackDictCr = 2009101;
        /// <summary>
        /// Within tracking group 009, dictionaries sit at items 1xx and dictionary values at 2xx,
        /// each repeating the 001 to 004 tails.
        /// </summary>
        public const int TrackDictUp = 2009102;
        public const int TrackDictDel = 2009103;
        public const int TrackDictDelList = 2009104;
        //9xxx-Tracking-DictVal
        public const int TrackDictValCr = 2009201;
        public const int TrackDictValUp = 2009202;
        public const int TrackDictValDel = 2009203;
        public const int TrackDictValDelList = 2009204;
        //10xxx-Domain CDR
        public const int DomainCDRCr = 2010001;
        /// <summary>
        /// Domain CDR codes in group 010 run create, update, delete, move, swap, import and export
        /// as 001 to 007.
        /// </summary>
        public const int DomainCDRUp = 2010002;
        public const int DomainCDRDel = 2010003;
        public const int DomainCDRMove = 2010004;
        public const int DomainCDRSwap = 2010005;
        public const int DomainCDRImport = 2010006;
        public const int DomainCDRExport = 2010007;
        //11xxx-SMTP Relay
        public const int SMTPRelayTest = 2011001;
        /// <summary>
        /// Group 011 covers SMTP relay tests, a test error and a missing server.
        /// </summary>
        public const int SMTPRelayTestErr = 2011002;
        public const int NoSMTPServer = 2011003;
        //12xxx-Domain
        public const int DomainCr = 2012001;
        /// <summary>
        /// Group 012 holds domain codes; 006 marks an invalid domain.
        /// </summary>
        public const int DomainUp = 2012002;
        public const int DomainDel = 2012003;
        public const int DomainRename = 2012004;
        public const int DomainMove = 2012005;
        public const int DomainInvalid = 2012006;
        //13xxx-User
        public const int UserCr = 2013001;
        /// <summary>
        /// Group 013 holds user codes 001 to 031 with no gaps.
        /// </summary>
        public const int UserUp = 2013002;
        public const int UserDelList = 2013003;
        public const int UserMoveList = 2013004;

        /// <summary>
        /// Items 005 to 011 are bulk changes on a list of users: active or inactive, Std, Super or
        /// Admin, and ExtAuth or IntAuth.
        /// </summary>
        public const int UserListSetActive = 2013005;
        public const int UserListSetInactive = 2013006;
        public const int UserListSetStd = 2013007;
        public const int UserListSetSuper = 2013008;
        public const int UserListSetAdmin = 2013009;
        public const int UserListSetExtAuth = 2013010;
        public const int UserListSetIntAuth = 2013011;

        public const int UserListResetPwd = 2013012;
        public const int UserResetPwd = 2013013;
        public const int UserImport = 2013014;

        /// <summary>
        /// Items 015 onward are user-data validation codes.
        /// </summary>
        public const int UserPriNotSet = 2013015;//Primary Login Email not set
        public const int UserPriDel = 2013016;//Primary Login Email cannot be deleted
        public const int UserLoginEmailDel = 2013017;//Login Email, <Email> cannot be deleted
        public const int UserInvalidRole = 2013018;
        public const int UserLoginEmailRequired = 2013019;//Login Email is required. No login emails shall be empty
        public const int UserLoginEmailDeleted = 2013020;
        public const int UserLoginEmailPrimary = 2013021;
        public const int UserListNotUpdated = 2013022;
        public const int UserListResetPwdNoRecord = 2013023;//No record has been updated
        public const int UserListNotExist = 2013024;//some but not all user exist
        public const int UserNotExist = 2013025;//username not exist

        public const int UserListReassignToOwnMessage = 2013026; // Cannot re-assign the <USN> since it is an all-in-one function.
        public const int UserPreferAddressTypeInvalid = 2013027; // Invalid destination type for the user's preferred default forwarding option.

        public const int UserFileFormatInvalid = 2013028; // Invalid file format.

        public const int UserCrNameExist = 2013029; // Username already exists.
        public const int UserCrEmailExist = 2013030; // Email address already exists.
        public const int UserCrNameEmpty = 2013031; // Username is empty.
        //14xxx-Group
        public const int UserGrpCr = 2013101;
        /// <summary>
        /// User groups stay in group 013 under items 1xx, ending with 107 for a group that was not
        /// found.
        /// </summary>
        public const int UserGrpUp = 2013102;
        public const int UserGrpDelList = 2013103;
        public const int UserGrpMoveList = 2013104;
        public const int UserGrpEntryCr = 2013105;
        public const int UserGrpEntryDel = 2013106;
        public const int UserGrpNotFound = 2013107;

        //15xxx-AddrBooks
        public const int DmnAddrBookCr = 2014001;
        /// <summary>
        /// Group 014 has no item 002. Updating a domain address book is coded 3004001 in family 3
        /// instead.
        /// </summary>
        public const int DmnAddrBookDelList = 2014003;
        public const int DmnAddrBookMoveList = 2014004;
        //16xxx-Template
        public const int TemplateCr = 2015001;
        /// <summary>
        /// Templates in group 015 use create, update, delete-list and move-list as 001 to 004.
        /// </summary>
        public const int TemplateUp = 2015002;
        public const int TemplateDelList = 2015003;
        public const int TemplateMoveList = 2015004;
        //17xxx-FaxAgent
        public const int FaxAgentCr = 2016001;
        /// <summary>
        /// Group 016 splits by hundreds digit: agents 0xx, channels 1xx, agent CDRs 2xx, channel
        /// groups 3xx, license 4xx, message actions 5xx and agent groups 6xx.
        /// </summary>
        public const int FaxAgentUp = 2016002;
        public const int FaxAgentDel = 2016003;
        public const int FaxAgentDialRuleUp = 2016004;
        public const int FaxAgentRegister = 2016005;
        public const int FaxAgentInvoke = 2016006;
        public const int FaxAgentInvokeChannel = 2016007;
        public const int FaxAgentCfgUp = 2016008;
        //18xxx-Channel
        public const int FaxChannelPermUp = 2016101;
        public const int FaxChannelCfgUp = 2016102;
        //19xxx-FaxAgent-CDR
        public const int FaxAgentCDRCr = 2016201;
        /// <summary>
        /// Fax agent CDRs reuse the domain CDR tails 001 to 007 and add delete-list at 208.
        /// </summary>
        public const int FaxAgentCDRUp = 2016202;
        public const int FaxAgentCDRDel = 2016203;
        public const int FaxAgentCDRMove = 2016204;
        public const int FaxAgentCDRSwap = 2016205;
        public const int FaxAgentCDRImport = 2016206;
        public const int FaxAgentCDRExport = 2016207;
        public const int FaxAgentCDRDelList = 2016208;
        //20xxx-Channel Group
        public const int FaxChannelGrpCr = 2016301;
        /// <summary>
        /// Channel groups add assign at 304 and put delete-list after it at 305.
        /// </summary>
        public const int FaxChannelGrpUp = 2016302;
        public const int FaxChannelGrpDel = 2016303;
        public const int FaxChannelGrpAssign = 2016304;
        public const int FaxChannelGrpDelList = 2016305;
        //21xxx-Channel License
        public const int FaxChannelLicAssign = 2016401;
        //22xxx-Additional Action
        public const int PauseMessage = 2016501;
        /// <summary>
        /// Items 501 to 504 are pause, resume, cancel and purge. Items 505 to 510 are reschedule
        /// and reset, each in queue, forced-queue and schedule forms.
        /// </summary>
        public const int ResumeMessage = 2016502;
        public const int CancelMessage = 2016503;
        public const int PurgeMessage = 2016504;
        public const int RescheduleQMessage = 2016505;
        public const int ForceRescheduleQMessage = 2016506;
        public const int RescheduleSchMessage = 2016507;
        public const int ResetQMessage = 2016508;
        public const int ForceResetQMessage = 2016509;
        public const int ResetSchMessage = 2016510;
        //23xxx-Agent Group
        public const int FaxAgentGrpCr = 2016601;
        //24xxx-Domain Doc Folder
        public const int DmnDocFolderCr = 2017001;
        /// <summary>
        /// Domain document folders use group 017.
        /// </summary>
        public const int DmnDocFolderUp = 2017002;
        public const int DmnDocFolderMv = 2017003;
        public const int DmnDocFolderDel = 2017003;
        //25xxx-Action Log
        public const int ActionLogUp = 2018001;
        /// <summary>
        /// Action logs (018), purge profiles (019), error logs (020) and log position (021) follow
        /// in consecutive groups.
        /// </summary>
        public const int ActionLogDel = 2018002;
        public const int ActionLogDelList = 2018003;
        public const int ActionLogDelAll = 2018004;
        //26xxx-Purge
        public const int PurgeProCr = 2019001;
        public const int PurgeProUp = 2019002;
        public const int PurgeProUpInclChild = 2019003;
        //27xxx-Error Log
        public const int ErrorLogDel = 2020001;
        public const int ErrorLogDelList = 2020002;
        public const int ErrorLogDelAll = 2020003;
        //28xxx-Log
        public const int LogInvalidPos = 2021001;

        //30xxx-DIDNum
        public const int DIDNumCr = 2030001;
        /// <summary>
        /// DIDNum codes use group 030, jumping past groups 022 to 029. They have the standard 001
        /// to 003 plus a list code at 004.
        /// </summary>
        public const int DIDNumUp = 2030002;
        public const int DIDNumDel = 2030003;
        public const int DIDNumList = 2030004;
        //4xxxx-UserConfig
        public const int UserCfgSave = 3001001;
        /// <summary>
        /// Family 3 starts with user configuration in group 001.
        /// </summary>
        public const int UserCfgNotSupport = 3001002;
        //5xxxx-User Contact and Group
        public const int ContactCr = 3002001;
        /// <summary>
        /// Group 002 places contacts at 0xx, contact groups at 1xx and contact addresses at 2xx.
        /// Items 205 to 207 are validation codes.
        /// </summary>
        public const int ContactUp = 3002002;
        public const int ContactDelList = 3002003;
        public const int ContactMoveList = 3002004;
        public const int ContactImport = 3002005;
        public const int ContactInvalid = 3002006;

        public const int ContactGrpCr = 3002101;
        public const int ContactGrpUp = 3002102;
        public const int ContactGrpDelList = 3002103;
        public const int ContactGrpEntryCr = 3002104;
        public const int ContactGrpEntryDel = 3002105;

        public const int ContactAddrCr = 3002201;
        public const int ContactAddrUp = 3002202;
        public const int ContactAddrDel = 3002203;
        public const int ContactCreatePrefAdd = 3002204;
        public const int ContactInvalidAddrType = 3002205;
        public const int ContactInvalidVisibility = 3002206;
        public const int ContactInvalidAddrId = 3002207;
        //6xxxx-Delegator Profile
        public const int DelgProfileCr = 3003001;
        /// <summary>
        /// Delegation profiles in group 003 run create, update and delete, then assign and unassign
        /// at 004 and 005.
        /// </summary>
        public const int DelgProfileUp = 3003002;
        public const int DelgProfileDel = 3003003;

        public const int DelgProfileAssign = 3003004;
        public const int DelgProfileUnassign = 3003005;
        public const int DelgNotAllow = 3003006;
        //7xxxx-Dir Address Book
        public const int DmnAddrBookUp = 3004001;
        /// <summary>
        /// Group 004 holds directory address book codes; its item 001 is the domain address book
        /// update that group 014 of family 2 lacks.
        /// </summary>
        public const int DmnAddrBookTest = 3004002;
        public const int DmnAddrBookRead = 3004003;
        public const int DmnAddrBookIntNotSupport = 3004004;
        //8xxxx-Internal System Errors
        public const int InternalErr = 3005001;
        //9xxxx-Provider 
        public const int ProviderNotCreate = 3006001;
        /// <summary>
        /// Groups 005 and 006 cover internal and provider failures. Upload quota is group 007 and
        /// invalid document type is group 008, each with a single item.
        /// </summary>
        public const int ProviderNotImplement = 3006002;
        //10xxx-Document
        public const int UploadExceedQuota = 3007001;
        public const int DocumentInvalidType = 3008001;
        //11xxx-Gateway
        public const int AuthenticateGateway = 4001001;
        /// <summary>
        /// Family 4 has gateway codes in group 001, purge in 002 and boolean parsing in 003.
        /// </summary>
        public const int FilterGateway = 4001002;
        public const int InvokeGateway = 4001003;
        //40xxx-Purge
        public const int PurgeItems = 4002001;
        //41xxx-Boolean
        public const int InvalidBooleanString = 4003001;
        //50xxx-Security
        public const int InvalidUsrID = 5000001;
        /// <summary>
        /// Family 5 groups checks by subject. Group 000 is identity and domain, and 001 is message
        /// ownership and state, with folder and image at 007 and 008. Then 002 is routes, 003
        /// delegation, 004 transactions, 005 options and 006 uploads.
        /// </summary>
        public const int InvalidAdminID = 5000002;
        public const int AdminNotAllow = 5000003;
        public const int AdminNotPerm = 5000004;
        public const int InvalidDomain = 5000005;
        //50xxx-Message
        public const int NotMsgOwner = 5001001;
        public const int MsgNotFound = 5001002;
        public const int MsgInProcess = 5001003;
        public const int CancelNotAllow = 5001004;
        public const int AssignNotAllow = 5001005;
        public const int InvalidUnassignUser = 5001006;
        //50xxx-Folder
        public const int FolderNotFound = 5001007;
        //50xxx-Image
        public const int ImagePageExceeded = 5001008;
        //51xxx-Outb Route
        public const int NoRouteString = 5002001;
        public const int RouteNotFound = 5002002;
        //53xxx-Delegator
        public const int InvalidDelegator=5003001;
        public const int InvalidFwdUsn = 5003002;
        //54xxx-Xsact
        public const int XsactNotFound = 5004001;
        //55xxx-Xsact (Request Cover Page)
        public const int InvalidOptions = 5005001;
        //56xxx-Document
        public const int UploadedFileNotFound = 5006001;
        public const int UploadedFileInvalid=5006002;
        //60xxx-Get (Settings)
        public const int GetServerSetting = 6000001;
        /// <summary>
        /// Family 6 collects fetch failures. Group 000 numbers items 001 to 054 straight through,
        /// whatever the headings say: GetDomain sits under a 68xxx heading yet is 6000020.
        /// </summary>
        public const int GetDomainSetting = 6000002;
        public const int GetDomainPermission = 6000003;
        public const int GetUserPermission = 6000004;
        public const int GetFaxSetting=6000005;
        public const int GetSmtpRelay = 6000006;
        public const int GetDomainCustRule = 6000007;
        //61xxx-Get (Doc)
        public const int GetDocStore = 6000008;
        //62xxx-Get (Inb Route)
        public const int GetEmailMap = 6000009;
        public const int GetIBRoute = 6000010;
        //63xxx-Get (Outb Route)
        public const int GetOBRoute = 6000011;
        public const int GetOBRouteAttempt=6000012;
        //64xxx-Get (Printer)
        public const int GetPrinter = 6000013;
        //65xxx-Get (BLPub)
        public const int GetBLPub = 6000014;
        public const int GetBLEntryList = 6000015;
        //66xxx-Get (ExtProfile)
        public const int GetExtProfile = 6000016;
        //67xxx-Get (Tracking)
        public const int GetTrackConfig = 6000017;
        public const int GetTrackDictionary = 6000018;
        public const int GetTrackDictionaryEntry = 6000019;
        //68xxx-Get (Domain)
        public const int GetDomain = 6000020;
        //69xxx-Get (UserGroup)
        public const int GetUserGroup = 6000021;
        //70xxx-Get (Template)
        public const int GetTemplate = 6000022;
        //71xxx-Get (UserConfig)
        public const int GetUserConfigList = 6000023;
        //72xxx-Get (User)
        public const int GetUser = 6000024;
        public const int GetActiveUserList = 6000025;
        //73xxx-Get (FaxAgent)
        public const int GetFaxAgentByID = 6000026;
        //74xxx-Get (Channel)
        public const int GetChannelByID = 6000027;
        //75xxx-Get (Dialing Rule)
        public const int GetDialingRuleByAgent = 6000028;
        //76xxx-Get License
        public const int GetUnlicensedPortCount = 6000029;
        public const int GetTotalLicensedPort = 6000030;
        //77xxx-Get Log
        //Action Log
        public const int GetActionLog = 6000031;
        //82xxx-Error Log
        public const int GetErrorLog = 6000032;
        //78xxx-Other System Setting
        //Purge
        public const int GetPurgeProfile = 6000033;
        public const int GetSystemSerial = 6000034;
        //80xxx-Get Delegator List
        public const int GetUnassignedDelegatee = 6000035;
        public const int GetDelegatee = 6000036;
        //79xxx-Get (FaxChannelGrp)
        public const int GetFaxChannelGrp = 6000037;
        //80xxx-GetMsgInXxxx
        public const int GetMsgInQueue = 6000038;
        /// <summary>
        /// Queue, schedule and search lookups continue the same sequence at 038 to 040.
        /// </summary>
        public const int GetMsgInSchedule = 6000039;
        public const int SearchMsg = 6000040;
        //81xxx-Search User
        public const int SearchUser = 6000041;
        //83xxx-Get Agent Group
        public const int GetAgentGroup = 6000042;
        //84xxx-Domain Doc Folder
        public const int GetDmnDocFolder = 6000043;
        //85xxx-Get User Display Props
        public const int GetUserDisplay = 6000044;
        //86xxx-Get Black List
        public const int GetBlackListSubscriber = 6000045;
        public const int GetBlackListUnsubscriber = 6000046;
        //87xxx-Onboarding
        public const int GetOnboarding = 6000047;
        public const int OnboardingDelList = 6000048;
        public const int OnboardingCr = 6000049;
        //88xxx-DIDNum
        public const int GetDIDPool = 6000050;
        public const int GetFaxNumbers = 6000051;
        //89xxx-SAML
        public const int GetDomainSaml = 6000052;
        public const int DeleteDomainSaml = 6000053;
        public const int GetAllDomainSaml = 6000054;

        //8xxxx-Get (Utility)
        public const int GetAddress = 6001001;
        /// <summary>
        /// Group 001 holds utility lookups 001 to 005, and group 002 holds message-side and
        /// user-side lookups 001 to 037.
        /// </summary>
        public const int GetDomainAddrBook = 6001002;
        public const int GetConfigValue = 6001003;
        public const int GetUserName = 6001004;
        public const int GetDelgProfile = 6001005;
        //9xxxx-Get (Message)
        public const int GetApproval = 6002001;
        public const int GetTrackRecList = 6002002;
        public const int GetTrackRec = 6002003;
        public const int GetMessage = 6002004;
        public const int GetTransactDetails = 6002005;
        public const int GetTransmitDetails = 6002006;
        public const int GetTransactDetailsList = 6002007;
        public const int GetUserPreference = 6002008;
        public const int GetRFMessage = 6002009;
        //10xxx-Get (Doc)
        public const int GetSharedDocList = 6002010;
        public const int GetDocListByFolder = 6002011;
        //11xxx-Get (UserConfig - SendMessage)
        public const int GetSendMsgSetting = 6002012;
        //12xxx-Get (Image)
        public const int GetMsgImage = 6002013;
        public const int GetXsactImage = 6002014;
        public const int GetImage = 6002015;
        public const int GetNewMsgCount = 6002016;
        //14xxx-Get Dir
        public const int GetInternalUserList = 6002017;
        public const int GetContact = 6002018;
        public const int GetDocument = 6002019;
        public const int GetCoverPageContent = 6002020;
        public const int GetDocumentImage = 6002021;
        public const int GetImageListByFolder = 6002022;
        public const int GetSharedImageList = 6002023;
        public const int GetUserGeneralSetting=6002024;
        public const int GetUserContact = 6002025;
        public const int GetMsgHistory = 6002026;
        public const int GetDelgActionTrail = 6002027;
        public const int GetSharedContact = 6002028;
        public const int GetExchangeContact = 6002029;
        public const int GetUserRouteSetting = 6002030;
        public const int GetPageCount = 6002031;
        public const int GetMsgContent = 6002032;
        public const int IsMsgAccessible = 6002033;
        public const int GetMsgOwner = 6002034;
        public const int GetDelegator = 6002035;

        //13xxx-Reset Password
        public const int ResetPwdExpired=6002036;
        /// <summary>
        /// The reset-password codes continue group 002 after GetDelegator at 035 rather than
        /// starting a group of their own.
        /// </summary>
        public const int ResetPwdError=6002037;

        //10xxx-Admin
        public const int GetDefaultUserRole = 6003001;
        /// <summary>
        /// Group 003 holds two admin lookups.
        /// </summary>
        public const int AllowToUploadDoc = 6003002;

        //7xxxx-Get (List)
        public const int GetMsgFolders = 7000001;
        /// <summary>
        /// Family 7 holds list fetch failures, items 001 to 011 of group 000.
        /// </summary>
        public const int GetAddrBooks = 7000002;
        public const int GetDocFolders = 7000003;
        public const int GetDomainList = 7000004;
        public const int GetXsactList = 7000005;
        public const int GetDelgMsgFolders = 7000006;
        public const int GetExchAddrBook = 7000007;
        public const int GetXmitList = 7000008;
        public const int GetNotifyList = 7000009;
        public const int GetDocumentList = 7000010;
        public const int GetDmnDocFolderList = 7000011;

        //9xxxx-NotifyError
        public const int ContactNotFound = 9000001;
        /// <summary>
        /// Family 9 group 000 covers lookups that found nothing, and group 001 holds password
        /// retrieval.
        /// </summary>
        public const int UsnNotFound = 9000002;
        public const int DocumentNotFound = 9000003;
        public const int DocumentFolderNotFound = 9000004;
        public const int RetrievePwd = 9001001;
        /// <summary>
        /// This code is declared among the family 9 codes, yet its value places it in family 1,
        /// group 001, beside the user permission codes.
        /// </summary>
        public const int NotificationFormatFileNotExist = 1001005;

    }
}
