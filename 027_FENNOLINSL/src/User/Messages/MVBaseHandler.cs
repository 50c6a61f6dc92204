using FENNOLIN.Entity.Uti;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// Common service for displaying message details, microxsact, attempt and notification details histories
    /// </summary>
    public abstract class MVBaseHandler<T> where T : MessageViewer.BaseModel
    {
        /// <summary>
        /// Authenticated user id
        /// </summary>
        protected long _authUserId;

        /// <summary>
        /// Current Message ID
        /// </summary>
        protected long _msgID;

        /// <summary>
        /// Archived Message Group ID
        /// </summary>
        protected long _mid;

        /// <summary>
        /// User Message Object ID
        /// </summary>
        protected long _userMsgID;

        /// <summary>
        /// Delegatee ID
        /// </summary>
        protected long _delgID;

        /// <summary>
        /// Delegation Proceed
        /// </summary>
        protected int _delgPro;

        /// <summary>
        /// Current folder ID
        /// </summary>
        protected int _folderID;

        /// <summary>
        /// Approval Request
        /// </summary>
        protected long _appReqID;

        /// <summary>
        /// Transaction Record Count
        /// </summary>
        protected int _trackRecCount;

        /// <summary>
        /// Message Type
        /// </summary>
        protected int _msgType;

        /// <summary>
        /// _msgID is always overwritten. FolderID falls back to 0 when it is empty or not an int.
        /// The other IDs are assigned only when present, so a request that omits them keeps
        /// whatever values this instance already held.
        /// </summary>
        public void InitData(T request)
        {
            _msgID = request.ID.ConvertToInt64();
            if (!string.IsNullOrEmpty(request.FolderID) && int.TryParse(request.FolderID, out int fid))
            {
                _folderID = fid;
            }
            else
            {
                _folderID = 0;
            }

            if (!string.IsNullOrEmpty(request.UserMsgID))
            {
                _userMsgID = request.UserMsgID.ConvertToInt64();
            }

            if (!string.IsNullOrEmpty(request.DelgID))
            {
                _delgID = request.DelgID.ConvertToInt64();
            }

            if (!string.IsNullOrEmpty(request.DelgPro))
            {
                _delgPro = request.DelgPro.ConvertToInt();
            }

            if (!string.IsNullOrEmpty(request.AppReqID))
            {
                _appReqID = request.AppReqID.ConvertToInt64();
            }
        }
    }
}
