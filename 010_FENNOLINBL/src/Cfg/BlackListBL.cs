/*
 * Wraps the stored procedures that create, update and remove three kinds of blacklist records:
 * entries with a dial string, subscriber links, and the lists that own them. Every method follows
 * the same pattern: it fills a DataParameterCollection, runs the procedure through
 * DbUtil.ExecuteSP, and reads back a result code and, for creates, a new ID. Errors are logged and
 * rethrown. Each method's finally block writes an action-trail record whenever the procedure
 * reported a positive result code. That code is kept in the inherited _ResultID field, so each
 * method first resets it to 0.
 */
using System;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using FENNOLIN.DL.Lib.SP;
using System.Data;
using FENNOLIN.BL.IF.Cfg;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// Holds no state of its own: the connection string, user ID and IP address used by every
    /// method come from BaseBL, filled in through the constructor.
    /// </summary>
    public class BlackListBL : BaseBL, IBlackListBL
    {
        /// <summary>
        /// The user ID and IP address given here are the ones recorded in every action-trail row
        /// this instance writes.
        /// </summary>
        public BlackListBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Returns the ID reported by the procedure, or 0 if none came back. On a positive ID it
        /// also stores that ID in obj.BLeID, so the caller's object then holds the new key.
        /// </summary>
        public long CreateEntry(BlackListEntry obj)
        {
            long id = 0;
            // _ResultID is instance state shared by all methods. Without this reset, a positive
            // code left by an earlier call would make the finally block log a trail for a call
            // that failed before the procedure ran.
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLE_cr.pBLpID, obj.BLpID, DbType.Int64));
                // The dial string is sent as a string parameter of size 25, the same size the
                // other procedures here use for their approval string.
                pars.Add(new InputDataParameter(SP_fxsp_BLE_cr.pDialString, obj.DialString, DbType.String, 25));
                pars.Add(new InputDataParameter(SP_fxsp_BLE_cr.pIsActive, obj.IsActive, DbType.Boolean));
                // Both outputs start as null; the procedure fills them, and they are read back
                // through the same collection by parameter name.
                pars.Add(new OutputDataParameter(SP_fxsp_BLE_cr.pBLeID, null, DbType.Int64));
                pars.Add(new OutputDataParameter(SP_fxsp_BLE_cr.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_BLE_cr.SP_Name, pars, _ConnStr);
                // The result code is read before the ID. If converting the ID throws, the finally
                // block still sees a positive code and writes the trail, with id still 0.
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLE_cr.pResultID].Value);
                // A blank value, such as DBNull, whose ToString is empty, leaves id at 0. A
                // returned 42 gives "42", so id becomes 42.
                if (!string.IsNullOrWhiteSpace(pars[SP_fxsp_BLE_cr.pBLeID].Value.ToString()))
                {
                    id = Convert.ToInt64(pars[SP_fxsp_BLE_cr.pBLeID].Value);
                }
                // A zero or negative ID is returned as it is but never copied onto obj, so BLeID
                // keeps its earlier value.
                if (id > 0)
                {
                    obj.BLeID = id;
                }
                return id;
            }
            catch (Exception ex)
            {
                // Logged under the BlackList group with the Create level before the exception is
                // rethrown unchanged.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackList, ErrorLevel.Create);
                throw;
            }
            finally
            {
                // The trail is written only for a positive result code, whether the method
                // returned normally or threw after the code was read.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, id.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Identifies the row by obj.BLeID and overwrites its dial string and active flag. Nothing
        /// is returned; the outcome is only visible through _ResultID and the trail.
        /// </summary>
        public void UpdateEntry(BlackListEntry obj)
        {
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLE_upd.pBLeID, obj.BLeID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLE_upd.pDialString, obj.DialString, DbType.String, 25));
                pars.Add(new InputDataParameter(SP_fxsp_BLE_upd.pIsActive, obj.IsActive, DbType.Boolean));
                pars.Add(new OutputDataParameter(SP_fxsp_BLE_upd.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_BLE_upd.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLE_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackList, ErrorLevel.Update);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The trail key is the entry ID taken from obj, since an update produces no
                    // new ID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.BLeID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes the entry whose ID is given. It has the same reset, log and trail steps as the
        /// update.
        /// </summary>
        public void DeleteEntry(long bleID)
        {
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLE_rmv.pBLeID, bleID, DbType.Int64));
                // A fixed literal is sent as the approval parameter with each removal; each
                // removal procedure here receives its own literal.
                pars.Add(new InputDataParameter(SP_fxsp_BLE_rmv.pApproveSign, "gartevio07BLErmv3752", DbType.String, 25));
                pars.Add(new OutputDataParameter(SP_fxsp_BLE_rmv.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_BLE_rmv.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLE_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackList, ErrorLevel.Delete);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, bleID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Links a subscriber to the list named by obj.BLpID and returns the new link ID, or 0 when
        /// the ID comes back blank. Unlike CreateEntry, it does not write the ID back onto obj.
        /// </summary>
        public long CreateBLSubs(BlackListSub obj)
        {
            long id = 0;
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLS_cr.pBLpID, obj.BLpID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLS_cr.pSubscriberID, obj.SubscriberID, DbType.Int64));
                // The subscriber type and term are sent as strings of size 2, not as numbers.
                pars.Add(new InputDataParameter(SP_fxsp_BLS_cr.pSubscriberTypeID, obj.SubscriberTypeID, DbType.String, 2));
                pars.Add(new InputDataParameter(SP_fxsp_BLS_cr.pSubscriberTermID, obj.SubscriberTermID, DbType.String, 2));
                pars.Add(new InputDataParameter(SP_fxsp_BLS_cr.pIsActive, obj.IsActive, DbType.Boolean));
                pars.Add(new OutputDataParameter(SP_fxsp_BLS_cr.pBLsID, null, DbType.Int64));
                pars.Add(new OutputDataParameter(SP_fxsp_BLS_cr.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_BLS_cr.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLS_cr.pResultID].Value);
                if (!string.IsNullOrWhiteSpace(pars[SP_fxsp_BLS_cr.pBLsID].Value.ToString()))
                {
                    id = Convert.ToInt64(pars[SP_fxsp_BLS_cr.pBLsID].Value);
                }
                return id;
            }
            catch (Exception ex)
            {
                // Failures here are logged under the BlackListPub group with the DataUsage level,
                // not under the BlackList group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackListPub, ErrorLevel.DataUsage);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, id.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes one subscriber link by its ID, passing this procedure's own approval literal.
        /// </summary>
        public void DeleteBLSubs(long blsID)
        {
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLS_rmv.pBLsID, blsID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLS_rmv.pApproveSign, "gartevio07BLSrmv5318", DbType.String, 25));
                pars.Add(new OutputDataParameter(SP_fxsp_BLS_rmv.pResultID, null, DbType.Int32));
                DbUtil.ExecuteSP(SP_fxsp_BLS_rmv.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLS_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged with the Unsubscribe level under the BlackListPub group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackListPub, ErrorLevel.Unsubscribe);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, blsID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Creates a list and returns its new ID, or 0 when the ID comes back blank. The ID is not
        /// copied onto obj.
        /// </summary>
        public long CreateBLPub(BlackListPub obj)
        {
            long id = 0;
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLP_cr.pCreatorID, obj.CreatorID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_cr.pName, obj.Name, DbType.String, 100));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_cr.pDesc, obj.Desc, DbType.String, 100));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_cr.pIsActive, obj.IsActive, DbType.Boolean));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_cr.pMsgTypeID, obj.MsgTypeID, DbType.Int32));
                pars.Add(new OutputDataParameter(SP_fxsp_BLP_cr.pBLpID, null, DbType.Int64));
                pars.Add(new OutputDataParameter(SP_fxsp_BLP_cr.pResultID, null, DbType.Int64));
                DbUtil.ExecuteSP(SP_fxsp_BLP_cr.SP_Name, pars, _ConnStr);
                // The result output is declared Int64 here but converted with Convert.ToInt32. A
                // value outside Int32 range throws OverflowException, which lands in the catch
                // below with _ResultID still 0, so no trail is written.
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLP_cr.pResultID].Value);
                if (!string.IsNullOrWhiteSpace(pars[SP_fxsp_BLP_cr.pBLpID].Value.ToString()))
                {
                    id = Convert.ToInt64(pars[SP_fxsp_BLP_cr.pBLpID].Value);
                }
                return id;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackListPub, ErrorLevel.Create);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, id.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Rewrites the name, description, active flag and message type of the list with ID
        /// obj.BLpID. Name and description are sent with size 100.
        /// </summary>
        public void UpdateBLPub(BlackListPub obj)
        {
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLP_upd.pBLpID, obj.BLpID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_upd.pName, obj.Name, DbType.String, 100));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_upd.pDesc, obj.Desc, DbType.String, 100));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_upd.pIsActive, obj.IsActive, DbType.Boolean));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_upd.pMsgTypeID, obj.MsgTypeID, DbType.Int32));
                pars.Add(new OutputDataParameter(SP_fxsp_BLP_upd.pResultID, null, DbType.Int64));
                DbUtil.ExecuteSP(SP_fxsp_BLP_upd.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLP_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackListPub, ErrorLevel.Update);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.BLpID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes a list by ID with its own approval literal. What happens to entries or
        /// subscriber links still tied to that list is left to the procedure.
        /// </summary>
        public void DeleteBLPub(long blpID)
        {
            _ResultID = 0;
            try
            {
                DataParameterCollection pars = new DataParameterCollection();
                pars.Add(new InputDataParameter(SP_fxsp_BLP_rmv.pBLpID, blpID, DbType.Int64));
                pars.Add(new InputDataParameter(SP_fxsp_BLP_rmv.pApproveSign, "gartevio07BLPrmv8026", DbType.String, 25));
                pars.Add(new OutputDataParameter(SP_fxsp_BLP_rmv.pResultID, null, DbType.Int64));
                DbUtil.ExecuteSP(SP_fxsp_BLP_rmv.SP_Name, pars, _ConnStr);
                _ResultID = Convert.ToInt32(pars[SP_fxsp_BLP_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BlackListPub, ErrorLevel.Delete);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The trail records the removed list's ID that was passed in, because the
                    // procedure returns only a result code.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, blpID.ToString(), _IPAddr);
                }
            }
        }
    }
}
