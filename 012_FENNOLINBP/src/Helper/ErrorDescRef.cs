using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.BP.Helper
{
    ///<summary>
    /// Error Message Reference
    ///</summary>
    internal static class ErrorDescRef
    {
        #region Authentication

        /// <summary>
        /// Invalid login
        /// </summary>
        public const string LoginInvalid = @"Invalid username and password!";

        /// <summary>
        /// Invalid username
        /// </summary>
        public const string LoginInvalidUsn = @"Invalid username!";

        /// <summary>
        /// User is inactive
        /// </summary>
        public const string UserPermInactive = @"User is inactive!";

        #endregion

        #region User Role Permission

        /// <summary>
        /// Message delete permanent permission
        /// </summary>
        public const string UserPermDelPermanent = @"User not allow to delete permanently!";

        /// <summary>
        /// Message send permission
        /// </summary>
        public const string UserPermSend = @"User has no permission to send!";

        /// <summary>
        /// Edit domain address book premission
        /// </summary>
        public const string UserPermEditAB = @"User not allow to edit domain address book!";

        #endregion

        #region Protocol

        /// <summary>
        /// No recipient(s) added
        /// </summary>
        public const string MsgNoRecp = @"No recipient(s) added!";


        /// <summary>
        /// No document(s) added
        /// </summary>
        public const string MsgNoDoc = @"No document(s) added!";

        /// <summary>
        /// Has no member
        /// </summary>
        public const string MsgEmptyRecpGrp = @"Recipient group '{0}' has no members.";

        /// <summary>
        /// Message send error
        /// </summary>
        public const string MsgSend = @"Failed to send message!";

        /// <summary>
        /// Message broadcast error
        /// </summary>
        public const string MsgBroadcast = @"Failed to send broadcast message(s)!";

        /// <summary>
        /// Message receive error
        /// </summary>
        public const string MsgRecv = @"Failed to receive message!";

        /// <summary>
        /// Failed to update wf rendering
        /// </summary>
        public const string MsgWFRendering = @"Failed to update wf rendering!";

        /// <summary>
        /// Failed to send approval request
        /// </summary>
        public const string MsgSendApprReq = @"Failed to send approval request!";

        /// <summary>
        /// Failed to update outbound result returned by fax agent
        /// </summary>
        public const string MsgOBResultFA = @"Failed to update outbound result returned by fax agent!";

        /// <summary>
        /// Failed to update outbound result returned by others
        /// </summary>
        public const string MsgOBResultOth = @"Failed to update outbound result returned by other address types!";

        /// <summary>
        /// Failed to pick job from rendering
        /// </summary>
        public const string MsgPickJob = @"Failed to pick job from rendering!";

        /// <summary>
        /// Failed to drop job to rendering
        /// </summary>
        public const string MsgDropJob = @"Failed to drop job to rendering!";

        /// <summary>
        /// Failed to retreive list of message in failed rendering
        /// </summary>
        public const string FailedRenderList = @"Failed to retrieve list of rendering failed!";

        /// <summary>
        /// Failed to move a list of messages to other folder
        /// </summary>
        public const string MsgActMoveList = @"Failed to move list of messages to other folder!";

        /// <summary>
        /// Failed to move a list of messages to trash
        /// </summary>
        public const string MsgActTrashList = @"Failed to move list of messages to trash!";

        /// <summary>
        /// Failed to delete a list of messages permanently
        /// </summary>
        public const string MsgActDelPermList = @"Failed to delete list of messages permanently!";

        /// <summary>
        /// Failed to delete a list of messages
        /// </summary>
        public const string MsgActDelList = @"Failed to delete list of messages!";

        /// <summary>
        /// Failed to forward a list of messages to users
        /// </summary>
        public const string MsgActFwdUsrList = @"Failed to forward list of messages to internal users!";

        /// <summary>
        /// Failed to print a list of messages locally
        /// </summary>
        public const string MsgActPrintLocalList = @"Failed to print list of messages locally!";

        /// <summary>
        /// Failed to print a list of messages network printer
        /// </summary>
        public const string MsgActPrintNetworkList = @"Failed to print list of messages to network printer!";

        /// <summary>
        /// Failed to cancel a list of tracking records
        /// </summary>
        public const string MsgActCancelList = @"Failed to cancel list of messages!";

        /// <summary>
        /// Failed to pause a list of tracking records
        /// </summary>
        public const string MsgActPauseList = @"Failed to Pause list of messages!";

        /// <summary>
        /// Failed to resume a list of tracking records
        /// </summary>
        public const string MsgActResumeList = @"Failed to resume list of messages!";

        /// <summary>
        /// Failed to resend messages in a list of tracking records
        /// </summary>
        public const string MsgActResendList = @"Failed to resend list of messages!";

        /// <summary>
        /// Failed to retry a list of failed tracking records
        /// </summary>
        public const string MsgActRetryList = @"Failed to retry list of failed messages!";

        /// <summary>
        /// Failed to assign message to user
        /// </summary>
        public const string MsgActAssignList = @"Failed to assign list of messages!";

        /// <summary>
        /// Failed to authorize a list of message 
        /// </summary>
        public const string MsgActApproveList = @"Failed to approve list of messages!";

        /// <summary>
        /// Failed to unauthorize a list of message
        /// </summary>
        public const string MsgActDisapproveList = @"Failed to disapprove list of messages!";

        /// <summary>
        /// Failed to mark a list of message as read
        /// </summary>
        public const string MsgActMarkListRead = @"Failed to mark list of messages as read!";

        /// <summary>
        /// Failed to mark a list of message as unread
        /// </summary>
        public const string MsgActMarkListUnread = @"Failed to mark list of messages as unread!";

        /// <summary>
        /// Failed to retry a list of message that has failed notification
        /// </summary>
        public const string MsgActRetryListFailedNotify = @"Failed to retry list of messages that have failed notification!";

        /// <summary>
        /// Failed to locate printer ID in the defined printers list
        /// </summary>
        public const string MsgActInvalidPrinter = @"Invalid printer ID!";

        /// <summary>
        /// Failed to delete message permanently
        /// </summary>
        public const string MsgActDelPerm = @"Failed to delete message permanently!";

        /// <summary>
        /// Failed to delete message
        /// </summary>
        public const string MsgActDel = @"Failed to delete message!";

        /// <summary>
        /// Failed to forward message to users
        /// </summary>
        public const string MsgActFwdUsr = @"Failed to forward message to internal users!";

        /// <summary>
        /// Failed to print message locally
        /// </summary>
        public const string MsgActPrintLocal = @"Failed to print message locally!";

        /// <summary>
        /// Failed to print message to network printer
        /// </summary>
        public const string MsgActPrintNetwork = @"Failed to print message to network printer!";

        /// <summary>
        /// Failed to cancel tracking record
        /// </summary>
        public const string MsgActCancel = @"Failed to cancel message!";

        /// <summary>
        /// Failed to pause tracking record
        /// </summary>
        public const string MsgActPause = @"Failed to pause message!";

        /// <summary>
        /// Failed to resume tracking record
        /// </summary>
        public const string MsgActResume = @"Failed to resume message!";

        /// <summary>
        /// Failed to retry tracking record
        /// </summary>
        public const string MsgActRetry = @"Failed to retry message!";

        /// <summary>
        /// Failed to assign a message to user
        /// </summary>
        public const string MsgActAssign = @"Failed to assign message!";

        /// <summary>
        /// Failed to authorize a message
        /// </summary>
        public const string MsgActApprove = @"Failed to approve message!";

        /// <summary>
        /// Failed to unauthorize a message
        /// </summary>
        public const string MsgActDisapprove = @"Failed to disapprove message!";

        /// <summary>
        /// Failed to save message to a file
        /// </summary>
        public const string MsgActSaveFile = @"Failed to save message!";

        /// <summary>
        /// Failed to create tracking record
        /// </summary>
        public const string MsgActTrackRecCr = @"Failed to create message's track record!";

        /// <summary>
        /// Failed to update tracking record
        /// </summary>
        public const string MsgActTrackRecUp = @"Failed to update message's track record!";

        /// <summary>
        /// Failed to mark a message as read
        /// </summary>
        public const string MsgActMarkRead = @"Failed to mark message as read!";

        /// <summary>
        /// Failed to mark a message as unread
        /// </summary>
        public const string MsgActMarkUnread = @"Failed to mark message as unread!";

        /// <summary>
        /// Failed to retry a message that has failed notification
        /// </summary>
        public const string MsgActRetryMsgFailedNotify = @"Failed to retry message that has failed notification!";

        /// <summary>
        /// Failed to print transaction locally
        /// </summary>
        public const string XsactActPrintLocal = @"Failed to print transaction locally!";

        /// <summary>
        /// Failed to print transaction to network printer
        /// </summary>
        public const string XsactActPrintNetwork = @"Failed to print transaction to network printer!";

        /// <summary>
        /// Failed to cancel transaction
        /// </summary>
        public const string XsactActCancel = @"Failed to cancel transaction!";

        /// <summary>
        /// Failed to pause transaction
        /// </summary>
        public const string XsactActPause = @"Failed to pause transaction!";

        /// <summary>
        /// Failed to resume transaction
        /// </summary>
        public const string XsactActResume = @"Failed to resume transaction!";

        /// <summary>
        /// Failed to retry transaction
        /// </summary>
        public const string XsactActRetry = @"Failed to retry failed transaction!";

        /// <summary>
        /// Failed to save transaction file
        /// </summary>
        public const string XsactActSaveFile = @"Failed to save transaction file!";

        /// <summary>
        /// Failed to retry transaction that has failed notification
        /// </summary>
        public const string XsactActXsactRetryNotify = @"Failed to retry transaction that has failed notifications!";

        /// <summary>
        /// Failed to retry to failed notification
        /// </summary>
        public const string XsactActRetryNotify = @"Failed to retry failed notification!";

        #endregion

        #region Personal Folder

        /// <summary>
        /// Failed to create personal folder
        /// </summary>
        public const string PFolderCr = @"Failed to create new personal folder!";

        /// <summary>
        /// Failed to rename personal folder
        /// </summary>
        public const string PFolderRename = @"Failed to rename personal folder!";

        /// <summary>
        /// Failed to delete personal folder
        /// </summary>
        public const string PFolderDel = @"Failed to delete personal folder!";

        #endregion

        #region Address Book

        /// <summary>
        /// Failed to create address book
        /// </summary>
        public const string AddrBookCr = @"Failed to create new address book!";

        /// <summary>
        /// Failed to rename address book
        /// </summary>
        public const string AddrBookRename = @"Failed to rename address book!";

        /// <summary>
        /// Failed to delete address book
        /// </summary>
        public const string AddrBookDel = @"Failed to delete address book!";

        /// <summary>
        /// Failed to locate the address book
        /// </summary>
        public const string AddrBookInvalid = @"Address book doesn't exist!";

        /// <summary>
        /// Invalid Address Book Type
        /// </summary>
        public const string AddrBookTypeInvalid = @"Address book type doesn't exist!";

        #endregion

        #region Document Folder

        /// <summary>
        /// Failed to create document folder
        /// </summary>
        public const string DFolderCr = @"Failed to create new document folder!";

        /// <summary>
        /// Failed to rename document folder
        /// </summary>
        public const string DFolderRename = @"Failed to rename document folder!";

        /// <summary>
        /// Failed to rename document folder as signature is reserved word
        /// </summary>
        public const string DFolderRenameToSig = @"Failed to rename document folder to 'Signature' as name is reserved!";

        /// <summary>
        /// Failed to delete document folder
        /// </summary>
        public const string DFolderDel = @"Failed to delete document folder!";

        #endregion

        #region Shared Document

        /// <summary>
        /// Failed to create document
        /// </summary>
        public const string DocCr = @"Failed to create new document!";

        /// <summary>
        /// Failed to update document
        /// </summary>
        public const string DocUp = @"Failed to update document!";

        /// <summary>
        /// Failed to delete a list of documents
        /// </summary>
        public const string DocDelList = @"Failed to delete list of documents!";

        /// <summary>
        /// Failed to move a list of documents to other folder
        /// </summary>
        public const string DocMoveList = @"Failed to move list of documents!";

        /// <summary>
        /// Failed to upload a document to server
        /// </summary>
        public const string DocUpload = @"Failed to upload document to server!";

        /// <summary>
        /// Message about the storage used for uploaded documents. As a const, its text is copied
        /// into each use when that code is compiled.
        /// </summary>
        public const string DocStorage = @"Storage for uploading document is setup!";

        /// <summary>
        /// Message for when no storage is set up for temporary uploaded documents.
        /// </summary>
        public const string DocTempStorage = @"Storage for uploading temp document is not setup!";
        #endregion

        #region User

        /// <summary>
        /// Failed to update user profile
        /// </summary>
        public const string UserProUp = @"Failed to update user profile!";

        /// <summary>
        /// Failed to update user password
        /// </summary>
        public const string UserPwdUp = @"Failed to update user password!";

        /// <summary>
        /// Failed to update user's MFP ID
        /// </summary>
        public const string UserMFPUp = @"Failed to update user's MFP ID";

        /// <summary>
        /// MFP ID is already in use by another user
        /// </summary>
        public const string UserMFPInUse = @"MFP Sync ID is already in use by a different user.";

        /// <summary>
        /// Invalid admin role
        /// </summary>
        public const string InvalidAdmin = @"Invalid admin role!";

        /// <summary>
        /// Invalid user role
        /// </summary>
        public const string NonAdminRole = @"Non admin role!";

        /// <summary>
        /// Invalid download file type
        /// </summary>
        public const string InvalidDownloadFileType = @"Invalid download file type! PDF or TIF only";

        #endregion

        #region Admin

        /// <summary>
        /// Failed to save server setting
        /// </summary>
        public const string SaveServerSetting = @"Failed to save Server Setting!";

        /// <summary>
        /// Failed to save domain setting
        /// </summary>
        public const string SaveDomainSetting = @"Failed to save Domain Setting!";

        /// <summary>
        /// Failed to save domain permission
        /// </summary>
        public const string SaveDomainPermission = @"Failed to save Domain Permission!";

        /// <summary>
        /// Failed to save user permission
        /// </summary>
        public const string SaveUserPermission = @"Failed to save User Permission!";

        /// <summary>
        /// Failed to save fax setting
        /// </summary>
        public const string SaveFaxSetting = @"Failed to save Fax Setting!";

        /// <summary>
        /// Failed to save smtp relay
        /// </summary>
        public const string SaveSMTPRelay = @"Failed to save SMTP Relay Setting!";

        /// <summary>
        /// Failed to save domain custom rule
        /// </summary>
        public const string SaveDomainCustomRule = @"Failed to save raw fax dialing rules!";

        /// <summary>
        /// Failed to save domain saml
        /// </summary>
        public const string SaveDomainSaml = @"Failed to save Domain Saml Setting!";

        /// <summary>
        /// Failed to apply all on server setting
        /// </summary>
        public const string ApplyAllServerSetting = @"Failed to apply all on Server Setting!";

        /// <summary>
        /// Failed to apply all on domain setting
        /// </summary>
        public const string ApplyAllDomainSetting = @"Failed to apply all on Domain Setting!";

        /// <summary>
        /// Failed to apply all on domain permission
        /// </summary>
        public const string ApplyAllDomainPermission = @"Failed to apply all on Domain Permission!";

        /// <summary>
        /// Failed to apply all on user permission
        /// </summary>
        public const string ApplyAllUserPermission = @"Failed to apply all on User Permission!";

        /// <summary>
        /// Failed to apply all on fax setting
        /// </summary>
        public const string ApplyAllFaxSetting = @"Failed to apply all on Fax Setting!";

        /// <summary>
        /// Failed to apply all on smtp relay
        /// </summary>
        public const string ApplyAllSMTPRelay = @"Failed to apply all on SMTP Relay Setting!";

        /// <summary>
        /// Failed to apply all on user enforced 2fa
        /// </summary>
        public const string ApplyAllUserEnforce2FA = @"Failed to apply all on Enforce 2FA!";

        /// <summary>
        /// Failed to create document store
        /// </summary>
        public const string DocStoreCr = @"Failed to create new document store!";

        /// <summary>
        /// Failed to update document store
        /// </summary>
        public const string DocStoreUp = @"Failed to update document store!";

        /// <summary>
        /// Failed to delete document store
        /// </summary>
        public const string DocStoreDel = @"Failed to delete document store!";

        /// <summary>
        /// Failed to delete a list of document stores
        /// </summary>
        public const string DocStoreDelList = @"Failed to delete list of document stores!";

        /// <summary>
        /// Failed to create email mapping
        /// </summary>
        public const string EmailMapCr = @"Failed to create new email mapping!";

        /// <summary>
        /// Failed to update email mapping
        /// </summary>
        public const string EmailMapUp = @"Failed to update email mapping!";

        /// <summary>
        /// Failed to delete email mapping
        /// </summary>
        public const string EmailMapDel = @"Failed to delete email mapping!";

        /// <summary>
        /// Failed to delete a list of mapping
        /// </summary>
        public const string EmailMapDelList = @"Failed to delete list of email mappings!";

        /// <summary>
        /// Invalid Template Email Type
        /// </summary>
        public const string EmailInvalidTemplate = @"Invalid template email type!";

        /// <summary>
        /// Failed to create inbound route
        /// </summary>
        public const string IBRouteCr = @"Failed to create new inbound route!";

        /// <summary>
        /// Failed to update inbound route
        /// </summary>
        public const string IBRouteUp = @"Failed to update inbound route!";

        /// <summary>
        /// Failed to delete inbound route
        /// </summary>
        public const string IBRouteDel = @"Failed to delete inbound route!";

        /// <summary>
        /// Failed to delete a list of inbound routes
        /// </summary>
        public const string IBRouteDelList = @"Failed to delete list of inbound routes!";

        /// <summary>
        /// Duplicate inbound route
        /// </summary>
        public const string IBRouteDup = @"Inbound route with similiar routing info already exist in server!";

        /// <summary>
        /// Invalid condition type
        /// </summary>
        public const string IBInvalidCondition = @"Invalid condition type!";

        /// <summary>
        /// Failed to create outbound route
        /// </summary>
        public const string OBRouteCr = @"Failed to create new outbound route!";

        /// <summary>
        /// Failed to update outbound route
        /// </summary>
        public const string OBRouteUp = @"Failed to update outbound route!";

        /// <summary>
        /// Failed to delete outbound route
        /// </summary>
        public const string OBRouteDel = @"Failed to delete outbound route!";

        /// <summary>
        /// Failed to delete a list of outbound routes
        /// </summary>
        public const string OBRouteDelList = @"Failed to delete list of outbound routes!";

        /// <summary>
        /// Failed to create new outbound route attempt
        /// </summary>
        public const string OBRouteAttemptCr = @"Failed to create new outbound route attempt!";

        /// <summary>
        /// Failed to update outbound route attempt
        /// </summary>
        public const string OBRouteAttemptUp = @"Failed to update outbound route attempt!";

        /// <summary>
        /// Failed to delete outbound route attempt
        /// </summary>
        public const string OBRouteAttemptDel = @"Failed to delete outbound route attempt!";

        /// <summary>
        /// Failed to delete a list of outbound route attempts
        /// </summary>
        public const string OBRouteAttemptDelList = @"Failed to delete list of outbound route attempts!";

        /// <summary>
        /// Failed to swap outbound route attempt
        /// </summary>
        public const string OBRouteAttemptSwap = @"Failed to swap outbound route attempt!";

        /// <summary>
        /// Failed to create printer
        /// </summary>
        public const string PrinterCr = @"Failed to create new printer!";

        /// <summary>
        /// Failed to update printer
        /// </summary>
        public const string PrinterUp = @"Failed to update printer!";

        /// <summary>
        /// Failed to delete printer
        /// </summary>
        public const string PrinterDel = @"Failed to delete printer!";

        /// <summary>
        /// Failed to delete a list of printers
        /// </summary>
        public const string PrinterDelList = @"Failed to delete list of printers!";

        /// <summary>
        /// Failed to test printing
        /// </summary>
        public const string PrinterTest = @"Failed to test printing!";

        /// <summary>
        /// Failed to create black list publication
        /// </summary>
        public const string BLPubCr = @"Failed to create new blacklist publication!";

        /// <summary>
        /// Failed to update black list publication
        /// </summary>
        public const string BLPubUp = @"Failed to update blacklist publication!";

        /// <summary>
        /// Failed to delete black list publication
        /// </summary>
        public const string BLPubDel = @"Failed to delete blacklist publication!";

        /// <summary>
        /// Failed to delete a list of black list publications
        /// </summary>
        public const string BLPubDelList = @"Failed to delete list of blacklist publications!";

        /// <summary>
        /// Failed to create a black list entry
        /// </summary>
        public const string BLEntryCr = @"Failed to create new blacklist entry!";

        /// <summary>
        /// Failed to delete a black list entry
        /// </summary>
        public const string BLEntryDel = @"Failed to delete blacklist entry!";

        /// <summary>
        /// Failed to create black list sub
        /// </summary>
        public const string BLSubCr = @"Failed to create black list subscriptions!";

        /// <summary>
        /// Failed to delete black list sub
        /// </summary>
        public const string BLSubDel = @"Failed to delete black list subscriptions!";

        /// <summary>
        /// Failed to create new directory sync profile
        /// </summary>
        public const string DirSyncCr = @"Failed to create new directory sync profile!";

        /// <summary>
        /// Failed to update directory sync profile
        /// </summary>
        public const string DirSyncUp = @"Failed to update directory sync profile!";

        /// <summary>
        /// Failed to test dir authentication
        /// </summary>
        public const string DirSyncTest = @"Failed to test authentication!";

        /// <summary>
        /// Failed to read directory sync
        /// </summary>
        public const string DirSyncRead = @"Failed to read directory sync!";

        /// <summary>
        /// Failed to sync simulation
        /// </summary>
        public const string DirSyncSimulate = @"Failed to sync simulation!";

        /// <summary>
        /// Failed to execute full sync
        /// </summary>
        public const string DirSyncFull = @"Failed to execute full sync!";

        /// <summary>
        /// Failed to delete directory sync profile
        /// </summary>
        public const string DirSyncDel = @"Failed to delete directory sync profile!";

        /// <summary>
        /// Failed to create track config
        /// </summary>
        public const string TrackCfgCr = @"Failed to create new track config!";

        /// <summary>
        /// Failed to update track config
        /// </summary>
        public const string TrackCfgUp = @"Failed to update track config!";

        /// <summary>
        /// Failed to delete track config
        /// </summary>
        public const string TrackCfgDel = @"Failed to delete track config!";

        /// <summary>
        /// Failed to delete a list of track config
        /// </summary>
        public const string TrackCfgDelList = @"Failed to delete list of track configs!";

        /// <summary>
        /// Failed to create track dictionary
        /// </summary>
        public const string TrackDictCr = @"Failed to create new track dictionary!";

        /// <summary>
        /// Failed to update track dictionary
        /// </summary>
        public const string TrackDictUp = @"Failed to update track dictionary!";

        /// <summary>
        /// Failed to delete track dictionary
        /// </summary>
        public const string TrackDictDel = @"Failed to delete track dictionary!";

        /// <summary>
        /// Failed to delete a list of track dictionary
        /// </summary>
        public const string TrackDictDelList = @"Failed to delete list of track dictionaries!";

        /// <summary>
        /// Failed to create track dictionary val
        /// </summary>
        public const string TrackDictValCr = @"Failed to create new track dictionary value!";

        /// <summary>
        /// Failed to update track dictionary val
        /// </summary>
        public const string TrackDictValUp = @"Failed to update track dictionary value!";

        /// <summary>
        /// Failed to delete track dictionary val
        /// </summary>
        public const string TrackDictValDel = @"Failed to delete track dictionary value!";

        /// <summary>
        /// Failed to delete a list of track dictionary val
        /// </summary>
        public const string TrackDictValDelList = @"Failed to delete list of track dictionary values!";
        
        /// <summary>
        /// Failed to create domain custom dialing rule
        /// </summary>
        public const string DomainCDRCr = @"Failed to create new domain custom dialing rule!";

        /// <summary>
        /// Failed to update domain custom dialing rule
        /// </summary>
        public const string DomainCDRUp = @"Failed to update domain custom dialing rule!";

        /// <summary>
        /// Failed to delete domain custom dialing rule
        /// </summary>
        public const string DomainCDRDel = @"Failed to delete domain custom dialing rule!";

        /// <summary>
        /// Failed to move domain custom dialing rule
        /// </summary>
        public const string DomainCDRMove = @"Failed to move domain custom dialing rule!";

        /// <summary>
        /// Failed to swap domain custom dialing rule
        /// </summary>
        public const string DomainCDRSwap = @"Failed to swap domain custom dialing rule!";

        /// <summary>
        /// Failed to import domain custom dialing rule
        /// </summary>
        public const string DomainCDRImport = @"Failed to import domain custom dialing rule!";

        /// <summary>
        /// Failed to export domain custom dialing rule
        /// </summary>
        public const string DomainCDRExport = @"Failed to export domain custom dialing rule!";

        /// <summary>
        /// Failed to test smtp relay server
        /// </summary>
        public const string SMTPRelayTest = @"Failed to test send email!";

        /// <summary>
        /// Error occurred during test SMTP relay server
        /// </summary>
        public const string SMTPRelayTestErr = @"Error occurred during test send email!";

        /// <summary>
        /// No SMTP relay server is setup
        /// </summary>
        public const string NoSMTPServer = @"No SMTP relay server is setup!";

        /// <summary>
        /// Failed to create new domain
        /// </summary>
        public const string DomainCr = @"Failed to create new domain!";

        /// <summary>
        /// Failed to update domain
        /// </summary>
        public const string DomainUp = @"Failed to update domain!";

        /// <summary>
        /// Failed to remove domain
        /// </summary>
        public const string DomainDel = @"Failed delete domain!";

        /// <summary>
        /// Failed to rename domain
        /// </summary>
        public const string DomainRename = @"Failed to rename domain!";

        /// <summary>
        /// Failed to move domain
        /// </summary>
        public const string DomainMove = @"Failed to move domain!";

        /// <summary>
        /// Invalid domain ID
        /// </summary>
        public const string DomainInvalid = @"Invalid domain ID!";

        /// <summary>
        /// Failed to create new user
        /// </summary>
        public const string UserCr = @"Failed to create new user!";

        /// <summary>
        /// Failed to update user
        /// </summary>
        public const string UserUp = @"Failed to update user!";

        /// <summary>
        /// Failed to remove a list of users
        /// </summary>
        public const string UserDelList = @"Failed delete list of users!";

        /// <summary>
        /// Failed to move a list of users
        /// </summary>
        public const string UserMoveList = @"Failed move list of users!";

        /// <summary>
        /// Failed to set list of users to active
        /// </summary>
        public const string UserListSetActive = @"Failed set list of users to active!";

        /// <summary>
        /// Failed to set list of users to inactive
        /// </summary>
        public const string UserListSetInactive = @"Failed set list of users to inactive!";

        /// <summary>
        /// Failed to set list of users to std
        /// </summary>
        public const string UserListSetStd = @"Failed set list of users to standard user!";

        /// <summary>
        /// Failed to set list of users to super
        /// </summary>
        public const string UserListSetSuper = @"Failed set list of users to super user!";

        /// <summary>
        /// Failed to set list of users to admin
        /// </summary>
        public const string UserListSetAdmin = @"Failed set list of users to administrator!";

        /// <summary>
        /// Failed to set list of users to external authentication
        /// </summary>
        public const string UserListSetExtAuth = @"Failed set list of users to external authentication!";

        /// <summary>
        /// Failed to set list of users to internal authentication
        /// </summary>
        public const string UserListSetIntAuth = @"Failed set list of users to internal authentication!";

        /// <summary>
        /// Failed to set list of users to reset password
        /// </summary>
        public const string UserListResetPwd = @"Failed reset list of users password!";

        /// <summary>
        /// Failed to set user to reset password
        /// </summary>
        public const string UserResetPwd = @"Failed reset user password!";

        /// <summary>
        /// Failed to import users
        /// </summary>
        public const string UserImport = @"Failed to import users!";

        /// <summary>
        /// Failed to set user primary
        /// </summary>
        public const string UserPriNotSet = @"Your prefered address is set to {0}. Please create/select a {0} to be primary.";

        /// <summary>
        /// Failed to delete a user primary address
        /// </summary>
        public const string UserPriDel = @"Your preferred address is set to {0}. Please set a different {0} to be primary in order to continue.\n(Address: {1})";

        /// <summary>
        /// Primary login email address cannot be deleted
        /// </summary>
        public const string UserLoginEmailDel = @"This is your login address.\n({0})";

        /// <summary>
        /// Role type doesn't exists
        /// </summary>
        public const string UserInvalidRole = @"Invalid role type!";

        /// <summary>
        /// Login email address is required
        /// </summary>
        public const string UserLoginEmailRequired = @"Login email address is required!";

        /// <summary>
        /// Login email address must not be deleted
        /// </summary>
        public const string UserLoginEmailDeleted = @"Not allowed to remove login email address!";

        /// <summary>
        /// Login email address must be primary
        /// </summary>
        public const string UserLoginEmailPrimary = @"Login email address must be set as primary address!";

        /// <summary>
        /// No user(s) updated
        /// </summary>
        public const string UserListNotUpdated = @"No records updated!";

        /// <summary>
        /// No user(s) updated
        /// </summary>
        public const string UserListResetPwdNoRecord = @"No records updated!";

        /// <summary>
        /// User(s) not exists
        /// </summary>
        public const string UserListNotExist = @"User(s) '{0}' not exists";

        /// <summary>
        /// User(s) not exists
        /// </summary>
        public const string UserNotExist = @"User '{0}' not exists";

        /// <summary>
        /// Cannot reassign message to user(s)
        /// </summary>
        public const string UserListReassignToOwnMessage = @"Cannot reassign message to user(s) '{0}'";

        /// <summary>
        /// Failed to set to a preferred user addrress types not defined in UserAddress.AddrType
        /// </summary>
        public const string UserPreferAddressTypeInvalid = @"Invalid PreferAddressType value: {0}";

        /// <summary>
        /// Failed to set file format
        /// </summary>
        public const string UserFileFormatInvalid = @"Invalid file format: {0}. Only PDF or TIF are allowed.";

        /// <summary>
        /// Failed to create an user with an existing username
        /// </summary>
        public const string UserCrNameExist = @"A user with this username already exists.";

        /// <summary>
        /// Failed to create an user with an existing email address
        /// </summary>
        public const string UserCrEmailExist = @"A user with this email address already exists.";

        /// <summary>
        /// Failed to create an user with an empty username
        /// </summary>
        public const string UserCrNameEmpty = @"Username is required.";

        /// <summary>
        /// Failed to create user group
        /// </summary>
        public const string UserGrpCr = @"Failed to create new user group!";

        /// <summary>
        /// Failed to update user group
        /// </summary>
        public const string UserGrpUp = @"Failed to update user group!";

        /// <summary>
        /// Failed to delete a list of user groups
        /// </summary>
        public const string UserGrpDelList = @"Failed to delete list of user group!";

        /// <summary>
        /// Failed to move a list of user groups
        /// </summary>
        public const string UserGrpMoveList = @"Failed to move list of user group!";

        /// <summary>
        /// Failed to create new user group entry
        /// </summary>
        public const string UserGrpEntryCr = @"Failed to create new user group entry!";

        /// <summary>
        /// Failed to delete a user group entry
        /// </summary>
        public const string UserGrpEntryDel = @"Failed to remove user group entry!";

        /// <summary>
        /// User Group Not Found
        /// </summary>
        public const string UserGrpNotFound = @"User group not found!";

        /// <summary>
        /// Failed to create a domain address book
        /// </summary>
        public const string DmnAddrBookCr = @"Failed to create new domain address book!";

        /// <summary>
        /// Failed to delete a list of domain address books
        /// </summary>
        public const string DmnAddrBookDelList = @"Failed to delete list of domain address books!";

        /// <summary>
        /// Failed to move a list of domain address books
        /// </summary>
        public const string DmnAddrBookMoveList = @"Failed to move list of domain address books!";
        #endregion

        #region Delivery Template

        /// <summary>
        /// Failed to create delivery template
        /// </summary>
        public const string TemplateCr = @"Failed to create a new delivery template!";

        /// <summary>
        /// Failed to update delivery template
        /// </summary>
        public const string TemplateUp = @"Failed to update delivery template!";

        /// <summary>
        /// Failed to delete a list of delivery template
        /// </summary>
        public const string TemplateDelList = @"Failed to delete list of delivery template!";

        /// <summary>
        /// Failed to move a list of delivery template
        /// </summary>
        public const string TemplateMoveList = @"Failed to move list of delivery template!";

        #endregion
        #region Onboarding 
        /// <summary>
        /// Failed to delete a list of onboaring records
        /// </summary>
        public const string OnboardingDelList = @"Failed to delete list of onboarding records!";

        /// <summary>
        /// Failed to create new onboarding record
        /// </summary>
        public const string OnboardingCr = @"Failed to create new onboarding record!";
        #endregion

        #region Fax Agent

        /// <summary>
        /// Failed to create a fax agent
        /// </summary>
        public const string FaxAgentCr = @"Failed to create a new fax agent!";

        /// <summary>
        /// Failed to update a fax agent
        /// </summary>
        public const string FaxAgentUp = @"Failed to update fax agent!";

        /// <summary>
        /// Failed to delete a fax agent
        /// </summary>
        public const string FaxAgentDel = @"Failed to delete fax agent!";

        /// <summary>
        /// Failed to update fax agent's dialing rule
        /// </summary>
        public const string FaxAgentDialRuleUp = @"Failed to save fax agent dialing rule!";

        /// <summary>
        /// Failed to register a fax agent
        /// </summary>
        public const string FaxAgentRegister = @"Failed to register fax agent!";

        /// <summary>
        /// Failed to invoke a fax agent
        /// </summary>
        public const string FaxAgentInvoke = @"Failed to invoke fax agent!";

        /// <summary>
        /// Failed to invoke channels
        /// </summary>
        public const string FaxAgentInvokeChannel = @"Failed to invoke channels!";

        /// <summary>
        /// Failed to update fax agent configurations
        /// </summary>
        public const string FaxAgentCfgUp = @"Failed to update fax agent configurations!";

        /// <summary>
        /// Failed to update fax channel permission
        /// </summary>
        public const string FaxChannelPermUp = @"Failed to update fax channel permission!";

        /// <summary>
        /// Failed to update fax channel config
        /// </summary>
        public const string FaxChannelCfgUp = @"Failed to update fax channel config!";

        /// <summary>
        /// Failed to create fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRCr = @"Failed to create new fax agent custom dialing rule!";

        /// <summary>
        /// Failed to update fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRUp = @"Failed to update fax agent custom dialing rule!";

        /// <summary>
        /// Failed to delete fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRDel = @"Failed to delete fax agent custom dialing rule!";

        /// <summary>
        /// Failed to move fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRMove = @"Failed to move fax agent custom dialing rule!";

        /// <summary>
        /// Failed to swap fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRSwap = @"Failed to swap fax agent custom dialing rule!";

        /// <summary>
        /// Failed to import fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRImport = @"Failed to import fax agent custom dialing rule!";

        /// <summary>
        /// Failed to export fax agent custom dialing rule
        /// </summary>
        public const string FaxAgentCDRExport = @"Failed to export fax agent custom dialing rule!";

        /// <summary>
        /// Failed to delete a list of fax agent custom dialing rules
        /// </summary>
        public const string FaxAgentCDRDelList = @"Failed to delete list of fax agent custom dialing rules!";

        /// <summary>
        /// Failed to create fax channel group
        /// </summary>
        public const string FaxChannelGrpCr = @"Failed to create new fax channel group!";

        /// <summary>
        /// Failed to update fax channel group
        /// </summary>
        public const string FaxChannelGrpUp = @"Failed to update fax channel group!";

        /// <summary>
        /// Failed to delete fax channel group
        /// </summary>
        public const string FaxChannelGrpDel = @"Failed to delete fax channel group!";

        /// <summary>
        /// Failed to assign channel to group
        /// </summary>
        public const string FaxChannelGrpAssign = @"Failed to assign channel to group!";

        /// <summary>
        /// Failed to delete a list of fax channel groups
        /// </summary>
        public const string FaxChannelGrpDelList = @"Failed to delete list of fax channel groups!";

        /// <summary>
        /// Failed to assign the channels from an agent to a license
        /// </summary>
        public const string FaxChannelLicAssign = @"Failed to assigned license channels!";

        #endregion

        #region Queue Control

        /// <summary>
        /// Failed to pause message
        /// </summary>
        public const string PauseMessage = @"Failed to pause message!";

        /// <summary>
        /// Failed to resume queue message
        /// </summary>
        public const string ResumeMessage = @"Failed to resume queue message!";

        /// <summary>
        /// Failed to cancel queue message
        /// </summary>
        public const string CancelMessage = @"Failed to cancel queue message!";

        /// <summary>
        /// Failed to purge queue message
        /// </summary>
        public const string PurgeMessage = @"Failed to purge queue message!";

        /// <summary>
        /// Failed to reschedule queue message
        /// </summary>
        public const string RescheduleQMessage = @"Failed to reschedule queue message!";

        /// <summary>
        /// Failed to force reschedule queue message
        /// </summary>
        public const string ForceRescheduleQMessage = @"Failed to force reschedule queue message!";

        /// <summary>
        /// Failed to reschedule schedule message
        /// </summary>
        public const string RescheduleSchMessage = @"Failed to reschedule schedule message!";

        /// <summary>
        /// Failed to reset queue message
        /// </summary>
        public const string ResetQMessage = @"Failed to reset queue message!";

        /// <summary>
        /// Failed to force reset queue message
        /// </summary>
        public const string ForceResetQMessage = @"Failed to force reset queue message!";

        /// <summary>
        /// Failed to Reset schedule message
        /// </summary>
        public const string ResetSchMessage = @"Failed to reset schedule message!";

        #endregion
        #region Fax Agent Group

        /// <summary>
        /// Failed to save Fax Agent Group
        /// </summary>
        public const string FaxAgentGrpCr = @"Failed to save fax agents group!";

        #endregion

        #region Domain Document Folder

        /// <summary>
        /// Failed to create domain document folder
        /// </summary>
        public const string DmnDocFolderCr = @"Failed to create domain document folder!";

        /// <summary>
        /// Failed to update domain document folder
        /// </summary>
        public const string DmnDocFolderUp = @"Failed to update domain document folder!";

        /// <summary>
        /// Failed to move a list of domain document folder
        /// </summary>
        public const string DmnDocFolderMv = @"Failed to move list of domain document folders!";

        /// <summary>
        /// Failed to delete a list of domain document folders
        /// </summary>
        public const string DmnDocFolderDel = @"Failed to delete list of domain document folders!";

        #endregion

        #region Purge

        /// <summary>
        /// Failed to update action log
        /// </summary>
        public const string ActionLogUp = @"Failed to update action log!";

        /// <summary>
        /// Failed to delete a action log
        /// </summary>
        public const string ActionLogDel = @"Failed to delete action log!";

        /// <summary>
        /// Failed to delete a list of action logs
        /// </summary>
        public const string ActionLogDelList = @"Failed to delete list of action logs!";

        /// <summary>
        /// Failed to delete all action log 
        /// </summary>
        public const string ActionLogDelAll = @"Failed to delete all action logs!";

        /// <summary>
        /// Failed to create a purge profile
        /// </summary>
        public const string PurgeProCr = @"Failed to create new purge profile!";

        /// <summary>
        /// Failed to update purge profile
        /// </summary>
        public const string PurgeProUp = @"Failed to update purge profile!";

        /// <summary>
        /// Failed to update purge profile including child nodes
        /// </summary>
        public const string PurgeProUpInclChild = @"Failed to update purge profile include child!";

        /// <summary>
        /// Failed to delete a error log
        /// </summary>
        public const string ErrorLogDel = @"Failed to delete error log!";

        /// <summary>
        /// Failed to delete a list of error logs
        /// </summary>
        public const string ErrorLogDelList = @"Failed to delete list of error logs!";

        /// <summary>
        /// Failed to delete all error log 
        /// </summary>
        public const string ErrorLogDelAll = @"Failed to delete all error logs!";


        #endregion

        #region Log

        /// <summary>
        /// Invalid log position
        /// </summary>
        public const string LogInvalidPos = @"Invalid log position!";

        #endregion
        #region DID

        /// <summary>
        /// Message for when a new DID number cannot be created.
        /// </summary>
        public const string DIDNumCr = @"Failed to create new DID number!";

        /// <summary>
        /// Message for when a fax number cannot be updated.
        /// </summary>
        public const string DIDNumUp = @"Failed to update fax number!";

        /// <summary>
        /// Message for when a single fax number cannot be deleted.
        /// </summary>
        public const string DIDNumDel = @"Failed to delete fax number!";

        /// <summary>
        /// Message for when a list of fax numbers cannot be deleted in one request.
        /// </summary>
        public const string DIDNumDelList = @"Failed to delete list of fax number!";

        #endregion

        #region Client

        /// <summary>
        /// Failed to save user config
        /// </summary>
        public const string UserCfgSave = @"Failed save user config!";

        /// <summary>
        /// User config type not supported
        /// </summary>
        public const string UserCfgNotSupport = @"User config type not supported!";
        #endregion

        #region Contact

        /// <summary>
        /// Failed to create a new contact
        /// </summary>
        public const string ContactCr = @"Failed to create new contact!";

        /// <summary>
        /// Failed to update a contact
        /// </summary>
        public const string ContactUp = @"Failed to update contact!";

        /// <summary>
        /// Failed to delete a list of contacts
        /// </summary>
        public const string ContactDelList = @"Failed to delete list of contacts!";

        /// <summary>
        /// Failed to move a list of contacts
        /// </summary>
        public const string ContactMoveList = @"Failed to move list of contacts!";

        /// <summary>
        /// Failed to import a list of contacts
        /// </summary>
        public const string ContactImport = @"Failed to import contacts!";

        /// <summary>
        /// Contact not found
        /// </summary>
        public const string ContactInvalid = @"Contact does not exist!";

        /// <summary>
        /// Failed to create a new contact group
        /// </summary>
        public const string ContactGrpCr = @"Failed to create new contact group!";

        /// <summary>
        /// Failed to update a contact group
        /// </summary>
        public const string ContactGrpUp = @"Failed to update contact group!";

        /// <summary>
        /// Failed to delete a list of contact groups
        /// </summary>
        public const string ContactGrpDelList = @"Failed to delete list of contact groups!";

        /// <summary>
        /// Failed to create a new contact group entry
        /// </summary>
        public const string ContactGrpEntryCr = @"Failed to create new contact group entry!";

        /// <summary>
        /// Failed to delete contact group entry
        /// </summary>
        public const string ContactGrpEntryDel = @"Failed to delete contact group entry!";

        /// <summary>
        /// Failed to create a new contact address
        /// </summary>
        public const string ContactAddrCr = @"Failed to create new contact address!";

        /// <summary>
        /// Failed to update a contact address
        /// </summary>
        public const string ContactAddrUp = @"Failed to update contact address!";

        /// <summary>
        /// Failed to delete a contact address
        /// </summary>
        public const string ContactAddrDel = @"Failed to delete contact address!";

        /// <summary>
        /// A contact must have at least one preferred type of the address type has been set as preferred type.
        /// </summary>
        public const string ContactCreatePrefAdd = @"Your prefered address is set to {0}. Please include a {0} address.";

        /// <summary>
        /// Invalid address type.
        /// </summary>
        public const string ContactInvalidAddrType = @"Invalid address type!";

        /// <summary>
        /// Invalid visibility value.
        /// </summary>
        public const string ContactInvalidVisibility = @"Invalid visibility value!";

        /// <summary>
        /// Invalid role type
        /// </summary>
        public const string ContactInvalidRoleType = @"Invalid role type!";

        /// <summary>
        /// Invalid contact address id
        /// </summary>
        public const string ContactInvalidAddrId = @"Contact address id does not exist!";
        #endregion

        #region Delegation

        /// <summary>
        /// Failed to create a new delegation profile
        /// </summary>
        public const string DelgProfileCr = @"Failed to create new delegation profile!";

        /// <summary>
        /// Failed to update a delegation profile
        /// </summary>
        public const string DelgProfileUp = @"Failed to update delegation profile!";

        /// <summary>
        /// Failed to delete a delegation profile
        /// </summary>
        public const string DelgProfileDel = @"Failed to delete delegation profile!";

        /// <summary>
        /// Failed to assign delegatee to profile
        /// </summary>
        public const string DelgProfileAssign = @"Failed to assign delegatee to profile!";

        /// <summary>
        /// Failed to un-assign delegatee from profile
        /// </summary>
        public const string DelgProfileUnassign = @"Failed to unassign delegatee!";

        /// <summary>
        /// User is not allowed to do delegation
        /// </summary>
        public const string DelgNotAllow = @"User[{0}] is not allow to do delegation!";
        
        #endregion

        #region Domain Address Book

        /// <summary>
        /// Failed to update domain address book
        /// </summary>
        public const string DmnAddrBookUp = @"Failed to update domain address book!";

        /// <summary>
        /// Failed to test authentication
        /// </summary>
        public const string DmnAddrBookTest = @"Failed to test authentication!";

        /// <summary>
        /// Failed to read domain address book
        /// </summary>
        public const string DmnAddrBookRead = @"Failed to read domain address book!";

        /// <summary>
        /// Internal address book not supported
        /// </summary>
        public const string DmnAddrBookIntNotSupport = @"Internal address book not supported!";
        #endregion

        #region General

        /// <summary>
        /// Internal Error
        /// </summary>
        public const string InternalErr = @"Internal error!";

        /// <summary>
        /// Unable to create an instance
        /// </summary>
        public const string ProviderNotCreate = @"Could not create an instance!";

        /// <summary>
        /// Interface method is not implemented
        /// </summary>
        public const string ProviderNotImplement = @"Does not implemented!";

        /// <summary>
        /// Upload file has exceed the allow quota size
        /// </summary>
        public const string UploadExceedQuota = @"Upload file has exceeded the {0} allow quota({1})!";

        /// <summary>
        /// Document type doesn't exists
        /// </summary>
        public const string DocumentInvalidType = @"Invalid document type!";

        /// <summary>
        /// Failed to authenticate against gateway
        /// </summary>
        public const string AuthenticateGateway = @"Failed to authenticate user via gateway!";

        /// <summary>
        /// Failed to filter gateway
        /// </summary>
        public const string FilterGateway = @"Failed to filter gateway!";

        /// <summary>
        /// Failed to invoke gateway
        /// </summary>
        public const string InvokeGateway = @"Failed to invoke gateway!";

        /// <summary>
        /// Purge items error
        /// </summary>
        public const string PurgeItems = @"Error during getting purge items!";

        /// <summary>
        /// Convert from string error
        /// </summary>
        public const string InvalidBooleanString = @"Unable to convert to boolean: {0}";
        #endregion

        #region Create

        /// <summary>
        /// Invalid user ID
        /// </summary>
        public const string InvalidUsrID = @"Invalid user ID!";

        /// <summary>
        /// Invalid admin ID
        /// </summary>
        public const string InvalidAdminID = @"Invalid admin ID!";

        /// <summary>
        /// Admin not allow to update
        /// </summary>
        public const string AdminNotAllow = @"Admin not allow to update!";

        /// <summary>
        /// Admin has no permission to access other domain
        /// </summary>
        public const string AdminNotPerm = @"Admin no permission to access other domain!";

        /// <summary>
        /// Invalid domain name
        /// </summary>
        public const string InvalidDomain = @"Invalid domain name!";
        #endregion

        #region Action & Service


        /// <summary>
        /// Not message owner
        /// </summary>
        public const string NotMsgOwner = @"Not message owner!";

        /// <summary>
        /// Message not found
        /// </summary>
        public const string MsgNotFound = @"Message not found!";

        /// <summary>
        /// Message in process
        /// </summary>
        public const string MsgInProcess = @"Message in process!";

        /// <summary>
        /// Cancel is not allow, fax charging state
        /// </summary>
        public const string CancelNotAllow = @"Cancel message is not allow!";

        /// <summary>
        /// Assign is not allow, it has already been assigned
        /// </summary>
        public const string AssignNotAllow = @"Assign message is not allow!";

        /// <summary>
        /// Invalid unassign user
        /// </summary>
        public const string InvalidUnassignUser = @"Invalid unassigned user!";

        /// <summary>
        /// Folder name is not found;
        /// </summary>
        public const string FolderNotFound = @"Folder name not found!";

        /// <summary>
        /// Image page exceeded max value
        /// </summary>
        public const string ImagePageExceeded = @"Page exceeded max value.";

        /// <summary>
        /// No route by string is available
        /// </summary>
        public const string NoRouteString = @"No route by string created!";

        /// <summary>
        /// Address not found in routes
        /// </summary>
        public const string RouteNotFound = @"Route not found!";

        /// <summary>
        /// Invalid delegator id
        /// </summary>
        public const string InvalidDelegator = @"Invalid delegator ID!";

        /// <summary>
        /// Invalid forward user name
        /// </summary>
        public const string InvalidFwdUsn = @"Invalid forward user name!";

        /// <summary>
        /// Transaction not found
        /// </summary>
        public const string XsactNotFound = @"Transaction not found!";

        /// <summary>
        /// Invalid options
        /// </summary>
        public const string InvalidOptions = @"Invalid options!";

        /// <summary>
        /// Uploaded file not found
        /// </summary>
        public const string UploadedFileNotFound = @"Uploaded file is not found!";

        /// <summary>
        /// Uploaded file is invalid or empty
        /// </summary>
        public const string UploadedFileInvalid = @"Uploaded file is invalid or empty.";


        #endregion

        #region Get

        /// <summary>
        /// Failed to retrieve server setting 
        /// </summary>
        public const string GetServerSetting = @"Error occurred during retrieving server setting!";

        /// <summary>
        /// Failed to retrieve domain setting 
        /// </summary>
        public const string GetDomainSetting = @"Error occurred during retrieving domain setting!";

        /// <summary>
        /// Failed to retrieve domain permission
        /// </summary>
        public const string GetDomainPermission = @"Error occurred during retrieving domain permission!";

        /// <summary>
        /// Failed to retrieve user permission
        /// </summary>
        public const string GetUserPermission = @"Error occurred during retrieving user permission!";

        /// <summary>
        /// Failed to retrieve fax setting 
        /// </summary>
        public const string GetFaxSetting = @"Error occurred during retrieving fax setting!";

        /// <summary>
        /// Failed to retrieve smtp relay setting
        /// </summary>
        public const string GetSmtpRelay = @"Error occurred during retrieving smtp relay setting!";

        /// <summary>
        /// Failed to retrieve domain custom rule 
        /// </summary>
        public const string GetDomainCustRule = @"Error occurred during retrieving domain custom dialing rule!";

        /// <summary>
        /// Failed to retrieve document store
        /// </summary>
        public const string GetDocStore = @"Error occurred during retrieving document store!";

        /// <summary>
        /// Failed to retrieve email mapping
        /// </summary>
        public const string GetEmailMap = @"Error occurred during retrieving email mapping!";

        /// <summary>
        /// Failed to retrieve inbound route
        /// </summary>
        public const string GetIBRoute = @"Error occurred during retrieving inbound route!";

        /// <summary>
        /// Failed to retrieve outbound route
        /// </summary>
        public const string GetOBRoute = @"Error occurred during retrieving outbound route!";

        /// <summary>
        /// Failed to retrieve outbound route attempt
        /// </summary>
        public const string GetOBRouteAttempt = @"Error occurred during retrieving alternative outbound route!";

        /// <summary>
        /// Failed to retrieve printer
        /// </summary>
        public const string GetPrinter = @"Error occurred during retrieving network printer!";

        /// <summary>
        /// Failed to retrieve black list publication
        /// </summary>
        public const string GetBLPub = @"Error occurred during retrieving black list publication!";

        /// <summary>
        /// Failed to retrieve black list entries
        /// </summary>
        public const string GetBLEntryList = @"Error occurred during retrieving list of black list entry!";

        /// <summary>
        /// Failed to retrieve directory sync profile
        /// </summary>
        public const string GetExtProfile = @"Error occurred during retrieving directory sync profile!";

        /// <summary>
        /// Failed to retrieve tracking config
        /// </summary>
        public const string GetTrackConfig = @"Error occurred during retrieving tracking config!";

        /// <summary>
        /// Failed to retrieve track dictionary
        /// </summary>
        public const string GetTrackDictionary = @"Error occurred during retrieving track dictionary!";

        /// <summary>
        /// Failed to retrieve track dictionary entry
        /// </summary>
        public const string GetTrackDictionaryEntry = @"Error occurred during retrieving track dictionary entry!";

        /// <summary>
        /// Failed to retrieve domain information
        /// </summary>
        public const string GetDomain = @"Error occurred during retrieving domain!";

        /// <summary>
        /// Failed to retrieve user group
        /// </summary>
        public const string GetUserGroup = @"Error occurred during retrieving user group!";

        /// <summary>
        /// Failed to retrieve delivery template
        /// </summary>
        public const string GetTemplate = @"Error occurred during retrieving delivery template!";

        /// <summary>
        /// Failed to retrieve list of user configs
        /// </summary>
        public const string GetUserConfigList = @"Error occurred during retrieving list of user settings!";

        /// <summary>
        /// Failed to retrieve user information
        /// </summary>
        public const string GetUser = @"Error occurred during retrieving user!";

        /// <summary>
        /// Failed to retrieve a list of active users
        /// </summary>
        public const string GetActiveUserList = @"Error occurred during retrieving list of active users!";

        /// <summary>
        /// Failed to retrieve onboaring records
        /// </summary>
        public const string GetOnboarding = @"Error occurred during retrieving onboarding records!";

        /// <summary>
        /// Failed to retrieve fax agent
        /// </summary>
        public const string GetFaxAgentByID = "Error occurred during retrieving fax agent!";

        /// <summary>
        /// Failed to retrieve fax channel by ID
        /// </summary>
        public const string GetChannelByID = "Error occurred during retrieving fax channel!";

        /// <summary>
        /// Failed to retrieve fax agent dialing by ID
        /// </summary>
        public const string GetDialingRuleByAgent = "Error occurred during retrieving agent's dialing rule!";

        /// <summary>
        /// Failed to retrieve a agent's unlicensed port count
        /// </summary>
        public const string GetUnlicensedPortCount = "Error occurred during retrieving total count of unlicensend ports!";

        /// <summary>
        /// Failed to retrieve the license total number of channels/ports
        /// </summary>
        public const string GetTotalLicensedPort = "Error occurred during retrieving total count of licensed ports!";

        /// <summary>
        /// Failed to retrieve the agent group list
        /// </summary>
        public const string GetAgentGroup = "Error occurred during retrieving agent group!";

        /// <summary>
        /// Failed to retrieve domain document folder
        /// </summary>
        public const string GetDmnDocFolder = "Error occurred during retrieving domain's document folder";

        /// <summary>
        /// Failed to retrieve user name and display name
        /// </summary>
        public const string GetUserDisplay = "Error occurred during retrieving user's display.";

        /// <summary>
        /// Failed to retrieve a purge action log
        /// </summary>
        public const string GetActionLog = @"Error occurred during retrieving action log!";

        /// <summary>
        /// Failed to retrieve a error log
        /// </summary>
        public const string GetErrorLog = @"Error occurred during retrieving error log!";

        /// <summary>
        /// Failed to retrieve a purge profile by acc or client id
        /// </summary>
        public const string GetPurgeProfile = @"Error occurred during retrieving purge profile!";
        
        /// <summary>
        /// Failed to retrieve system serial
        /// </summary>
        public const string GetSystemSerial = @"Error occurred during retrieving system serial!";

        #region Delegation

        /// <summary>
        /// Failed to retrieve unassigned delegatee
        /// </summary>
        public const string GetUnassignedDelegatee = @"Error occurred during retriving list of unassigned delegatee!";

        /// <summary>
        /// Failed to retrieve current delegatee
        /// </summary>
        public const string GetDelegatee = @"Error occurred during retriving list of delegatees!";
        #endregion

        /// <summary>
        /// Failed to retrieve fax channel group
        /// </summary>
        public const string GetFaxChannelGrp = @"Error occurred during retriving fax channel groups!";

        /// <summary>
        /// Failed to retrieve messages in queue
        /// </summary>
        public const string GetMsgInQueue = @"Error occurred during retrieving messages in queue!";

        /// <summary>
        /// Failed to retrieve messages in schedule
        /// </summary>
        public const string GetMsgInSchedule = @"Error occurred during retrieving messages in schedule!";

        /// <summary>
        /// Failed to search
        /// </summary>
        public const string SearchMsg = @"Error occurred during searching message!";

        /// <summary>
        /// Failed to search
        /// </summary>
        public const string SearchUser = @"Error occurred during searching users!";

        /// <summary>
        /// Failed to retrieve list of black list subscribers
        /// </summary>
        public const string GetBlackListSubscriber = @"Error occurred during retrieving list of black list subscribers!";

        /// <summary>
        /// Failed to retrieve list of black list unsubscribed user
        /// </summary>
        public const string GetBlackListUnsubscriber = @"Error occurred during retrieving list of black list unsubscribed users!";

        /// <summary>
        /// Failed to retrieve DID pool
        /// </summary>
        public const string GetDIDPool = @"Error occurred during retrieving DID pool!";

        /// <summary>
        /// Failed to retrieve fax numbers
        /// </summary>
        public const string GetFaxNumbers = @"Error occurred during retrieving fax numbers!";

        /// <summary>
        /// Failed to retrieve domain saml
        /// </summary>
        public const string GetDomainSaml = @"Error occurred during retrieving domain saml settings!";
        /// <summary>
        /// Message for an error while deleting a domain's SAML settings.
        /// </summary>
        public const string DeleteDomainSaml = @"Error occurred during deletion of domain saml settings!";
        /// <summary>
        /// Message for an error while retrieving the SAML settings of all domains, as opposed to a
        /// single domain.
        /// </summary>
        public const string GetAllDomainSaml = @"Error occurred during retrieving of all domain saml settings!";

        #endregion

        #region Impex

        /// <summary>
        /// Failed to retrieve addresses
        /// </summary>
        public const string GetAddress = @"Error occurred during retrieving address!";

        /// <summary>
        /// Failed to retrieve address book
        /// </summary>
        public const string GetDomainAddrBook = @"Error occurred during retrieving domain address book!";

        #endregion

        #region Misc

        /// <summary>
        /// Failed to retrieve config value
        /// </summary>
        public const string GetConfigValue = @"Error occurred during retrieving config value!";

        /// <summary>
        /// Failed to retrieve username 
        /// </summary>
        public const string GetUserName = @"Error occurred during retrieving username!";

        /// <summary>
        /// Failed to retrieve delegation profile
        /// </summary>
        public const string GetDelgProfile = @"Error occurred during retrieving delegation profile!";

        /// <summary>
        /// Failed to retrieve approval info
        /// </summary>
        public const string GetApproval = @"Error occurred during retrieving approval!";

        /// <summary>
        /// Failed to retrieve list of tracking record
        /// </summary>
        public const string GetTrackRecList = @"Error occurred during retrieving list of tracking records!";

        /// <summary>
        /// Failed to retrieve tracking record
        /// </summary>
        public const string GetTrackRec = @"Error occurred during retrieving tracking record!";

        /// <summary>
        /// Failed to retrieve message
        /// </summary>
        public const string GetMessage = @"Error occurred during retrieving message!";

        /// <summary>
        /// Failed to retrieve transaction details
        /// </summary>
        public const string GetTransactDetails = @"Error occurred during retrieving transaction details!";

        /// <summary>
        /// Failed to retrieve transmission details
        /// </summary>
        public const string GetTransmitDetails = @"Error occurred during retrieving transmission details!";

        /// <summary>
        /// Failed to retrieve list of transaction details
        /// </summary>
        public const string GetTransactDetailsList = @"Error occurred during retrieving list of transactions!";

        /// <summary>
        /// Failed to retrieve user preference
        /// </summary>
        public const string GetUserPreference = @"Error occurred during retrieving user preference!";

        /// <summary>
        /// Failed to retrieve message config for resend/forward
        /// </summary>
        public const string GetRFMessage = @"Error occurred during retrieving message config for resend/forward!";

        /// <summary>
        /// Failed to retrieve list of shared document
        /// </summary>
        public const string GetSharedDocList = @"Error occurred during retrieving list of shared documents!";

        /// <summary>
        /// Failed to retrieve list of document
        /// </summary>
        public const string GetDocListByFolder = @"Error occurred during retrieving list of documents!";

        /// <summary>
        /// Failed to retrieve send message setting
        /// </summary>
        public const string GetSendMsgSetting = @"Error occurred during retrieving send message setting!";

        /// <summary>
        /// Failed to retrieve message image
        /// </summary>
        public const string GetMsgImage = @"Error occurred during retrieving message's image!";

        /// <summary>
        /// Failed to retrieve transaction image
        /// </summary>
        public const string GetXsactImage = @"Error occurred during retrieving transaction's image!";

        /// <summary>
        /// Failed to retrieve image
        /// </summary>
        public const string GetImage = @"Error occurred during retrieving image!";

        /// <summary>
        /// Failed to retrieve total count of unread message
        /// </summary>
        public const string GetNewMsgCount = @"Error occurred during retrieving total count of unread messages!";

        /// <summary>
        /// Failed to retrieve list of internal users
        /// </summary>
        public const string GetInternalUserList = @"Error occurred during retrieving list of internal users!";

        /// <summary>
        /// Failed to retrieve contact's detail
        /// </summary>
        public const string GetContact = @"Error occurred during retrieving contact!";

        /// <summary>
        /// Failed to retrieve document's detail
        /// </summary>
        public const string GetDocument = @"Error occurred during retrieving document!";

        /// <summary>
        /// Failed to retrieve cover page content
        /// </summary>
        public const string GetCoverPageContent = @"Error occurred during retrieving cover page content!";

        /// <summary>
        /// Failed to retrieve image
        /// </summary>
        public const string GetDocumentImage = @"Error occurred during retrieving document image!";

        /// <summary>
        /// Failed to retrieve list of image
        /// </summary>
        public const string GetImageListByFolder = @"Error occurred during retrieving list of images!";

        /// <summary>
        /// Failed to retrieve list of shared image
        /// </summary>
        public const string GetSharedImageList = @"Error occurred during retrieving list of shared images!";

        /// <summary>
        /// Failed to retrieve user's general setting
        /// </summary>
        public const string GetUserGeneralSetting = @"Error occurred during retrieving user's general setting!";

        /// <summary>
        /// Failed to retrieve user's profile
        /// </summary>
        public const string GetUserContact = @"Error occurred during retrieving user profile!";

        /// <summary>
        /// Failed to retrieve current message history
        /// </summary>
        public const string GetMsgHistory = @"Error occurred during retriving message history!";

        /// <summary>
        /// Failed to retrieve delegation action trails
        /// </summary>
        public const string GetDelgActionTrail = @"Error occurred during retriving delegation's action trail!";

        /// <summary>
        /// Failed to retrieve shared contacts
        /// </summary>
        public const string GetSharedContact = @"Error occurred during retrieving shared contacts!";

        /// <summary>
        /// Failed to retrieve exchange contacts
        /// </summary>
        public const string GetExchangeContact = @"Error occurred during retrieving exchange contacts!";

        /// <summary>
        /// Failed to retrieve user's route setting
        /// </summary>
        public const string GetUserRouteSetting = @"Error occurred during retrieving user's route setting!";

        /// <summary>
        /// Failed to retrieve page count info
        /// </summary>
        public const string GetPageCount = @"Error occurred during retrieving page count info!";

        /// <summary>
        /// Failed to retrieve message content
        /// </summary>
        public const string GetMsgContent = @"Error occurred during retrieving message content!";

        /// <summary>
        /// Failed to retrieve if message is accessible
        /// </summary>
        public const string IsMsgAccessible = @"Error occurred during checking message is accessible!";

        /// <summary>
        /// Failed to get message ownership that affect visibility
        /// </summary>
        public const string GetMsgOwner = @"Error occurred during retrieving message's ownership!";

        /// <summary>
        /// Failed to get delegator
        /// </summary>
        public const string GetDelegator = @"Error occurred during retrieving delgator!";

        /// <summary>
        /// Failed to reset note have passed expire time to continue
        /// </summary>
        public const string ResetPwdExpired = @"Reset password has expired!";

        /// <summary>
        /// Failed to reset note
        /// </summary>
        public const string ResetPwdError = @"Error occured during reset password!";

        /// <summary>
        /// Failed to get user role's default
        /// </summary>
        public const string GetDefaultUserRole = @"Error occurred during retrieving default user role!";

        /// <summary>
        /// Failed to check if current user is allow to upload document
        /// </summary>
        public const string AllowToUploadDoc = @"Error occurred during retrieving user's permission to upload document!";

        /// <summary>
        /// Failed to retrieve user's message folder
        /// </summary>
        public const string GetMsgFolders = @"Error occurred during retrieving user's message folders!";

        /// <summary>
        /// Failed to retrieve user's address books
        /// </summary>
        public const string GetAddrBooks = @"Error occurred during retrieving user's address books!";

        /// <summary>
        /// Failed to retrieve user's document folders
        /// </summary>
        public const string GetDocFolders = @"Error occurred during retrieving user's document folders!";

        /// <summary>
        /// Failed to a list of domain
        /// </summary>
        public const string GetDomainList = @"Error occurred during retrieving list of domains!";

        /// <summary>
        /// Failed to retrieve list of transaction 
        /// </summary>
        public const string GetXsactList = @"Error occurred during retrieving list of transactions!";

        /// <summary>
        /// Failed to retrieve delegator's message folders
        /// </summary>
        public const string GetDelgMsgFolders = @"Error occurred during retrieving delegator's message folders!";

        /// <summary>
        /// Failed to retrieve exchange address book
        /// </summary>
        public const string GetExchAddrBook = @"Error occurred during retrieving exchange address books!";

        /// <summary>
        /// Failed to retrieve list of transmissions
        /// </summary>
        public const string GetXmitList = @"Error occurred during retrieving list of transmissions!";

        /// <summary>
        /// Failed to retrieve list of notification
        /// </summary>
        public const string GetNotifyList = @"Error occurred during retrieving list of notifications!";

        /// <summary>
        /// Failed to retrieve list of document
        /// </summary>
        public const string GetDocumentList = @"Error occurred during retrieving list of documents!";

        /// <summary>
        /// Failed to retrieve list of domain document folders
        /// </summary>
        public const string GetDmnDocFolderList = @"Error occurred during retrieving list of domain document folders!";
        #endregion

        #region Lookup

        /// <summary>
        /// Contact not found
        /// </summary>
        public const string ContactNotFound = @"Contact not found!";

        /// <summary>
        /// Username not found
        /// </summary>
        public const string UsnNotFound = @"User name not found!";

        /// <summary>
        /// Doc not found
        /// </summary>
        public const string DocumentNotFound = @"Document not found!";

        /// <summary>
        /// Doc folder not found
        /// </summary>
        public const string DocumentFolderNotFound = @"Document folder not found!";

        #endregion

        #region Password
        /// <summary>
        /// Failed to retrieve password
        /// </summary>
        public const string RetrievePwd = @"Error in retrieving password!";
        #endregion 

        #region Notifications

        /// <summary>
        /// Message for when the notification format file is missing. This is a regular string, not
        /// verbatim, but it has no escape sequences, so it reads the same either way.
        /// </summary>
        public const string NotificationFormatFileNotExist = "Notification format file does not exists";
        #endregion

    }
}
