/*
 * Declares writes for user accounts and user groups. Groups are created and updated through the
 * User type, like accounts, and group membership is added as a UserGroupEntry and removed by its
 * int entry ID.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BL.IF.Dir
{
    public interface IUserBL
    {
        #region User Account
        void CreateLoginDate();
        /// <summary>
        /// Returns the created User, and takes emailExistCheck as a string, not a bool.
        /// </summary>
        User Create(User obj, string emailExistCheck);
        void Update(User obj, bool isSyncUpdate);
        void Delete(long userID);
        void Move(long userID, long newDomainID);
        /// <summary>
        /// ResetPassword needs no current password, while UpdatePassword requires it.
        /// </summary>
        void ResetPassword(long userID, string newPwd);
        void UpdatePassword(long userID, string currentPwd, string newPwd);
        #endregion

        #region User Group
        long CreateGroup(User obj);
        void UpdateGroup(User obj);
        void DeleteGroup(long groupID);
        void CreateEntryGrp(UserGroupEntry obj);
        void RemoveEntryGrp(int entryID);
        #endregion

        void SetUserMFPSyncID(string username, string mfpSyncID);
        void ApplyToAllUserContact(long userID, string formatFile);
    }
}
