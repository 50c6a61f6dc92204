/*
 * Persists fax agents, their channels, channel groups, dialing rules, licensing and queue state.
 * It turns entity fields or arguments into a DataParameterCollection and hands it, with the
 * connection string from the base class, to DbUtil as either a stored procedure or inline SQL
 * text. Several write methods follow one shape: build input parameters with fixed string sizes,
 * execute, read an output result ID into the shared _ResultID field, then in a finally block
 * record an action trail only when that ID is positive. Every method that catches an exception
 * logs it through LoggerManager with a method-specific error group and level, then rethrows it
 * unchanged, so callers still see the failure. The queue helpers read and update the fxtb_queue_2
 * table directly with text queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FENNOLIN.Entity.Fax;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Log;
using FENNOLIN.BL.IF.Fax;

namespace FENNOLIN.BL.Fax
{
    /// <summary>
    /// Instances carry the acting user ID, client IP address and connection string through BaseBL.
    /// The user ID and IP go into every action-trail entry written here. Each method that reads a
    /// result output overwrites _ResultID, so all calls made on one instance share that value.
    /// </summary>
    public class FaxAgentBL : BaseBL, IFaxAgentBL
    {
        /// <summary>
        /// Holds nothing of its own. All three values go to BaseBL, whose _UserID, _IPAddr and
        /// _ConnStr the methods below read.
        /// </summary>
        public FaxAgentBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {

        }

        /// <summary>
        /// Inserts a new agent through the fxsp_Agent_cr procedure and returns its new ID, or -1
        /// when the procedure reports -1 in its result output. On success the new ID is also
        /// written into obj.AgentID, so the caller's object is updated in place.
        /// </summary>
        public int CreateAgent(FaxAgent obj)
        {
            try
            {
                // Each string size is the width handed to the provider, for example 25 characters
                // for ServerIP, 500 for PLK and 5 for ServerPort, which travels as a string.
                // AgentID and ResultID are output-only and start as null.
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_cr.pServerIP                         , obj.ServerIP                  , System.Data.DbType.String                   , 25 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pServerName                       , obj.ServerName                , System.Data.DbType.String                   , 256 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pServerLabel                      , obj.ServerLabel               , System.Data.DbType.String                   ,256 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pCountryCode                      , obj.CountryCode               , System.Data.DbType.String                   ,5 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pAreaCode                         , obj.AreaCode                  , System.Data.DbType.String                   ,5 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pFaxDriverType                    , obj.FaxDriverType             , System.Data.DbType.String                   ,255 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pPLK                              , obj.PLK                       , System.Data.DbType.String                   ,500 ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pEFDR                             , obj.EFDR                      , System.Data.DbType.Boolean                  ),
                    new InputDataParameter(SP_fxsp_Agent_cr.pServerPort                       , obj.ServerPort                , System.Data.DbType.String                 ,5 ),

                    new OutputDataParameter(SP_fxsp_Agent_cr.pAgentID                         , null                          , System.Data.DbType.Int32                    ),
                    new OutputDataParameter(SP_fxsp_Agent_cr.pResultID                        , null                          , System.Data.DbType.Int32                    )
                };

                // The procedure fills both output parameters, which are read from pc only after
                // this call returns.
                DbUtil.ExecuteSP(SP_fxsp_Agent_cr.SP_Name, pc, this._ConnStr);

                // Convert.ToInt32 turns the boxed output value into an int. The result is kept in
                // the base-class field _ResultID so that the finally block can see it.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_cr.pResultID].Value);

                // A result of -1 returns -1 at once without touching obj.AgentID. The finally
                // block still runs but writes no trail, because -1 is not positive.
                if (this._ResultID == -1)
                {
                    return -1;
                }

                // An output left as DBNull becomes an empty string here. In that case obj.AgentID
                // keeps whatever value it had, and that value is what the method returns.
                if (!string.IsNullOrWhiteSpace(pc[SP_fxsp_Agent_cr.pAgentID].Value.ToString()))
                {
                    obj.AgentID = Convert.ToInt32(pc[SP_fxsp_Agent_cr.pAgentID].Value);
                }
            }
            catch (Exception ex)
            {
                // Logged as Fatal under the FaxAgent group. A bare throw keeps the original stack
                // trace.
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Fatal);
                throw;
            }
            finally
            {
                // Runs after success, after the -1 return and after an exception alike. Only a
                // positive result ID produces an action-trail entry, keyed by that ID, with the
                // agent ID as the recorded value.
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, obj.AgentID.ToString(), this._IPAddr);
                }
            }

            return obj.AgentID;
        }

        /// <summary>
        /// Pushes an agent's periodic status to fxsp_Agent_Intv_upd: active channel count,
        /// utilization and the separate isStarted flag. No result output is requested, so _ResultID
        /// is left alone and no action trail is recorded. Errors are logged as Serious.
        /// </summary>
        public void UpdateAgentIntv(FaxAgent obj, bool isStarted)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Intv_upd.pAgentID                         , obj.AgentID                     , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_Agent_Intv_upd.pActiveChannels                  , obj.ActiveChannels              , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_Agent_Intv_upd.pUtilization                     , obj.Utilization                 , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_Agent_Intv_upd.pIsStarted                       , isStarted                       , System.Data.DbType.Boolean                  )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Intv_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Updates the agent's profile: label, country and area codes, IP address and the fax
        /// pooling switch. ServerName, driver type, PLK, EFDR and port are not part of this update.
        /// </summary>
        public void UpdateAgentNorm(FaxAgent obj)
        {
            try
            {
                DataParameterCollection pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pAgentID                        , obj.AgentID                       , System.Data.DbType.Int32                      ),
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pServerLabel                    , obj.ServerLabel                   , System.Data.DbType.String                     ,256),
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pCountryCode                    , obj.CountryCode                   , System.Data.DbType.String                     ,5),
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pAreaCode                       , obj.AreaCode                      , System.Data.DbType.String                     ,5),
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pServerIP                       , obj.ServerIP                      , System.Data.DbType.String                     ,25),
                    new InputDataParameter(SP_fxsp_Agent_Norm_upd.pIsFaxPoolingOn                 , obj.IsFaxPoolingOn                , System.Data.DbType.Boolean                      ),
                    new OutputDataParameter(SP_fxsp_Agent_Norm_upd.pResultID                      , null                              , System.Data.DbType.Int32                      )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Norm_upd.SP_Name, pc, this._ConnStr);

                // This result output decides, in the finally block, whether an action trail is
                // written for obj.AgentID.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_Norm_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Serious);
                throw;
            }
            finally
            {
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, obj.AgentID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Saves the agent's configuration path and service path, each sent as a string of up to
        /// 255 characters. Like UpdateAgentIntv, it reads no result and writes no action trail.
        /// </summary>
        public void UpdateAgentConfig(FaxAgent obj)
        {
            try
            {
                DataParameterCollection pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Cfg_upd.pAgentID                        , obj.AgentID                       , System.Data.DbType.Int32                      ),
                    new InputDataParameter(SP_fxsp_Agent_Cfg_upd.pConfigurationPath              , obj.ConfigurationPath             , System.Data.DbType.String                     ,255),
                    new InputDataParameter(SP_fxsp_Agent_Cfg_upd.pServicePath                    , obj.ServicePath                   , System.Data.DbType.String                     , 255)
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Cfg_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Removes the agent with the given ID through fxsp_Agent_rmv. The ID arrives as a plain
        /// int rather than an entity, and the same int is what the action trail records when the
        /// result output is positive. Errors are logged at Medium level.
        /// </summary>
        public void DeleteAgent(int agentID)
        {
            try
            {
                DataParameterCollection pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_rmv.pAgentID                                 , agentID                            , System.Data.DbType.Int32                  ),
                    new OutputDataParameter(SP_fxsp_Agent_rmv.pResultID                               , null                               , System.Data.DbType.Int32                  )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_rmv.SP_Name, pc, this._ConnStr);

                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, agentID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends the agent ID and licensed port count to fxsp_Agent_Channel_Lic_chk with no output
        /// parameter. The caller therefore gets nothing back except through an exception, which is
        /// logged as Critical before being rethrown.
        /// </summary>
        public void LicenseCheck(int agentID, int licPortCount)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Channel_Lic_chk.pAgentID               , agentID                 , System.Data.DbType.Int32          ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Lic_chk.pLicPortCount          , licPortCount            , System.Data.DbType.Int32          )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Lic_chk.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxAgent, ErrorLevel.Critical);
                throw;
            }
        }

        /// <summary>
        /// Registers channels for one module of an agent, passing the module number as text of up
        /// to 125 characters and the port count as an int. Errors are filed under the ChannelAgent
        /// group at Fatal level, not under the FaxAgent group used by the agent methods above.
        /// </summary>
        public void CreateChannel(int agentID, string moduleNo, int portCount)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Channel_cr.pAgentID                  , agentID               , System.Data.DbType.Int32                      ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_cr.pModuleNo                 , moduleNo              , System.Data.DbType.String                     ,125),
                    new InputDataParameter(SP_fxsp_Agent_Channel_cr.pPortCount                , portCount             , System.Data.DbType.Int32                      )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_cr.SP_Name, pc, this._ConnStr);                
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Fatal);
                throw;
            }
        }

        /// <summary>
        /// Reports the live state of one port, identified by agent ID, module number and port
        /// number rather than by channel ID. The state covers remote CSID, connect speed and time,
        /// current page, port status text and the active flag.
        /// </summary>
        public void UpdateChannelIntv(FaxChannel obj)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pAgentID              , obj.AgentID             , System.Data.DbType.Int32           ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pModuleNo             , obj.ModuleNo            , System.Data.DbType.String          ,125),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pPortNo               , obj.PortNo              , System.Data.DbType.Int32           ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pRemoteCSID           , obj.RemoteCSID          , System.Data.DbType.String          ,50),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pConnectSpeed         , obj.ConnectSpeed        , System.Data.DbType.Int32           ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pConnectTime          , obj.ConnectTime         , System.Data.DbType.Int32           ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pCurrentPage          , obj.CurrentPage         , System.Data.DbType.Int32           ),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pPortStatus           , obj.PortStatus          , System.Data.DbType.String          ,50),
                    new InputDataParameter(SP_fxsp_Agent_Channel_Intv_upd.pIsActive             , obj.IsActive            , System.Data.DbType.Boolean         )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_Channel_Intv_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Saves one channel's answering, dialing, header, tone and greeting settings, keyed by
        /// both ChannelID and AgentID. isUpdateAll is passed through unchanged; how it widens the
        /// update is up to fxsp_AgtCh_Config_upd, not this method.
        /// </summary>
        public void UpdateChannelConfig(FaxChannel obj, bool isUpdateAll)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pChannelID                         , obj.ChannelID                    , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pAgentID                           , obj.AgentID                      , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pAnswerRings                       , obj.AnswerRings                  , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pDialTimeOut                       , obj.DialTimeOut                  , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pHeaderStyle                       , obj.HeaderStyle                  , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pLocalCSID                         , obj.LocalCSID                    , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pToneDetectDigits                          , obj.ToneDetectDigits                     , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pToneWaitTimeOut                          , obj.ToneWaitTimeOut                     , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pGreetingType                      , obj.GreetingType                 , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pGreetingWavFile                   , obj.GreetingWavFile              , System.Data.DbType.String                  ,255),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pHeaderCustomStr                   , obj.HeaderCustomStr              , System.Data.DbType.String                  ,255),
                    new InputDataParameter(SP_fxsp_AgtCh_Config_upd.pIsUpdateAll                       , isUpdateAll                      , System.Data.DbType.Boolean                 )
                };

                DbUtil.ExecuteSP(SP_fxsp_AgtCh_Config_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Saves the four on/off permissions of a channel: enabled, send, receive and tone
        /// detection. It uses the same ChannelID/AgentID key and isUpdateAll pass-through as
        /// UpdateChannelConfig, and it also reads no result.
        /// </summary>
        public void UpdateChannelPermission(FaxChannel obj, bool isUpdateAll)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pChannelID                      , obj.ChannelID                , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pAgentID                        , obj.AgentID                  , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pEnabled                        , obj.Enabled                  , System.Data.DbType.Boolean                 ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pSendEnabled                    , obj.SendEnabled              , System.Data.DbType.Boolean                 ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pReceiveEnabled                 , obj.ReceiveEnabled           , System.Data.DbType.Boolean                 ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pToneDetectEnabled              , obj.ToneDetectEnabled        , System.Data.DbType.Boolean                 ),
                    new InputDataParameter(SP_fxsp_AgtCh_Permission_upd.pIsUpdateAll                    , isUpdateAll                  , System.Data.DbType.Boolean                 )
                };

                DbUtil.ExecuteSP(SP_fxsp_AgtCh_Permission_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Writes the eight dialing prefixes and suffixes (international, domestic, custom and raw)
        /// for one agent, each capped at 50 characters. Entity properties such as
        /// DomesticDialPrefix and CustomDialPrefix feed parameters named pDomsDialPrefix and
        /// pCustomlDialPrefix, so names differ between the two sides. Errors are filed under
        /// ChannelAgent.
        /// </summary>
        public void UpdateDialRule(Entity.Fax.DialingRule obj)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pAgentID                         , obj.AgentID                      , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pIntlDialPrefix                  , obj.IntlDialPrefix               , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pDomsDialPrefix                  , obj.DomesticDialPrefix           , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pCustomlDialPrefix               , obj.CustomDialPrefix             , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pRawDialPrefix                   , obj.RawDialPrefix                , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pIntlDialSuffix                  , obj.IntlDialSuffix               , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pDomsDialSuffix                  , obj.DomesticDialSuffix           , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pCustomlDialSuffix               , obj.CustomDialSuffix             , System.Data.DbType.String                  ,50),
                    new InputDataParameter(SP_fxsp_Agent_DialRule_upd.pRawDialSuffix                   , obj.RawDialSuffix                , System.Data.DbType.String                  ,50)
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_DialRule_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Puts one channel into a channel group. The signature takes the group ID first and the
        /// channel ID second, while the parameter list binds the channel first, so callers must
        /// follow the signature's order.
        /// </summary>
        public void AssignChannelGroup(int channelGrpID, int channelID)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_upd.pChannelID                     , channelID                        , System.Data.DbType.Int32                   ),
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_upd.pChannelGrpID                  , channelGrpID                     , System.Data.DbType.Int32                   )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_ChannelGrp_upd.SP_Name, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Makes messages that are held for an agent pickable again. It first selects every
        /// xMsgTransmitID with xPickable = 0 for the agent, then updates those rows one ID at a
        /// time, setting xPickable to 1 and clearing xPickedDate. A msgAge of 0 resets all held
        /// messages; any other msgAge adds an age filter.
        /// </summary>
        public void ResetChannel(string ID, int msgAge)
        {
            // {0} is filled per selected row with the transmit ID read by the select. ROWLOCK asks
            // SQL Server to take row-level locks for each update.
            string Sql_Update_String = @"UPDATE dbo.fxtb_Queue_2 WITH (ROWLOCK) 
                     SET xPickable = 1 
                           ,xPickedDate = NULL 
                     WHERE xMsgTransmitID = {0}";

            var strQuery = String.Empty;

            // The agent ID is bound as a string parameter, while msgAge is formatted into the SQL
            // text as a number.
            var queryParams = new DataParameterCollection
            {
                new InputDataParameter("@AgentID", ID, System.Data.DbType.String)
            };

            // For example, msgAge 30 adds DATEDIFF(minute, xCrDate, GETUTCDATE()) > 30. A row
            // whose creation time is 31 minute boundaries behind the current UTC time is reset;
            // one 30 behind is not. A negative msgAge also takes the else branch.
            if (msgAge == 0)
            {
                strQuery = "select xMsgTransmitID from dbo.fxtb_queue_2 where xPickable = 0 and xAgentID= @AgentID";
            }
            else
            {
                strQuery = String.Format("select xMsgTransmitID from dbo.fxtb_queue_2 where xPickable = 0 and xAgentID= @AgentID and DATEDIFF(minute, xCrDate, GETUTCDATE()) > {0}", msgAge);
            }

            try
            {
                // Only the select and the per-row updates sit inside the try. Failures there are
                // logged at Low level and rethrown.
                IEnumerable<dynamic> row = DbUtil.Query(strQuery, queryParams, System.Data.CommandType.Text, this._ConnStr);

                foreach (var r in row)
                {
                    // The update string is built per row and sent with no parameters, so the
                    // transmit ID appears literally in the SQL. Each row costs one separate
                    // command.
                    string updateSql = String.Format(Sql_Update_String, r.xMsgTransmitID);
                    DbUtil.ExecuteQueryOnly(updateSql, null, this._ConnStr);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Low);
                throw;
            }
        }

        /// <summary>
        /// Counts messages waiting to be picked (xPickable = 1) for an agent, optionally narrowed
        /// to one port, and returns the total. For example, agentID "5" with channelNo "2" counts
        /// rows for agent 5 on port 2, while a null or empty channelNo counts across all ports of
        /// agent 5.
        /// </summary>
        public int GetQueueCount(string agentID, string channelNo)
        {
            var _count = 0;

            // NOLOCK lets the count read the queue table without taking shared locks.
            var Sql_String = @"select count ([xMsgTransmitID]) as total from fxtb_queue_2 with (NOLOCK) where xPickable = 1 and xAgentID = @AgentID and xPortNo = @PortNo";

            // @PortNo stays in the collection even when the port filter is dropped below; the
            // shorter query simply does not reference it.
            var queryParams = new DataParameterCollection
            {
                new InputDataParameter("@AgentID", agentID, System.Data.DbType.String),
                new InputDataParameter("@PortNo", channelNo, System.Data.DbType.String)
            };

            if (String.IsNullOrEmpty(channelNo))
            {
                Sql_String = @"select count ([xMsgTransmitID]) as total from fxtb_queue_2 with (NOLOCK) where xPickable = 1 and xAgentID = @AgentID";
            }

            try
            {
                // COUNT yields one row, so SingleOrDefault returns it and row.total holds the
                // count, read as an int. An agent with no waiting messages gives 0.
                dynamic row = DbUtil.Query(Sql_String, queryParams, System.Data.CommandType.Text, this._ConnStr).SingleOrDefault();

                _count = (int)row.total;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.ChannelAgent, ErrorLevel.Critical);
                throw;
            }

            return _count;
        }

        /// <summary>
        /// Creates a channel group for an agent, writes its new ID into obj.ChannelGrpID and
        /// returns that ID. Unlike CreateAgent there is no early -1 return: the method returns
        /// obj.ChannelGrpID whatever the result output holds.
        /// </summary>
        public int CreateChannelGroup(FaxChannelGroup obj)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_cr.pAgentID         , obj.AgentID           , System.Data.DbType.Int32      ),
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_cr.pChannelGrpName  , obj.ChannelGrpName    , System.Data.DbType.String     , 100       ),
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_cr.pChannelGrpDesc  , obj.ChannelGrpDesc    , System.Data.DbType.String     , 100       ),

                    new OutputDataParameter(SP_fxsp_Agent_ChannelGrp_cr.pResultID       , null                  , System.Data.DbType.Int32      ),
                    new OutputDataParameter(SP_fxsp_Agent_ChannelGrp_cr.pChannelGrpID   , null                  , System.Data.DbType.Int32      )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_ChannelGrp_cr.SP_Name, pc, this._ConnStr);

                // Get Result ID.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_ChannelGrp_cr.pResultID].Value);

                // A DBNull output becomes an empty string here, which skips the assignment and
                // leaves the previous ChannelGrpID in place.
                if (!string.IsNullOrWhiteSpace(pc[SP_fxsp_Agent_ChannelGrp_cr.pChannelGrpID].Value.ToString()))
                {
                    obj.ChannelGrpID = Convert.ToInt32(pc[SP_fxsp_Agent_ChannelGrp_cr.pChannelGrpID].Value);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxChannelGroup, ErrorLevel.Fatal);
                throw;
            }
            finally
            {
                // The trail records the group ID, and only when the result output is positive.
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, obj.ChannelGrpID.ToString(), this._IPAddr);
                }
            }

            return obj.ChannelGrpID;
        }

        /// <summary>
        /// Updates only the description of an existing group ID; the group name and agent are not
        /// sent. A positive result output leads to an action trail keyed by the group ID.
        /// </summary>
        public void UpdateChannelGroup(FaxChannelGroup obj)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_Profile_upd.pChannelGrpID        , obj.ChannelGrpID       , System.Data.DbType.Int32       ),
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_Profile_upd.pChannelGrpDesc      , obj.ChannelGrpDesc     , System.Data.DbType.String      , 100),
                    new OutputDataParameter(SP_fxsp_Agent_ChannelGrp_Profile_upd.pResultID           , null                   , System.Data.DbType.Int32       ),
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_ChannelGrp_Profile_upd.SP_Name, pc, this._ConnStr);

                // Get Result ID.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_ChannelGrp_Profile_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxChannelGroup, ErrorLevel.Serious);
                throw;
            }
            finally
            {
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, obj.ChannelGrpID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes a channel group by ID through fxsp_Agent_ChannelGrp_rmv. It records a trail for
        /// that ID when the result output is positive, and logs errors at Medium level.
        /// </summary>
        public void DeleteChannelGroup(int channelGrpID)
        {
            try
            {
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Agent_ChannelGrp_rmv.pChannelGrpID                   , channelGrpID                          , System.Data.DbType.Int32                  ),
                    new OutputDataParameter(SP_fxsp_Agent_ChannelGrp_rmv.pResultID                      , null                                  , System.Data.DbType.Int32                  )
                };

                DbUtil.ExecuteSP(SP_fxsp_Agent_ChannelGrp_rmv.SP_Name, pc, this._ConnStr);

                // Get Result ID.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_Agent_ChannelGrp_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxChannelGroup, ErrorLevel.Medium);
                throw;
            }
            finally
            {
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, channelGrpID.ToString(), this._IPAddr);
                }
            }
        }
        // end of Channel Group


        public void CreatePresetAgent(long msgID, int seq, int agentID, int presetType, int presetValue)
        {
            try
            {
                // Inserts one preset row for a message through inline SQL from
                // Sql_Preset_Agent_Insert. The message ID is bound as a 64-bit value, the sequence
                // as Int16 and the preset type as a single byte, though the method takes the last
                // two as int. No result is read and no trail is written; errors are logged under
                // FaxMsg at Fatal level.
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Preset_Agent_Insert.pMessageID                , msgID             , System.Data.DbType.Int64      ),
                    new InputDataParameter(Sql_Preset_Agent_Insert.pSeq                      , seq               , System.Data.DbType.Int16      ),
                    new InputDataParameter(Sql_Preset_Agent_Insert.pAgentID                  , agentID           , System.Data.DbType.Int32      ),
                    new InputDataParameter(Sql_Preset_Agent_Insert.pType                     , presetType        , System.Data.DbType.Byte       ),
                    new InputDataParameter(Sql_Preset_Agent_Insert.pValue                    , presetValue       , System.Data.DbType.Int32      )
                };

                DbUtil.ExecuteQueryOnly(Sql_Preset_Agent_Insert.Sql_Insert, pc, this._ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.FaxMsg, ErrorLevel.Fatal);
                throw;
            }
        }

        /// <summary>
        /// Assign Licensed Channel
        /// </summary>
        /// <param name="licChannelList"></param>
        public void AssignLicChannelList(List<LicChannel> licChannelList)
        {
            // One parameter collection is created up front with null values and reused for every
            // channel. Each iteration overwrites both values before executing, so nothing from the
            // previous channel carries over.
            DataParameterCollection pc = new DataParameterCollection
            {
                new InputDataParameter(SP_Assign_LicChannel.pChannelID                    , null                           , System.Data.DbType.Int32    ),
                new InputDataParameter(SP_Assign_LicChannel.pEnabled                      , null                           , System.Data.DbType.Boolean  )
            };

            try
            {
                // Each channel runs as a separate call to the update query, and an empty list
                // issues none. An exception stops the loop at the failing channel and is logged
                // under LicenseChannel.
                foreach (var licChannel in licChannelList)
                {
                    pc[SP_Assign_LicChannel.pChannelID].Value = licChannel.ChannelID;
                    pc[SP_Assign_LicChannel.pEnabled].Value = licChannel.IsLicensed;

                    DbUtil.ExecuteQueryOnly(SP_Assign_LicChannel.UpdateQuery, pc, this._ConnStr);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.LicenseChannel, ErrorLevel.Serious);
                throw;
            }
        }

        /// <summary>
        /// Create Agent Assignment.
        /// </summary>
        /// <param name="agentID"></param>
        /// <param name="secAgentList"></param>
        public void CreateAgentGroup(int agentID, List<int> secAgentList)
        {
            try
            {
                // Joins the secondary agent IDs as parenthesised values. For example, [3, 7]
                // becomes "(3),(7)," and the trailing comma is trimmed to give "(3),(7)"; an empty
                // list yields an empty string.
                StringBuilder sb = new StringBuilder();
                foreach (var secID in secAgentList)
                {
                    sb.AppendFormat("({0}),", secID);
                }

                // The joined string is limited to 1000 characters and the primary agent ID goes
                // separately. A positive result output leads to a trail keyed by the primary agent
                // ID.
                var pc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_AgentsGrp_cr.pPriAgentID                   , agentID                            , System.Data.DbType.Int32   ),
                    new InputDataParameter(SP_fxsp_AgentsGrp_cr.pSecAgentID_str               , sb.ToString().TrimEnd(new char[]{','})  , System.Data.DbType.String  , 1000),
                    new OutputDataParameter(SP_fxsp_AgentsGrp_cr.pResultID                    , null                               , System.Data.DbType.Int32                  )
                };

                DbUtil.ExecuteSP(SP_fxsp_AgentsGrp_cr.SP_Name, pc, this._ConnStr);

                // Get Result ID.
                this._ResultID = Convert.ToInt32(pc[SP_fxsp_AgentsGrp_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(this._ConnStr, ex, ErrorGroup.AgentAssignment, ErrorLevel.Fatal);
                throw;
            }
            finally
            {
                if (this._ResultID > 0)
                {
                    LoggerManager.LogActionTrail(this._ConnStr, this._ResultID, this._UserID, string.Empty, agentID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Yields the transmit IDs of pickable messages for an agent whose scheduled time is more
        /// than the given number of minutes behind the current UTC time. Because the method is an
        /// iterator, the query runs only when the caller starts enumerating, and errors surface
        /// then. With no try/catch here, those errors are not sent to LoggerManager.
        /// </summary>
        public IEnumerable<long> GetAllQueuedMsgs(string agentID, int minute)
        {
            var queryParams = new DataParameterCollection
            {
                new InputDataParameter("@AgentID", agentID, System.Data.DbType.String)
            };

            // minute is formatted into the SQL text while the agent ID is bound as a parameter.
            // For example, minute 10 keeps rows whose xScheduleDate lies more than 10 minute
            // boundaries before GETUTCDATE().
            IEnumerable<dynamic> query = DbUtil.Query(String.Format(@"
					SELECT [xMsgTransmitID] FROM [dbo].[fxtb_queue_2] WITH (NOLOCK) 
					WHERE [xPickable] = 1 AND 
					[xAgentID] = @AgentID AND 
					DATEDIFF(MINUTE, [xScheduleDate], GETUTCDATE()) > {0}", minute), queryParams, System.Data.CommandType.Text, this._ConnStr);

            // A null result from DbUtil.Query ends the iteration with an empty sequence.
            if (query != null)
            {
                foreach (var row in query)
                {
                    // Each dynamic value is converted to long as it is returned, to fit
                    // IEnumerable<long>.
                    yield return row.xMsgTransmitID;
                }
            }
        }
    }
}
