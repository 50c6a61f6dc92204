/*
 * Collects stored procedure names and parameter names for user accounts, passwords, two-factor
 * settings, user groups and their entries, profile lookup by a user list, delegation profiles and
 * assignments, and onboarding records. Each class pairs one procedure under SP_Name with
 * "@x"-prefixed parameter names. Most classes end with pResultID, though the login-date and
 * profile-lookup classes have none, and SP_fxsp_User_Grp_cr adds pResultName. Several create
 * classes place the names of new keys after a blank line, away from the values that describe the
 * record.
 */
namespace FENNOLIN.DL.Lib.SP
{
    /// <summary>
    /// Takes only the user key and defines no result parameter name, so there is nothing to read
    /// back by name through this class.
    /// </summary>
    public static class SP_fxsp_Login_Date_cr
    {
        public static string SP_Name { get { return "fxsp_Login_Date_cr"; } }

        public static string pUserID { get { return "@xUserID"; } }
    }

    /// <summary>
    /// Creating a user yields names for both a new user key and a new address book key, pNewUserID
    /// and pNewAddrBookID, alongside pResultID.
    /// </summary>
    public static class SP_fxsp_User_cr
    {
        public static string SP_Name { get { return "fxsp_User_cr"; } }

        /// <summary>
        /// Input names here carry a "New" prefix, while SP_fxsp_User_upd names the role pRoleID
        /// rather than pNewRoleID.
        /// </summary>
        public static string pNewDomainID { get { return "@xNewDomainID"; } }
        public static string pNewUserName { get { return "@xNewUserName"; } }
        public static string pNewUserPwd { get { return "@xNewUserPwd"; } }
        public static string pNewRoleID { get { return "@xNewRoleID"; } }
        public static string pIsExternalAuth { get { return "@xIsExternalAuth"; } }
        public static string pIsUserActive { get { return "@xIsUserActive"; } }
        public static string pSyncObjectID { get { return "@xSyncObjectID"; } }
        public static string pEmailExistChk { get { return "@xEmailExistChk"; } }
        public static string pSyncUserName { get { return "@xSyncUserName"; } }
        public static string pDesc { get { return "@xDesc"; } }
        /// <summary>
        /// Like pDID in SP_fxsp_Domain_cr, pUID has no counterpart in the other user classes.
        /// </summary>
        public static string pUID { get { return "@xUID"; } }

        public static string pNewUserID { get { return "@xNewUserID"; } }
        public static string pNewAddrBookID { get { return "@xNewAddrBookID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// The update is keyed by pUserID. The three names after the blank line, pNewUserName,
    /// pNewSyncUserName and pIsSyncUpdate, are grouped apart from the flags above.
    /// </summary>
    public static class SP_fxsp_User_upd
    {
        public static string SP_Name { get { return "fxsp_User_upd"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pRoleID { get { return "@xRoleID"; } }
        /// <summary>
        /// Appears only on update. SP_fxsp_User_cr has no matching property, so this setting cannot
        /// be named at creation.
        /// </summary>
        public static string pIsMultipleLogin { get { return "@xIsMultipleLogin"; } }
        public static string pIsExternalAuth { get { return "@xIsExternalAuth"; } }
        public static string pIsUserActive { get { return "@xIsUserActive"; } }
        public static string pDesc { get { return "@xDesc"; } }

        public static string pNewUserName { get { return "@xNewUserName"; } }
        public static string pNewSyncUserName { get { return "@xNewSyncUserName"; } }
        public static string pIsSyncUpdate { get { return "@xIsSyncUpdate"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_User_rmv
    {
        public static string SP_Name { get { return "fxsp_User_rmv"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// The procedure text keeps the capitalised "Mov", where SP_fxsp_Domain_mov uses lower case, so
    /// the string must be copied exactly.
    /// </summary>
    public static class SP_fxsp_User_Mov
    {
        public static string SP_Name { get { return "fxsp_User_Mov"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pMoveToDomainID { get { return "@xMoveToDomainID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Sets a new password from the user key alone, whereas SP_fxsp_UserPwd_upd below also takes
    /// pCurrPwd.
    /// </summary>
    public static class SP_fxsp_UserPwd_rst
    {
        public static string SP_Name { get { return "fxsp_UserPwd_rst"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pNewUserPwd { get { return "@xNewUserPwd"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_UserPwd_upd
    {
        public static string SP_Name { get { return "fxsp_UserPwd_upd"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pCurrPwd { get { return "@xCurrPwd"; } }
        public static string pNewUserPwd { get { return "@xNewUserPwd"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Keyed by pDomainID plus pIncludeSubDomain, with no user key among its parameters, despite
    /// the idusers prefix in the procedure name.
    /// </summary>
    public static class SP_fxsp_idusers_upd_twofactorenabled
    {
        public static string SP_Name { get { return "fxsp_idusers_upd_twofactorenabled"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pTwoFactorEnabled { get { return "@xTwoFactorEnabled"; } }
        public static string pTwoFactorProvider { get { return "@xTwoFactorProvider"; } }
        public static string pIncludeSubDomain { get { return "@xIncludeSubDomain"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// The only class in this file with pResultName next to pResultID. pGroupID follows the blank
    /// line with them.
    /// </summary>
    public static class SP_fxsp_User_Grp_cr
    {
        public static string SP_Name { get { return "fxsp_User_Grp_cr"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pGroupName { get { return "@xGroupName"; } }
        public static string pGroupDesc { get { return "@xGroupDesc"; } }

        public static string pGroupID { get { return "@xGroupID"; } }
        public static string pResultID { get { return "@xResultID"; } }
        public static string pResultName { get { return "@xResultName"; } }
    }

    /// <summary>
    /// Keyed by pGroupID, and also carries pUserID and pDomainID, the same pair the create class
    /// takes.
    /// </summary>
    public static class SP_fxsp_User_Grp_upd
    {
        public static string SP_Name { get { return "fxsp_User_Grp_upd"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pGroupID { get { return "@xGroupID"; } }
        public static string pGroupName { get { return "@xGroupName"; } }
        public static string pGroupDesc { get { return "@xGroupDesc"; } }
        public static string pDomainID { get { return "@xDomainID"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_User_Grp_rmv
    {
        public static string SP_Name { get { return "fxsp_User_Grp_rmv"; } }

        public static string pGroupID { get { return "@xGroupID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_User_Grp_Entry_cr
    {
        public static string SP_Name { get { return "fxsp_User_Grp_Entry_cr"; } }

        public static string pGroupID { get { return "@xGroupID"; } }
        public static string pUserID { get { return "@xUserID"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_User_Grp_Entry_rmv
    {
        public static string SP_Name { get { return "fxsp_User_Grp_Entry_rmv"; } }

        public static string pGrpEntryID { get { return "@xGrpEntryID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_User_Profile_get_byListUserID
    {
        public static string SP_Name { get { return "fxsp_User_Profile_get_byListUserID"; } }

        public static string pListUserID { get { return "@xListUserID"; } }
    }

    public static class SP_fxsp_Delg_Assign_cr
    {
        public static string SP_Name { get { return "fxsp_Delg_Assign_cr"; } }

        public static string pProfileID { get { return "@xProfileID"; } }
        public static string pDelegator { get { return "@xDelegator"; } }
        public static string pDelegatee { get { return "@xDelegatee"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Delg_Assign_rmv
    {
        public static string SP_Name { get { return "fxsp_Delg_Assign_rmv"; } }

        public static string pAssignID { get { return "@xAssignID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Holds one parameter name per setting, from pMoveToTrash through pPersonalFolder. The update
    /// class repeats the same list in the same order, with pProfileID moved to the front as the
    /// key.
    /// </summary>
    public static class SP_fxsp_Delg_Profile_Cfg_cr
    {
        public static string SP_Name { get { return "fxsp_Delg_Profile_Cfg_cr"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pName { get { return "@xName"; } }
        public static string pDesc { get { return "@xDesc"; } }
        public static string pMoveToTrash { get { return "@xMoveToTrash"; } }
        public static string pForwardToUser { get { return "@xForwardToUser"; } }
        public static string pForwardToFax { get { return "@xForwardToFax"; } }
        public static string pPrint { get { return "@xPrint"; } }
        public static string pDownload { get { return "@xDownload"; } }
        public static string pViewImage { get { return "@xViewImage"; } }
        public static string pSend { get { return "@xSend"; } }
        public static string pResendMsg { get { return "@xResendMsg"; } }
        public static string pRetryFailed { get { return "@xRetryFailed"; } }
        public static string pAssign { get { return "@xAssign"; } }
        public static string pDelete { get { return "@xDelete"; } }
        public static string pApproval { get { return "@xApproval"; } }
        public static string pTracking { get { return "@xTracking"; } }
        public static string pPersonalFolder { get { return "@xPersonalFolder"; } }

        public static string pProfileID { get { return "@xProfileID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Delg_Profile_Cfg_upd
    {
        public static string SP_Name { get { return "fxsp_Delg_Profile_Cfg_upd"; } }

        public static string pProfileID { get { return "@xProfileID"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pName { get { return "@xName"; } }
        public static string pDesc { get { return "@xDesc"; } }
        public static string pMoveToTrash { get { return "@xMoveToTrash"; } }
        public static string pForwardToUser { get { return "@xForwardToUser"; } }
        public static string pForwardToFax { get { return "@xForwardToFax"; } }
        public static string pPrint { get { return "@xPrint"; } }
        public static string pDownload { get { return "@xDownload"; } }
        public static string pViewImage { get { return "@xViewImage"; } }
        public static string pSend { get { return "@xSend"; } }
        public static string pResendMsg { get { return "@xResendMsg"; } }
        public static string pRetryFailed { get { return "@xRetryFailed"; } }
        public static string pAssign { get { return "@xAssign"; } }
        public static string pDelete { get { return "@xDelete"; } }
        public static string pApproval { get { return "@xApproval"; } }
        public static string pTracking { get { return "@xTracking"; } }
        public static string pPersonalFolder { get { return "@xPersonalFolder"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Delg_Profile_Cfg_rmv
    {
        public static string SP_Name { get { return "fxsp_Delg_Profile_Cfg_rmv"; } }

        public static string pProfileID { get { return "@xProfileID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Onboarding_cr
    {
        public static string SP_Name { get { return "fxsp_Onboarding_cr"; } }

        public static string pId { get { return "@xId"; } }
        public static string pName { get { return "@xName"; } }
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pDomainName { get { return "@xDomainName"; } }
        public static string pTTL { get { return "@xTTL"; } }
        public static string pDateCreated { get { return "@xDateCreated"; } }
        public static string pLink { get { return "@xLink"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Onboarding_rmv
    {
        public static string SP_Name { get { return "fxsp_Onboarding_rmv"; } }

        public static string pId { get { return "@xId"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }
}
