/*
 * Writes tracking configurations, track dictionaries and dictionary entries to the database, with
 * one stored procedure call for each create, update or delete. Each method fills a
 * DataParameterCollection from the entity or key and runs the procedure through DbUtil.ExecuteSP
 * on _ConnStr. It then reads a result code from an output parameter into the instance field
 * _ResultID. Create methods also copy the new key from a second output parameter onto the passed
 * entity and return it. Failures are logged with LoggerManager.LogError and rethrown, and a
 * positive result code is written to the action trail from the finally block.
 */
#region Using Directives
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using System;
using System.Data;
#endregion
namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// Business Logic class for TrackConfigMessage. 
    /// </summary>
    public class TrackBL : BaseBL, ITrackBL
    {
        #region Constructor

        /// <summary>
        /// Hands the caller's user ID, IP address and connection string to BaseBL; the methods
        /// below use _UserID, _IPAddr and _ConnStr, which this class never assigns, for every
        /// procedure call and log entry.
        /// </summary>
        public TrackBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        #endregion

        #region TrackCfg
        /// <summary>
        /// Inserts a track configuration and returns its new key, which is also stored on
        /// obj.TrackCfgID. DomainID is sent only here, since UpdateConfig has no domain parameter.
        /// If the key output comes back as DBNull, its ToString is empty, so the assignment is
        /// skipped and the method returns whatever TrackCfgID obj already held.
        /// </summary>
        public long CreateConfig(TrackCfg obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pDomainID, obj.DomainID, DbType.Int64));
                // DisplayLabel and CustomFormat are bound as strings of size 255, the same sizes
                // UpdateConfig uses.
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pDisplayLabel, obj.DisplayLabel, DbType.String, 255));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pDataFormat, obj.DataFormat, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pValueMinLen, obj.ValueMinLen, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pValueMaxLen, obj.ValueMaxLen, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pMinLenSet, obj.MinLenSet, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pMaxLenSet, obj.MaxLenSet, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pIsRequired, obj.IsRequired, DbType.Boolean));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pIsActive, obj.IsActive, DbType.Boolean));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pSetDictID, obj.SetDictID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pCustomFormat, obj.CustomFormat, DbType.String, 255));
                // These output slots start as null; after the call pResultID holds the result code
                // and pTrackCfgID holds the new row's key.
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pResultID, null, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Cfg_cr.pTrackCfgID, null, DbType.Int64));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Cfg_cr.SP_Name, prms, _ConnStr);
                // _ResultID is an instance field, so this call's code reaches the finally block
                // and stays set after the method returns.
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Cfg_cr.pResultID].Value);
                // Tests the text form so that a DBNull key, whose ToString is an empty string,
                // leaves obj unchanged instead of reaching Convert.ToInt64, which cannot convert
                // DBNull.
                if (!String.IsNullOrWhiteSpace(prms[SP_fxsp_Msg_Track_Cfg_cr.pTrackCfgID].Value.ToString()))
                {
                    obj.TrackCfgID = Convert.ToInt64(prms[SP_fxsp_Msg_Track_Cfg_cr.pTrackCfgID].Value);
                }
            }
            catch (Exception ex)
            {
                // Throughout this class create failures are logged at ErrorLevel.Low, updates at
                // Medium and deletes at Critical; the bare throw rethrows the same exception with
                // its stack trace intact.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Low);
                throw;
            }
            finally
            {
                // The finally block runs both on success and after the catch rethrows, so an
                // action-trail entry is written whenever _ResultID is above zero, passing the
                // result code, the acting user, an empty string and the record key as text.
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.TrackCfgID.ToString(), _IPAddr);
            }

            return obj.TrackCfgID;
        }

        /// <summary>
        /// Overwrites the configuration identified by obj.TrackCfgID with the entity's values;
        /// unlike CreateConfig it sends no DomainID and returns nothing, leaving the outcome in
        /// _ResultID.
        /// </summary>
        public void UpdateConfig(TrackCfg obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pTrackCfgID, obj.TrackCfgID, DbType.Int64));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pDisplayLabel, obj.DisplayLabel, DbType.String, 255));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pDataFormat, obj.DataFormat, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pValueMinLen, obj.ValueMinLen, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pValueMaxLen, obj.ValueMaxLen, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pMinLenSet, obj.MinLenSet, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pMaxLenSet, obj.MaxLenSet, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pIsRequired, obj.IsRequired, DbType.Boolean));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pIsActive, obj.IsActive, DbType.Boolean));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pSetDictID, obj.SetDictID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pCustomFormat, obj.CustomFormat, DbType.String, 255));
                // Only a result code comes back here, because the key is already known from the
                // input.
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Cfg_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Cfg_upd.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Cfg_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.TrackCfgID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes the configuration with the given key; only that key is sent, and it is also the
        /// text the action trail records.
        /// </summary>
        public void DeleteConfig(long cfgID)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Cfg_rmv.pTrackCfgID, cfgID, DbType.Int64));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Cfg_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Cfg_rmv.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Cfg_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, cfgID.ToString(), _IPAddr);
            }
        }
        #endregion

        #region TrackDict
        /// <summary>
        /// Inserts a track dictionary and returns its new key, also written to obj.DictionaryID,
        /// with the same DBNull handling as CreateConfig. Dictionary keys are 32-bit here while
        /// configuration keys are 64-bit.
        /// </summary>
        public int CreateDict(TrackDict obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                // The dictionary name is bound with size 100, both here and in UpdateDict.
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pDictName, obj.Name, DbType.String, 100));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pDomainID, obj.DomainID, DbType.Int64));
                // The owner comes from obj.UserID, not from the _UserID the instance logs under;
                // UpdateDict sends no user, so the owner is set only here.
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pUserID, obj.UserID, DbType.Int64));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pVisibilityID, obj.VisibilityID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pIsActive, obj.IsActive, DbType.Boolean));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pDictID, null, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_cr.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_cr.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_cr.pResultID].Value);
                if (!String.IsNullOrWhiteSpace(prms[SP_fxsp_Msg_Track_Dict_cr.pDictID].Value.ToString()))
                {
                    obj.DictionaryID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_cr.pDictID].Value);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Low);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.DictionaryID.ToString(), _IPAddr);
            }

            return obj.DictionaryID;
        }

        /// <summary>
        /// Overwrites the name, domain, visibility and active flag of the dictionary identified by
        /// obj.DictionaryID.
        /// </summary>
        public void UpdateDict(TrackDict obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pDictID, obj.DictionaryID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pDictName, obj.Name, DbType.String, 100));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pDomainID, obj.DomainID, DbType.Int64));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pVisibilityID, obj.VisibilityID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pIsActive, obj.IsActive, DbType.Boolean));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_upd.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.DictionaryID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes one dictionary by key and records that key in the action trail when the result
        /// code is positive.
        /// </summary>
        public void DeleteDict(int dictID)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_rmv.pDictID, dictID, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_rmv.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, dictID.ToString(), _IPAddr);
            }
        }
        #endregion

        #region TrackDictValue
        /// <summary>
        /// Adds an entry to the dictionary given by obj.DictID and returns the new entry key, also
        /// stored in obj.DictValueID. The owning dictionary is chosen only here; UpdateDictValue
        /// does not send DictID, so this class cannot move an entry to another dictionary.
        /// </summary>
        public int CreateDictValue(TrackDictValue obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pDictID, obj.DictID, DbType.Int32));
                // EntryName is bound with size 50 and EntryValue with size 100, matching
                // UpdateDictValue.
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pEntryName, obj.EntryName, DbType.String, 50));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pEntryTypeID, obj.EntryTypeID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pEntryValue, obj.EntryValue, DbType.String, 100));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pEntryAutoNumber, obj.EntryAutoNumber, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pIncrementBy, obj.IncrementBy, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pResultID, null, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_Value_cr.pDictValueID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_Value_cr.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_Value_cr.pResultID].Value);
                // The same DBNull guard as in CreateConfig, here converting to a 32-bit key.
                if (!String.IsNullOrWhiteSpace(prms[SP_fxsp_Msg_Track_Dict_Value_cr.pDictValueID].Value.ToString()))
                {
                    obj.DictValueID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_Value_cr.pDictValueID].Value);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Low);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.DictValueID.ToString(), _IPAddr);
            }

            return obj.DictValueID;
        }

        /// <summary>
        /// Rewrites the entry identified by obj.DictValueID; its dictionary is not among the
        /// parameters.
        /// </summary>
        public void UpdateDictValue(TrackDictValue obj)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pDictValueID, obj.DictValueID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pEntryName, obj.EntryName, DbType.String, 50));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pEntryTypeID, obj.EntryTypeID, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pEntryValue, obj.EntryValue, DbType.String, 100));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pEntryAutoNumber, obj.EntryAutoNumber, DbType.Int32));
                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pIncrementBy, obj.IncrementBy, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_Value_upd.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_Value_upd.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_Value_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.DictValueID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes one dictionary entry by its key.
        /// </summary>
        public void DeleteDictValue(int dictValueID)
        {
            try
            {
                DataParameterCollection prms = new DataParameterCollection();

                prms.Add(new InputDataParameter(SP_fxsp_Msg_Track_Dict_Value_rmv.pDictValueID, dictValueID, DbType.Int32));
                prms.Add(new OutputDataParameter(SP_fxsp_Msg_Track_Dict_Value_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Dict_Value_rmv.SP_Name, prms, _ConnStr);
                _ResultID = Convert.ToInt32(prms[SP_fxsp_Msg_Track_Dict_Value_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Configuration, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                if (_ResultID > 0) LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, dictValueID.ToString(), _IPAddr);
            }
        }
        #endregion

    }
}
