/*
 * Reads message, transaction, transmission, ownership, approval, search-grid and token data from
 * the database for the business layer, with one query per public method and no writes or caching.
 * Each method packs its arguments into a DataParameterCollection under fixed parameter names and
 * runs a named SQL text or database function through DbUtil against the stored connection string.
 * The result is either mapped to entity objects, read as one scalar from the first row, or
 * returned as raw rows typed IEnumerable<object>. Grid and search methods instead build a
 * NameValueCollection of filters and pass paging and sorting to Retrieval.GetGridTable. The
 * connection string is the only shared state, so calls can be made in any order; most methods log
 * a failure under an error group and rethrow it unchanged.
 */
#region Region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using FENNOLIN.Log;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Job;
using FENNOLIN.DL.Lib.Query;
using Query = FENNOLIN.DL.Lib.Query;
using Function = FENNOLIN.DL.Lib.Function;
#endregion

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Implements IMsgRetrieval as a set of read-only lookups. Each public method makes its own
    /// database call through DbUtil or Retrieval and keeps nothing between calls, so one instance
    /// can serve calls one after another.
    /// </summary>
    public class MsgRetrieval : IMsgRetrieval
    {
        #region Declaration & Ctor

        /// <summary>
        /// Given to every DbUtil and Retrieval call and also to LoggerManager.LogError, so queries
        /// and error logging use the same connection settings.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

        public MsgRetrieval(DbConnectionString connStr)
        {
            // Stored as given with no validation; readonly ensures it is never replaced after
            // construction.
            _ConnStr = connStr;
        }

        #endregion Declaration & Ctor

        #region Message

        //!++ 20100406; Retrieve OB Message details by ID
        public OBMessage GetOBMessageByID(long msgID)
        {
            // This shows the pattern used throughout the class: build the parameter list, let
            // DbUtil.RetrieveObject run the query and map the result to OBMessage, and return
            // whatever comes back. The method adds no check of its own for a missing row.
            OBMessage message = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                message = DbUtil.RetrieveObject<OBMessage>(Query.Sql_Message.Sql_Get_Message_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Logged under the Message group at Error level. The bare throw that follows
                // rethrows the original exception with its stack trace, so the caller never
                // receives a null result in place of a failure.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }

            return message;
        }//!--

        //++20100228; Get message details by transaction id
        public Entity.Msg.Message GetMessageByXsact(long xsactID)
        {
            // The key here is a transaction ID rather than a message ID, but it still binds to the
            // generic pParam slot. Only the chosen query text decides which key the value stands
            // for.
            Message msg = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam,  xsactID, DbType.Int64));

                msg = DbUtil.RetrieveObject<Message>(Query.Sql_Message.Sql_Get_Message_ByXsact, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }

            return msg;
        }
        //--

        //!++20100320 [v6.5]; Retrieve message information by ID
        public MsgDetails GetMessageInfoByID(long msgID)
        {
            // This method and GetMsgDetailsByID both return MsgDetails for the same msgID, but
            // they run different queries, so the two results can differ in what their rows supply.
            MsgDetails msg = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                msg = DbUtil.RetrieveObject<MsgDetails>(Query.Sql_Message.Sql_Get_MessageInfo_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msg;
        }

        //!++20110418 - to replace GetMessageInfoByID()
        public MsgDetails GetMsgDetailsByID(long msgID)
        {
            MsgDetails msg = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                // Sql_Get_MessageDetails_ByID is shared with GetMessageDetailsByID, which maps the
                // same rows to the SDK MessageDetails type. A change to this query's columns
                // affects both mappings.
                msg = DbUtil.RetrieveObject<MsgDetails>(Query.Sql_Message.Sql_Get_MessageDetails_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msg;
        }

        //!++20151104
        public Entity.Sdk.MessageDetails GetMessageDetailsByID(long msgID)
        {
            Entity.Sdk.MessageDetails msg = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                // Same query and key as GetMsgDetailsByID; only the target type differs.
                msg = DbUtil.RetrieveObject<Entity.Sdk.MessageDetails>(Query.Sql_Message.Sql_Get_MessageDetails_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msg;
        }

        /// <summary>
        /// Get Message Status
        /// </summary>
        /// <param name="msgID"></param>
        /// <returns></returns>
        public string GetMessageStatusByID(long msgID)
        {
            // If no row comes back, the empty string is returned, so a caller cannot tell a
            // missing message from a blank status.
            string status = string.Empty;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // Binds under the status function's own parameter name instead of the generic
                // pParam slot, because the SQL text comes from the Function class rather than
                // Sql_Message.
                dpc.Add(new InputDataParameter(Function.FN_fxfn_Msg_Status_get.pMsgID, msgID, DbType.Int64));

                // The using block disposes the DataConnector returned by ExecuteReader once the
                // first row has been looked at. Any further rows are never read.
                using (DataConnector conn = DbUtil.ExecuteReader(Function.FN_fxfn_Msg_Status_get.Sql, dpc, _ConnStr))
                {
                    // The column is read by its name xMsgStatus and trimmed. A database NULL
                    // becomes an empty string through DBNull.ToString. GetMsgStatus further down
                    // reads a different query by position instead.
                    if (conn.DataReader.Read())
                        status = conn.DataReader["xMsgStatus"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return status;
        }

        //!++20151104 - to replace GetMsgDetailsByID()
        public Entity.Sdk.MessageDetails2 GetMessageDetailsByMIDnUID(long msgID, long userID)
        {
            // Takes two keys: the message ID in pParam and the user ID in pParam1. The query text
            // must reference both names.
            Entity.Sdk.MessageDetails2 msg = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                // The user ID is bound as Int64, the same as the message ID.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));

                msg = DbUtil.RetrieveObject<Entity.Sdk.MessageDetails2>(Query.Sql_Message.Sql_Get_MsgDetails_ByMsgIDUID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msg;
        }
        public Entity.Sdk.MessageDetails2 GetUserMsgByUserMsgId(long userMsgId)
        {
            Entity.Sdk.MessageDetails2 msg = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // Returns the same MessageDetails2 shape as GetMessageDetailsByMIDnUID, but it is
                // keyed by the single userMsgId value instead of a message and user pair.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userMsgId, DbType.Int64));

                msg = DbUtil.RetrieveObject<Entity.Sdk.MessageDetails2>(Query.Sql_Message.Sql_Get_MsgDetails_ByUserMsgId, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msg;
        }

        //!++20180826; Get Component list by transaction
        public List<Component> GetComponentListByXsact(long xsactID)
        {
            // The empty list is replaced on success by whatever RetrieveObjectList returns. On
            // failure it is never returned, because the exception is rethrown.
            List<Component> msgs = new List<Component>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                msgs = DbUtil.RetrieveObjectList<Component>(Query.Sql_Message.Sql_Get_Component_ByXsact, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Logged under the Component group, unlike the Message group used by the lookups
                // above.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Component, ErrorLevel.Error);
                throw;
            }
            return msgs;
        }

        #endregion Message

        #region Recipients

        //!++ 20100223; Get recipient list by message ID
        public List<OBRecipient> GetRecpListByMsg(long msgID)
        {
            // Sql_Get_XsactList_ByMsg feeds four methods here: this one, GetXsactDetailsListByMsg,
            // GetXsactListByMsg and GetXsactDtByMsg. Each maps the same rows to a different type
            // or returns them raw, so changing that query's columns changes all four results.
            List<OBRecipient> recps = new List<OBRecipient>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                recps = DbUtil.RetrieveObjectList<OBRecipient>(Query.Sql_Message.Sql_Get_XsactList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Recipient-list failures go to the Recipient group, which the transaction lookups
                // in this region also use.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return recps;
        }

        //!++20151104; Get transaction list by Message
        public List<Entity.Sdk.TransactionDetails> GetXsactDetailsListByMsg(long msgID)
        {
            // Same query as GetRecpListByMsg, mapped to the SDK TransactionDetails type.
            List<Entity.Sdk.TransactionDetails> recps = new List<Entity.Sdk.TransactionDetails>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                recps = DbUtil.RetrieveObjectList<Entity.Sdk.TransactionDetails>(Query.Sql_Message.Sql_Get_XsactList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return recps;
        }

        //!++20210221; Get transaction list by Message  page
        public List<Entity.Sdk.TransactionDetails> GetXsactDetailsListByMsgPage(long msgID, int skip, int take)
        {
            // Paged variant of GetXsactDetailsListByMsg. The total row count for the same message
            // comes from CountXsactDetailsListByMsgPage.
            List<Entity.Sdk.TransactionDetails> recps = new List<Entity.Sdk.TransactionDetails>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // The message ID goes in pParam, skip in pParam1 and take in pParam2. Skip and
                // take arrive as int and are bound as Int64; for example, skip 40 and take 20
                // reach the query unchanged as 40 and 20.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, skip, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, take, DbType.Int64));
                recps = DbUtil.RetrieveObjectList<Entity.Sdk.TransactionDetails>(Query.Sql_Message.Sql_Get_XsactList_ByMsg_Page, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return recps;
        }

        /// <summary>
        /// Count List of transactions
        /// </summary>
        /// <param name="msgID"></param>
        /// <returns></returns>
        public int CountXsactDetailsListByMsgPage(long msgID)
        {
            // Stays 0 when the count query returns no row.
            int count = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Count_XsactList_ByMsg_Page, dpc,
                    _ConnStr))
                {
                    // Reads column 0 of the first row with GetInt32, so the count query must
                    // produce a 32-bit integer column for this read to succeed.
                    if (conn.DataReader.Read())
                        count = conn.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            

            return count;
        }

        /// <summary>
        /// Fet Xsact list by message
        /// </summary>
        /// <param name="msgID"></param>
        /// <returns></returns>
        public List<XsactDetails> GetXsactListByMsg(long msgID)
        {
            // A third mapping of Sql_Get_XsactList_ByMsg, this time to XsactDetails.
            List<XsactDetails> recps = new List<XsactDetails>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                recps = DbUtil.RetrieveObjectList<XsactDetails>(Query.Sql_Message.Sql_Get_XsactList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return recps;
        }

        //!++20210222; List Transactions
        public IEnumerable<object> GetXsactDtByMsg(long msgID)
        {
            // The Enumerable.Empty start value is not returned on any path that reaches the end
            // normally: success replaces it with whatever DbUtil.Query yields, and failure
            // rethrows.
            IEnumerable<object> recps = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                // DbUtil.Query returns the rows untyped as IEnumerable<object>, running the text
                // with CommandType.Text. It is used by callers that want the raw result set
                // instead of entity objects.
                recps = DbUtil.Query(Query.Sql_Message.Sql_Get_XsactList_ByMsg,
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return recps;
        }

        //!++20100222; Get Transaction by ID
        public Entity.Msg.Transact GetXsactByID(long xsactID)
        {
            // The new Transact is always overwritten by RetrieveObject's result, or abandoned when
            // an exception is rethrown. The method therefore returns what the mapper returns, not
            // this blank object.
            Entity.Msg.Transact xsact = new Transact();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                xsact = DbUtil.RetrieveObject<Transact>(Query.Sql_Message.Sql_Get_Xsact_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsact;
        }

        //!++20100223
        public long GetXsactIDByMsgAndSeq(long msgID, int seq)
        {
            // Stays 0 when no transaction in the message has the given sequence number, so callers
            // must treat 0 as not found.
            long id = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                // The sequence number is bound as Int32, while the message ID is Int64.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, seq, DbType.Int32));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_XsactID_BySeq_And_Msg, dpc, _ConnStr))
                {
                    // Only the first column of the first row is read, as Int64.
                    if (conn.DataReader.Read())
                        id = conn.DataReader.GetInt64(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return id;
        }

        //!++20140814; Get notification list by parent transaction
        public List<Transact> GetNotifyListByParent(long xsactID, long msgID)
        {
            // Lists transactions under a parent transaction within one message.
            // GetNotifyDtByParent runs the same query and returns the rows raw.
            List<Transact> xsactLst = new List<Transact>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                // The message ID binds to pParam2 and pParam1 is left unused.
                // GetNotifyDetailsListByParent puts msgID in pParam1 instead, so each query text
                // must use the name its own method binds.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, msgID, DbType.Int64));

                xsactLst = DbUtil.RetrieveObjectList<Transact>(Query.Sql_Message.Sql_Get_NotifyXsactList_ByParent, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20140814; Get notification list by parent transaction
        public IEnumerable<object> GetNotifyDtByParent(long xsactID, long msgID)
        {
            IEnumerable<object> xsactLst = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, msgID, DbType.Int64));

                // Same query and parameter slots as GetNotifyListByParent, returned as untyped
                // rows.
                xsactLst = DbUtil.Query(Query.Sql_Message.Sql_Get_NotifyXsactList_ByParent,
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }
        
        //!++20190428; Any notification failed
        public bool IsFailedNotifyListByParent(long xsactID, long msgID)
        {
            // False is also what comes back when the query yields no row.
            bool result = false;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, msgID, DbType.Int64));
                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_IsFailed_NotifyXsactList_ByParent, dpc, _ConnStr))
                {
                    // The first column is turned into text and parsed with Convert.ToBoolean,
                    // which accepts only True or False in any letter case. A bit column reads back
                    // as a .NET bool and renders as True or False, but a value of 1 or 0 would
                    // throw FormatException, which is then logged and rethrown.
                    if (conn.DataReader.Read())
                        result = Convert.ToBoolean(conn.DataReader[0].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        //!++20190206; Get notification details by Parent transaction
        public List<XsactDetails> GetNotifyDetailsListByParent(long xsactID, long msgID, int skip, int take)
        {
            // Paged list of the details under a parent transaction. CountNotifyDetailsListByParent
            // gives the matching total.
            List<XsactDetails> xsactLst = new List<XsactDetails>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // Transaction in pParam and message in pParam1, followed by the page window: skip
                // in pParam2 and take in pParam3, both widened to Int64.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, skip, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam3, take, DbType.Int64));
                
                xsactLst = DbUtil.RetrieveObjectList<XsactDetails>(Query.Sql_Message.Sql_Get_NotifyXsactListDetails_ByParent, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        public int CountNotifyDetailsListByParent(long xsactID, long msgID)
        {
            // Stays 0 when the count query returns no row.
            int count = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // Uses the same two key slots as GetNotifyDetailsListByParent (transaction in
                // pParam, message in pParam1) but without skip and take, so the count covers every
                // matching row rather than one page.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Count_NotifyXsactListDetails_ByParent, dpc, _ConnStr))
                {
                    if (conn.DataReader.Read())
                        count = conn.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return count;
        }


        //!++20140731; Get the first outbound transaction in the message
        public long Get1stXsactIDByMsg(long msgID)
        {
            // Stays 0 when the message has no matching transaction; callers need to treat 0 as not
            // found.
            long xsactID = 0;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_1stXsactID_ByMsg, dpc, _ConnStr))
                {
                    // The first column of the first row is read as Int64.
                    if (conn.DataReader.Read())
                        xsactID = conn.DataReader.GetInt64(0);
                }
            }
            catch(Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsactID;
        }

        //!++20140821; Retrieve transaction by evoke type
        public List<Transact> GetXsactListByEvoke(long evokeSourceID, int evokeType)
        {
            // The list starts empty and is replaced by RetrieveObjectList's result on success.
            List<Transact> xsactList = new List<Transact>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // evokeSourceID (Int64) and evokeType (Int32) are the query's only two inputs,
                // bound in pParam and pParam1.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, evokeSourceID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, evokeType, DbType.Int32));

                xsactList = DbUtil.RetrieveObjectList<Transact>(Query.Sql_Message.Sql_Get_XsactList, dpc, _ConnStr);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsactList;
        }
        #endregion Recipients

        #region Notification

        //!++20110420
        public List<Transact> GetIBNotifyList(long xsactID, int xmitStatus)
        {
            // xmitStatus goes in pParam1 as Int32, next to the transaction ID. GetOBNotifyList
            // binds in exactly the same way and differs only in its query text.
            List<Transact> xsactLst = new List<Transact>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, xmitStatus, DbType.Int32));

                xsactLst = DbUtil.RetrieveObjectList<Transact>(Query.Sql_Message.Sql_Get_IBNotify_List, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Notification lookups are logged under the Notification group rather than
                // Recipient.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20110420
        public List<Transact> GetOBNotifyList(long xsactID, int xmitStatus)
        {
            // Mirror of GetIBNotifyList with the OB query text.
            List<Transact> xsactLst = new List<Transact>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, xmitStatus, DbType.Int32));

                xsactLst = DbUtil.RetrieveObjectList<Transact>(Query.Sql_Message.Sql_Get_OBNotify_List, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20140711
        public List<Transact> GetAFNotifyList(long msgID, long xsactID)
        {
            // The argument order differs from the IB and OB lists: here the message ID takes
            // pParam and the transaction ID takes pParam1.
            List<Transact> xsactLst = new List<Transact>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, xsactID, DbType.Int64));

                xsactLst = DbUtil.RetrieveObjectList<Transact>(Query.Sql_Message.Sql_Get_AFNotify_List, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        
        #endregion Notification

        #region Recipient Xmit

        //!++20100727 2.8 release item
        public XsactDetails GetXsactDetailsByID(long xsactID)
        {
            // Single-row transaction detail lookup mapped to XsactDetails; the result is
            // null-initialised and overwritten by the mapper.
            XsactDetails xsact = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam,  xsactID, DbType.Int64));

                xsact = DbUtil.RetrieveObject<XsactDetails>(Query.Sql_Message.Sql_Get_XsactDetails_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return xsact;
        }

        //!++20110420; Used by scheduler
        public List<OBNotify> GetRecpNotifyList(long xsactID)
        {
            // Maps rows to OBNotify, keyed by a transaction ID alone, with failures logged under
            // the Notification group.
            List<OBNotify> xsactLst = new List<OBNotify>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                xsactLst = DbUtil.RetrieveObjectList<OBNotify>(Query.Sql_Message.Sql_Get_NotifyList_ByXsact, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20210522
        public string GetXsactFilePath(long xsactID)
        {
            // The empty string is overwritten on success by the trimmed function result.
            string filePath = string.Empty;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // The transaction ID is bound under the function's own parameter name, not the
                // generic pParam slot.
                dpc.Add(new InputDataParameter(Function.FN_fxfn_XsactDocFilePath_get_byXsactID.pMsgTransactID, xsactID, DbType.Int64));
                // The string return-value parameter, sized 1000, must be in the collection before
                // ExecuteSP runs. The function writes its result into that same parameter object.
                dpc.Add(new ReturnValueDataParameter(Function.FN_fxfn_XsactDocFilePath_get_byXsactID.pFilePath, null, DbType.String, 1000));
                DbUtil.ExecuteSP(Function.FN_fxfn_XsactDocFilePath_get_byXsactID.FN_Name, dpc, _ConnStr);

                // The value is read back from the same DataParameterCollection by the return
                // parameter's name, then trimmed of surrounding spaces.
                filePath = dpc[Function.FN_fxfn_XsactDocFilePath_get_byXsactID.pFilePath].Value.ToString().Trim();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return filePath;
        }
        #endregion Recipient Xmit

        //!++20100708 2.8 release item [v6.8]
        #region Transmission
        //!++20100414
        public List<Transmit> GetXmitListByXsact(long xsactID)
        {
            // Sql_Get_XmitList_ByXsact is also used by GetXmitDtByXsact, which returns the rows
            // raw.
            List<Transmit> xsactLst = new List<Transmit>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                xsactLst = DbUtil.RetrieveObjectList<Transmit>(Query.Sql_Message.Sql_Get_XmitList_ByXsact, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // Transmission lookups are logged under the Transmit group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20210426
        public IEnumerable<object> GetXmitDtByXsact(long xsactID)
        {
            // Same query and single transaction key as GetXmitListByXsact, without mapping.
            IEnumerable<object> xsactLst = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                xsactLst = DbUtil.Query(Query.Sql_Message.Sql_Get_XmitList_ByXsact,
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.Error);
                throw;
            }
            return xsactLst;
        }

        //!++20110627
        public Transmit GetXmitByIDAndAddrType(long xmitID, int addrTypeID)
        {
            // Sql_Get_Xmit_ByID_And_AddrType serves this method, GetXmitDetailsByIDAndAddrType and
            // GetXmitDetailsByID. Each maps the one row to a different type.
            Transmit xmit = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xmitID, DbType.Int64));
                // The address type is the second key, bound as Int32 in pParam1 next to the Int64
                // transmission ID.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, addrTypeID, DbType.Int32));

                xmit = DbUtil.RetrieveObject<Transmit>(Query.Sql_Message.Sql_Get_Xmit_ByID_And_AddrType,dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.Error);
                throw;
            }
            return xmit;
        }

        //!++20140603
        public Entity.Sdk.TransmissionDetails GetXmitDetailsByIDAndAddrType(long xmitID, int addrTypeID)
        {
            // Same query and keys as GetXmitByIDAndAddrType, mapped to the SDK TransmissionDetails
            // type.
            Entity.Sdk.TransmissionDetails xmit = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xmitID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, addrTypeID, DbType.Int32));

                xmit = DbUtil.RetrieveObject<Entity.Sdk.TransmissionDetails>(Query.Sql_Message.Sql_Get_Xmit_ByID_And_AddrType, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.Error);
                throw;
            }
            return xmit;
        }

        //!++20210427
        public Entity.Msg.XmitDetails GetXmitDetailsByID(long xmitID, int addrTypeID)
        {
            // Despite the name, this method also takes addrTypeID and binds it exactly as the
            // other two transmission lookups do.
            Entity.Msg.XmitDetails xmit = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xmitID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, addrTypeID, DbType.Int32));

                xmit = DbUtil.RetrieveObject<Entity.Msg.XmitDetails>(Query.Sql_Message.Sql_Get_Xmit_ByID_And_AddrType, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transmit, ErrorLevel.Error);
                throw;
            }
            return xmit;
        }
        #endregion Transmission

        //!++20210419
        #region Grids

        public IEnumerable<object> GetMsgHistory(long msgID)
        {
            // The empty start value is replaced by the grid rows on success.
            IEnumerable<object> ds = Enumerable.Empty<object>();

            try
            {
                // Receives the grid's total item count through the out argument, but the method
                // never uses or returns it.
                int itemCount = 0;

                NameValueCollection filters = new NameValueCollection();
                // The only filter is the message ID, passed as text under the key xMessageID.
                filters.Add("xMessageID", msgID.ToString());

                // Calls the MessageHistory grid with page number 0, page size 0, empty sort field
                // and direction, and no culture. The Webmail error group is handed to
                // GetGridTable, and this method logs under the same group.
                ds = Retrieval.GetGridTable(GetGridType.MessageHistory, ErrorGroup.Webmail,
                    0, 0, string.Empty, string.Empty, filters, out itemCount, null,
                    _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Webmail, ErrorLevel.Error);
                throw;
            }
            return ds;
        }


        #endregion

        //!++20100707 2.8 release item [v6.8]
        #region Ownership

        public Owner GetOwnerByUserMsg(long userMsgID)
        {
            // Owner lookup by a single user-message ID. Failures are logged under the Transact
            // group, as are the other ownership and access checks.
            Owner own = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userMsgID, DbType.Int64));

                own = DbUtil.RetrieveObject<Owner>(Query.Sql_Message.Sql_Get_Owner_ByUserMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transact, ErrorLevel.Error);
                throw;
            }
            return own;
        }

        //!++20110401
        public Owner GetOwnerByMsgAndUser(long msgID, long userID, bool forViewer = false)
        {
            // Both branches below bind the message ID in pParam and the user ID in pParam1.
            Owner own = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));

                // forViewer only picks the query text: true runs Sql_Get_Owner_For_Viewer, and the
                // default false runs Sql_Get_Owner_ByMsg_And_User.
                own = DbUtil.RetrieveObject<Owner>(forViewer ? Query.Sql_Message.Sql_Get_Owner_For_Viewer
                    : Query.Sql_Message.Sql_Get_Owner_ByMsg_And_User, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transact, ErrorLevel.Error);
                throw;
            }
            return own;
        }

        //!++20190305; get track rec by msg
        public List<TrackRec> GetTrackRecListByMsg(long msgID)
        {
            // Sql_Get_TrackRecList_ByMsg is also run by GetTrackRecDtByMsg, which returns the rows
            // untyped.
            List<TrackRec> trackRecList = new List<TrackRec>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                trackRecList = DbUtil.RetrieveObjectList<TrackRec>(Query.Sql_Message.Sql_Get_TrackRecList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRecord, ErrorLevel.Error);
                throw;
            }
            return trackRecList;
        }

        //!++20190305; get track rec by msg
        public IEnumerable<object> GetTrackRecDtByMsg(long msgID)
        {
            // Raw-row variant of GetTrackRecListByMsg, using the same message key and query.
            IEnumerable<object> trackRecList = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                trackRecList = DbUtil.Query(Query.Sql_Message.Sql_Get_TrackRecList_ByMsg,
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRecord, ErrorLevel.Error);
                throw;
            }
            return trackRecList;
        }


        //!++20190305; get track rec count
        public int GetCountTrackRec(long msgID)
        {
            // Stays 0 when the count query returns no row.
            int count = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_CountTrackRec_ByMsg, dpc, _ConnStr))
                {
                    // The first column must be a 32-bit integer, because it is read with GetInt32.
                    if (conn.DataReader.Read())
                        count = conn.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRecord, ErrorLevel.Error);
                throw;
            }
            return count;
        }

        public TrackRec GetTrackRecByID(long trackRecID)
        {
            // Single track record by its own ID. The result stays null unless the mapper returns
            // an object.
            TrackRec trackRec = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, trackRecID, DbType.Int64));

                trackRec = DbUtil.RetrieveObject<TrackRec>(Query.Sql_Message.Sql_Get_TrackRec_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRecord, ErrorLevel.Error);
                throw;
            }
            return trackRec;
        }
        #endregion Ownership

        //!++20100706 2.8 release item [v6.8]
        #region Message Content

        //!++20100521 [v6.7]
        public List<OBDocument> GetDocListByMsg(long msgID)
        {
            // Documents attached to a message, mapped to OBDocument and logged under the Document
            // group.
            List<OBDocument> docs = new List<OBDocument>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                docs = DbUtil.RetrieveObjectList<OBDocument>(Query.Sql_Message.Sql_Get_DocList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Document, ErrorLevel.Error);
                throw;
            }
            return docs;
        }

        //!++20100225 2.9 [V6.8.3]
        public List<BarCode> GetBarCodeListByMsg(long msgID)
        {
            // Sql_Get_BarCodeList_ByMsg feeds both this method and GetBarcodeListByMsg, which
            // differ only in the mapped type (BarCode here, the SDK Barcode there).
            List<BarCode> bcds = new List<BarCode>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                bcds = DbUtil.RetrieveObjectList<BarCode>(Query.Sql_Message.Sql_Get_BarCodeList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BarCode, ErrorLevel.Error);
                throw;
            }
            return bcds;
        }

        //!++20151104
        public List<Entity.Sdk.Barcode> GetBarcodeListByMsg(long msgID)
        {
            // Same query as GetBarCodeListByMsg, mapped to the SDK Barcode type.
            List<Entity.Sdk.Barcode> bcds = new List<Entity.Sdk.Barcode>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                bcds = DbUtil.RetrieveObjectList<Entity.Sdk.Barcode>(Query.Sql_Message.Sql_Get_BarCodeList_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BarCode, ErrorLevel.Error);
                throw;
            }
            return bcds;
        }
        #endregion Message Content

        //!++20100730 2.8 release item [v6.8]
        #region Security
        public bool IsMsgAccessibleBy(long userID, long msgID)
        {
            // False is also what comes back when the query yields no row.
            bool result = false;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // The user ID goes in pParam and the message ID in pParam1. The four checks in
                // this region all bind the two keys in this same order.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Is_Msg_Owner, dpc, _ConnStr))
                {
                    // The first column is parsed as text by Convert.ToBoolean, so it must read as
                    // True or False. A numeric 1 or 0 would throw FormatException, which is logged
                    // and rethrown.
                    if (conn.DataReader.Read())
                        result = Convert.ToBoolean(conn.DataReader[0].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transact, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        //!++20191009; check if the message owned by a user
        public bool IsMsgOwnBy(long userID, long msgID)
        {
            // Same shape as IsMsgAccessibleBy but runs Sql_Is_Msg_Own_By_User instead of
            // Sql_Is_Msg_Owner. The result column is parsed in the same text-based way.
            bool result = false;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Is_Msg_Own_By_User, dpc, _ConnStr))
                {
                    if (conn.DataReader.Read())
                        result = Convert.ToBoolean(conn.DataReader[0].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Transact, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        public bool IsMessageDeleted(long msgID, long userID)
        {
            // False is also what comes back when the query yields no row.
            bool result = false;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                // The signature takes msgID first, but the binding still puts userID in pParam and
                // msgID in pParam1, matching the other checks. Callers must pass arguments in the
                // signature order, not the binding order.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));
                
                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Is_Msg_Deleted, dpc, _ConnStr))
                {
                    // GetBoolean(0) reads the column as a boolean directly, unlike the text
                    // parsing in IsMsgAccessibleBy. The query must return a boolean-typed column
                    // for this read to succeed.
                    if (conn.DataReader.Read())
                        result = conn.DataReader.GetBoolean(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        //!++20140821; Verify if message is permitted
        public bool IsMessagePermitted(long userID, long msgID)
        {
            // Same parameter order as IsMsgAccessibleBy (user, then message). The result is read
            // with GetBoolean like IsMessageDeleted.
            bool result = false;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Is_Msg_Permitted, dpc, _ConnStr))
                {
                    if (conn.DataReader.Read())
                        result = conn.DataReader.GetBoolean(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        #endregion Security

        #region Captured Paths

        //++20100308 2.8 release item [v6.8]
        public NameValueCollection GetPathStorageByMsg(long msgID)
        {
            // The empty collection is replaced by RetrieveInColl's result on success.
            NameValueCollection paths = new NameValueCollection();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                // RetrieveInColl returns the query's output as a NameValueCollection rather than
                // entity objects.
                paths = DbUtil.RetrieveInColl(Query.Sql_Message.Sql_Get_PathStorage_ByMsg, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return paths;
        }

        //!++20100308 2.8 release item [v6.8]
        public NameValueCollection GetPathStorageByXsact(long xsactID)
        {
            NameValueCollection paths = new NameValueCollection();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam,  xsactID, DbType.Int64));

                // Same collection-based retrieval keyed by a transaction instead of a message.
                paths = DbUtil.RetrieveInColl(Query.Sql_Message.Sql_Get_PathStorage_ByXsact, dpc, _ConnStr);

            }
            catch(Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return paths;
        }

        #endregion Captured Paths

        #region Message Conversion

        //!++20110618
        public bool IsMsgConvertionFit(long msgID)
        {
            // The initial true is never returned on its own: the call below either assigns a value
            // or throws.
            bool isOK = true;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Function.FN_fxfn_IsMsgConvertionFit.pMessageID, msgID, DbType.Int64));
                // The function result arrives through an Int32 return-value parameter that must be
                // added before ExecuteSP runs.
                dpc.Add(new ReturnValueDataParameter(Function.FN_fxfn_IsMsgConvertionFit.pResult, null, DbType.Int32));
                DbUtil.ExecuteSP(Function.FN_fxfn_IsMsgConvertionFit.FN_Name, dpc, _ConnStr);

                // The integer is converted to bool: 0 gives false, and any other value, such as 1
                // or -1, gives true.
                isOK = Convert.ToBoolean(Convert.ToInt32(dpc[Function.FN_fxfn_IsMsgConvertionFit.pResult].Value));
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return isOK;
        }
        #endregion Message Conversion

        #region Listing & Counting

        /// <summary>
        /// Designed for Windows Service; get the result set in message in schedule
        /// </summary>
        /// <param name="addrTypeID"></param>
        /// <returns></returns>
        public IEnumerable<object> GetMessageInSchedule(int addrTypeID)
        {
            // The empty start value is replaced by the query rows on success.
            IEnumerable<object> msgInSchedLst = Enumerable.Empty<object>();
            try
            {
                // Stays empty because the address type is written into the SQL text itself by
                // Sql_Get_Msg_In_Schedule, not bound as a parameter.
                DataParameterCollection dpc = new DataParameterCollection();

                msgInSchedLst = DbUtil.Query(Query.Sql_Message.Sql_Get_Msg_In_Schedule(addrTypeID.ToString()),
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                // Scheduling lookups are logged under the Schedule group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Schedule, ErrorLevel.Error);
                throw;
            }
            return msgInSchedLst;
        }

        /// <summary>
        /// Designed for Windows Service; get the result set in message in queue
        /// </summary>
        /// <param name="addrTypeID"></param>
        /// <returns></returns>
        public IEnumerable<object> GetMessageInQueue(int addrTypeID)
        {
            // The variable name is reused from GetMessageInSchedule, but here it holds the queue
            // rows.
            IEnumerable<object> msgInSchedLst = Enumerable.Empty<object>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                // As in GetMessageInSchedule, the address type is formatted into the query text,
                // so the parameter collection is passed empty.
                msgInSchedLst = DbUtil.Query(Query.Sql_Message.Sql_Get_Msg_In_Queue(addrTypeID.ToString()),
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Schedule, ErrorLevel.Error);
                throw;
            }

            return msgInSchedLst;
        }

        #endregion Listing & Counting

        #region Search

        //!++20170527; WIN-57; Separate Search Message from Messages Grid.
        public IEnumerable<object> GetUserMsgDt(long userID, int folderID, string quickSearch,
            int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            // Satisfies the out rule up front; GetGridTable then assigns the real total through
            // the same out argument. There is no try/catch here, so grid errors reach the caller
            // without being logged by this method.
            itemCount = 0;

            // The filter keys are the names the UserMsgList grid reads. quickSearch is added as
            // given, including null, which NameValueCollection accepts.
            NameValueCollection filters = new NameValueCollection();
            filters.Add("xUserID", userID.ToString());
            filters.Add("xFolderID", folderID.ToString());
            filters.Add("xSrchStr", quickSearch);

            return Retrieval.GetGridTable(GetGridType.UserMsgList, ErrorGroup.Message,
                pageNum, pageSize, orderByField, orderByType, filters, out itemCount, null,
                _ConnStr);
        }

        //!++20170529; WIN-57
        public IEnumerable<object> GetUserSearchMsgDt(long userID, string quickSearch,
            int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            // Same as GetUserMsgDt but without the folder filter, and it runs the
            // UserSearchMsgList grid.
            itemCount = 0;

            NameValueCollection filters = new NameValueCollection();
            filters.Add("xUserID", userID.ToString());
            filters.Add("xSrchStr", quickSearch);

            return Retrieval.GetGridTable(GetGridType.UserSearchMsgList, ErrorGroup.Message,
                pageNum, pageSize, orderByField, orderByType, filters, out itemCount, null,
                _ConnStr);
        }

        public IEnumerable<object> SearchUserMsgDt(long userID,
            string fromDate, string toDate, string msgNo, string msgId, string trackValue,
            string recpName, string faxAddr, string email, string localCSID,
            string subject, string status, string msgType, string isFailed, string isHeld,
            string routingInfo, string keywords, bool fixMsgNo, bool fixMsgId, bool fixSubject,
            bool fixTrackValue, bool fixRecpName, bool fixFaxAddr, bool fixEmail, bool fixLocalCSID,
            bool fixRoutingInfo, string isPrinted, string isSave,
            int pageNum, int pageSize, string orderByField, string orderByType,
            out int itemCount, CultureInfo ci)
        {
            // Overwritten by GetGridTable through the out argument. As with the other grid
            // methods, nothing here catches or logs errors.
            itemCount = 0;

            NameValueCollection filters = new NameValueCollection();
            filters.Add("xUserID", userID.ToString());
            // Text filters such as dates, message number, subject and status go in exactly as
            // received, so an empty string is sent as empty rather than null.
            filters.Add("xFromDate", fromDate);
            filters.Add("xToDate", toDate);
            filters.Add("xMsgNo", msgNo);
            filters.Add("xMessageID", msgId);
            filters.Add("xTrackValue", trackValue);
            filters.Add("xRecpName", recpName);
            filters.Add("xFaxAddr", faxAddr);
            filters.Add("xEmail", email);
            filters.Add("xLocalCSID", localCSID);
            filters.Add("xSubject", subject);
            filters.Add("xStatusState", status);
            // An empty type/failed/held/printed/saved value goes as NULL (no filter): '' would reach the int parameter as 0.
            filters.Add("xMsgTypeID", String.IsNullOrEmpty(msgType) ? null : msgType);
            filters.Add("xIsFailed", String.IsNullOrEmpty(isFailed) ? null : isFailed);
            filters.Add("xIsHeld", String.IsNullOrEmpty(isHeld) ? null : isHeld);
            filters.Add("xRoutingInfo", routingInfo);
            filters.Add("xKeywords", keywords);
            // Each fix flag is sent as bool.ToString(), the text True or False, and pairs by name
            // with the value it governs: xFixMsgNo with xMsgNo, xFixSubject with xSubject, and so
            // on.
            filters.Add("xFixMsgNo", fixMsgNo.ToString());
            filters.Add("xFixMessageID", fixMsgId.ToString());
            filters.Add("xFixSubject", fixSubject.ToString());
            filters.Add("xFixTrackValue", fixTrackValue.ToString());
            filters.Add("xFixRecpName", fixRecpName.ToString());
            filters.Add("xFixFaxAddr", fixFaxAddr.ToString());
            filters.Add("xFixEmail", fixEmail.ToString());
            filters.Add("xFixLocalCSID", fixLocalCSID.ToString());
            filters.Add("xFixRoutingInfo", fixRoutingInfo.ToString());
            filters.Add("xIsPrinted", String.IsNullOrEmpty(isPrinted) ? null : isPrinted);
            filters.Add("xIsSave", String.IsNullOrEmpty(isSave) ? null : isSave);

            // This is one of the two search methods that pass a CultureInfo on to GetGridTable;
            // the other grid calls in this class pass null.
            return Retrieval.GetGridTable(GetGridType.SearchUserMsg, ErrorGroup.Message,
                pageNum, pageSize, orderByField, orderByType, filters, out itemCount, ci,
                _ConnStr);
        }

        /// <summary>
        /// Search To Domain Messages using quick search criteria
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="inclSubDomain"></param>
        /// <param name="userName"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="msgNo"></param>
        /// <param name="msgId"></param>
        /// <param name="trackValue"></param>
        /// <param name="recpName"></param>
        /// <param name="faxAddr"></param>
        /// <param name="email"></param>
        /// <param name="localCSID"></param>
        /// <param name="subject"></param>
        /// <param name="status"></param>
        /// <param name="msgType"></param>
        /// <param name="isFailed"></param>
        /// <param name="isHeld"></param>
        /// <param name="routingInfo"></param>
        /// <param name="keywords"></param>
        /// <param name="fixMsgNo"></param>
        /// <param name="fixMsgId"></param>
        /// <param name="fixSubject"></param>
        /// <param name="fixTrackValue"></param>
        /// <param name="pageNum"></param>
        /// <param name="pageSize"></param>
        /// <param name="orderByField"></param>
        /// <param name="orderByType"></param>
        /// <param name="itemCount"></param>
        /// <returns></returns>
        public IEnumerable<object> SearchDomainMsgDt(long domainID, bool inclSubDomain,
            string userName, bool fixUserName, string fromDate, string toDate, string msgNo,
            string msgId, string trackValue, string recpName, string faxAddr, string email,
            string localCSID, string subject, string status, string msgType, string isFailed, string isHeld,
            string routingInfo, string keywords, bool fixMsgNo, bool fixMsgId, bool fixSubject,
            bool fixTrackValue, bool fixRecpName, bool fixFaxAddr, bool fixEmail, bool fixLocalCSID,
            bool fixRoutingInfo, string isPrinted, string isSave,
            int pageNum, int pageSize, string orderByField, string orderByType,
            out int itemCount, CultureInfo ci)
        {
            // Overwritten by GetGridTable through the out argument.
            itemCount = 0;

            NameValueCollection filters = new NameValueCollection();
            // This method differs from SearchUserMsgDt only in its scope filters: domain ID,
            // whether sub-domains are included, and a user name with its own fix flag. The
            // remaining keys and null rules match.
            filters.Add("xDomainID", domainID.ToString());
            // inclSubDomain is sent as the text True or False, the same way as the fix flags.
            filters.Add("xIncludeSubDomain", inclSubDomain.ToString());
            filters.Add("xUserName", userName);
            filters.Add("xFixUserName", fixUserName.ToString());
            filters.Add("xFromDate", fromDate);
            filters.Add("xToDate", toDate);
            filters.Add("xMsgNo", msgNo);
            filters.Add("xMessageID", msgId);
            filters.Add("xTrackValue", trackValue);
            filters.Add("xRecpName", recpName);
            filters.Add("xFaxAddr", faxAddr);
            filters.Add("xEmail", email);
            filters.Add("xLocalCSID", localCSID);
            filters.Add("xSubject", subject);
            filters.Add("xStatusState", status);
            // An empty type/failed/held/printed/saved value goes as NULL (no filter): '' would reach the int parameter as 0.
            filters.Add("xMsgTypeID", String.IsNullOrEmpty(msgType) ? null : msgType);
            filters.Add("xIsFailed", String.IsNullOrEmpty(isFailed) ? null : isFailed);
            filters.Add("xIsHeld", String.IsNullOrEmpty(isHeld) ? null : isHeld);
            filters.Add("xRoutingInfo", routingInfo);
            filters.Add("xKeywords", keywords);
            filters.Add("xFixMsgNo", fixMsgNo.ToString());
            filters.Add("xFixMessageID", fixMsgId.ToString());
            filters.Add("xFixSubject", fixSubject.ToString());
            filters.Add("xFixTrackValue", fixTrackValue.ToString());
            filters.Add("xFixRecpName", fixRecpName.ToString());
            filters.Add("xFixFaxAddr", fixFaxAddr.ToString());
            filters.Add("xFixEmail", fixEmail.ToString());
            filters.Add("xFixLocalCSID", fixLocalCSID.ToString());
            filters.Add("xFixRoutingInfo", fixRoutingInfo.ToString());
            filters.Add("xIsPrinted", String.IsNullOrEmpty(isPrinted) ? null : isPrinted);
            filters.Add("xIsSave", String.IsNullOrEmpty(isSave) ? null : isSave);

            // The culture is forwarded here too, and the SearchDomainMsg grid type selects the
            // domain-wide query.
            return Retrieval.GetGridTable(GetGridType.SearchDomainMsg, ErrorGroup.Message,
                pageNum, pageSize, orderByField, orderByType, filters, out itemCount, ci,
                _ConnStr);
        }
        #endregion Search

        #region Email
        public IEnumerable<object> GetReplyGrid(long userID, int pageNum, int pageSize,
            string orderByField, string orderByType, out int itemCount)
        {
            // Overwritten by GetGridTable through the out argument. No try/catch here either.
            itemCount = 0;

            NameValueCollection filters = new NameValueCollection();
            filters.Add("xUserID", userID.ToString());
            // The folder filter is always the fixed text 1001, whatever the caller wants; only the
            // user, paging and sorting vary.
            filters.Add("xFolderID", "1001");

            return Retrieval.GetGridTable(GetGridType.Custom_Reply,
                ErrorGroup.Email, pageNum, pageSize, orderByField, orderByType, filters, out itemCount, null,
                _ConnStr);
        }
        #endregion Email

        //!++20140722; 2.14 release item -> QA remark 7 Mar 2013
        #region Approval

        //!++20211005
        public IEnumerable<object> GetApprovalGrid(long userID, int appFilter, string quickSearch,
            int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            // Overwritten by GetGridTable through the out argument.
            itemCount = 0;

            NameValueCollection filters = new NameValueCollection();
            filters.Add("xUserID", userID.ToString());
            // appFilter is sent as text under xFilterByType, next to the user ID and the
            // quick-search string.
            filters.Add("xFilterByType", appFilter.ToString());
            filters.Add("xSrchStr", quickSearch);

            return Retrieval.GetGridTable(GetGridType.Approval,
                ErrorGroup.Approval, pageNum, pageSize, orderByField, orderByType, filters, out itemCount, null,
                _ConnStr);
        }

        //!++20140321
        public Approval GetApprovalByID(long approvalReqID)
        {
            // The single-row lookup reads from Sql_Approval rather than Sql_Message and logs under
            // the Approval group.
            Approval ent = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, approvalReqID, DbType.Int64));
                ent = DbUtil.RetrieveObject<Approval>(Query.Sql_Approval.Sql_Get_Approval_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return ent;
        }

        //!++20140321
        public NameValueCollection GetApprovalCountByApprover(long userID)
        {
            NameValueCollection ent = new NameValueCollection();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                // GetTotalApprovalCount runs this same query text. Here the whole output becomes a
                // NameValueCollection, while there only column 0 of the first row is read.
                ent = DbUtil.RetrieveInColl(Query.Sql_Approval.Sql_Get_ApprovalCount_ByApprover, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return ent;
        }

        //!++20140321
        public int GetTotalApprovalCount(long userID)
        {
            // Stays 0 when the query returns no row.
            int count = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Approval.Sql_Get_ApprovalCount_ByApprover, dpc, _ConnStr))
                {
                    // Only the first column of the first row is kept, read as a 32-bit integer.
                    // Any other columns and rows of the shared approver-count query are ignored.
                    if (conn.DataReader.Read())
                        count = conn.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return count;
        }

        /// <summary>
        /// Returns the Approval Status of the message
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public int GetMessageApprovalStatus(long messageId)
        {
            // Also 0 when no row comes back, so a missing message reads the same as a status value
            // of 0.
            int approvalStatus = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, messageId, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Approval.Sql_Get_Message_ApprovalStatus, dpc, _ConnStr))
                {
                    // The approval status must be a 32-bit integer column, because it is read with
                    // GetInt32.
                    if (conn.DataReader.Read())
                        approvalStatus = conn.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return approvalStatus;
        }

        #endregion Approval

        #region Wflow

        public List<WFRenderJob> GetFailedRenderByJob(long jobID)
        {
            // Reads from Sql_Render and logs under the WorkflowStation group; otherwise it is a
            // plain keyed list lookup.
            List<WFRenderJob> ent = new List<WFRenderJob>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, jobID, DbType.Int64));

                ent = DbUtil.RetrieveObjectList<WFRenderJob>(Query.Sql_Render.Sql_Get_FailedRender_ByJob, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.WorkflowStation, ErrorLevel.Error);
                throw;
            }
            return ent;
        }

        #endregion Wflow

        #region User Msg

        public string[] GetMessageIDList(long userID, int folderID, int isRead, string startDate, string endDate,
            bool sortDesc, int maxResults, int downloadOption)
        {
            // Stays null when nothing is read, so callers get null rather than an empty array for
            // an empty folder.
            string[] msgIDList = null;
            // Declared outside try so the finally block can close it; unlike the other reader
            // methods, this one uses no using block.
            DataConnector conn = null;
            try
            {
                // ParseExact tries these three formats: date and time with seconds, date and time
                // without seconds, and date only. Any other shape throws FormatException, which is
                // logged and rethrown.
                string[] fmt = new string[] { "yyyyMMdd.HHmmss", "yyyyMMdd.HHmm", "yyyyMMdd" };

                DataParameterCollection dpc = new DataParameterCollection();
                // The slots here are user in pParam, folder in pParam1, maxResults in pParam2 and
                // isRead in pParam3. GetMessageList puts isRead in pParam2 instead, so each list
                // query must use its own slot names.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, folderID, DbType.Int32));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, maxResults, DbType.Int32));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam3, isRead, DbType.Int32));
                // An empty start date becomes a far-past fixed bound, which leaves the range open
                // at the start.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam4,
                    (String.IsNullOrEmpty(startDate) ? new DateTime(1900, 1, 1)
                    : DateTime.ParseExact(startDate, fmt, null, DateTimeStyles.None)), DbType.DateTime));
                // An 8-character end date (date only) gets .235959 appended, so it matches the
                // first format and covers the whole day up to 23:59:59. A longer value is parsed
                // as given, so one ending in HHmm stops at the start of that minute. An empty end
                // date becomes a far-future bound.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam5,
                    (String.IsNullOrEmpty(endDate) ? new DateTime(2999, 1, 1)
                    : DateTime.ParseExact((endDate.Length == 8 ? string.Format("{0}.235959", endDate) : endDate),
                    fmt, null, DateTimeStyles.None)), DbType.DateTime));
                //!++20170804; 2.26 release item -> WIN-235
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam6, downloadOption, DbType.Int32));
                //--
                if (sortDesc)
                    conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_UserMsg_List_Desc, dpc, _ConnStr);
                else
                    conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_UserMsg_List_Asc, dpc, _ConnStr);

                // ArrayList collects the IDs because the row count is not known until the reader
                // is finished.
                ArrayList al = new ArrayList();
                // Each row's second column (index 1) is read as Int64 and stored as text; column 0
                // is ignored.
                while (conn.DataReader.Read())
                    al.Add(conn.DataReader.GetInt64(1).ToString());

                // The array is only created when at least one ID was read; otherwise msgIDList
                // stays null.
                if (al.Count > 0)
                {
                    msgIDList = new string[al.Count];
                    al.CopyTo(msgIDList, 0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            finally
            {
                // Runs on success and on failure: it closes the reader, then the connection, then
                // disposes the connector. It is skipped only if ExecuteReader itself threw before
                // conn was set.
                if (conn != null)
                {
                    conn.CloseReader();
                    conn.CloseConnection();
                    conn.Dispose();
                }
            }

            return msgIDList;
        }

        //!++20190215
        public IEnumerable<object> GetMessageList(long userID, int folderID, int isRead, string startDate, string endDate,
            bool sortDesc, int maxResults, int downloadOption, int pageNum)
        {
            // The empty start value is replaced by whichever paginated query runs below.
            IEnumerable<object> msgIDList = Enumerable.Empty<object>();
            try
            {
                // Same date formats and bound rules as GetMessageIDList, including the .235959
                // suffix for date-only end values.
                string[] fmt = new string[] { "yyyyMMdd.HHmmss", "yyyyMMdd.HHmm", "yyyyMMdd" };

                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam1, folderID, DbType.Int32));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam2, isRead, DbType.Int32));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam3,
                    (String.IsNullOrEmpty(startDate) ? new DateTime(1900, 1, 1)
                    : DateTime.ParseExact(startDate, fmt, null, DateTimeStyles.None)), DbType.DateTime));
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam4,
                    (String.IsNullOrEmpty(endDate) ? new DateTime(2999, 1, 1)
                    : DateTime.ParseExact((endDate.Length == 8 ? string.Format("{0}.235959", endDate) : endDate),
                    fmt, null, DateTimeStyles.None)), DbType.DateTime));
                
                // downloadOption sits in pParam5 here, one slot lower than in GetMessageIDList,
                // because isRead moved up to pParam2.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam5, downloadOption, DbType.Int32));
                // Page number and page size use the literal names @xPageNum and @xPageSize rather
                // than Sql_Parameter slots. maxResults serves as the page size.
                dpc.Add(new InputDataParameter("@xPageNum", pageNum, DbType.Int32));
                dpc.Add(new InputDataParameter("@xPageSize", maxResults, DbType.Int32));
                // sortDesc only picks between the descending and ascending pagination queries;
                // both receive the same parameters.
                if (sortDesc)
                    msgIDList = DbUtil.Query(Query.Sql_Message.Sql_Get_UserMsg_List_Pagination_Desc,
                        dpc, CommandType.Text, _ConnStr);
                else
                    msgIDList = DbUtil.Query(Query.Sql_Message.Sql_Get_UserMsg_List_Pagination_Asc,
                        dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return msgIDList;
        }

        public int GetNewMsgCount(long userID, int folderID)
        {
            // Stays 0 only if the method never reaches the assignment, which cannot happen without
            // an exception, so the result is always the function's value.
            int cnt = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Function.FN_fxfn_New_MsgCount2_get.pUserID, userID, DbType.Int64));
                dpc.Add(new InputDataParameter(Function.FN_fxfn_New_MsgCount2_get.pFolderID, folderID, DbType.Int32));
                // The Int32 return-value parameter must be added before ExecuteSP runs, because
                // the function writes its count into it.
                dpc.Add(new ReturnValueDataParameter(Function.FN_fxfn_New_MsgCount2_get.pCount, null, DbType.Int32));
                DbUtil.ExecuteSP(Function.FN_fxfn_New_MsgCount2_get.FN_Name, dpc, _ConnStr);

                // Read back from the same collection by name and converted with Convert.ToInt32.
                cnt = Convert.ToInt32(dpc[Function.FN_fxfn_New_MsgCount2_get.pCount].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return cnt;
        }

        #endregion User Msg

        #region Common

        public string GetMsgStatus(long msgID)
        {
            // The empty string is returned when the query yields no row.
            string status = string.Empty;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.Int64));

                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Message.Sql_Get_MsgStatus, dpc, _ConnStr))
                {
                    // GetString(0) returns the value without trimming and does not turn a database
                    // NULL into an empty string. This differs from GetMessageStatusByID, which
                    // reads a named column through ToString and trims it.
                    if (conn.DataReader.Read())
                        status = conn.DataReader.GetString(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }
            return status;
        }

        /// <summary>
        /// Get the token value stored in database based on the token id that was
        /// passed into this function.
        /// </summary>
        /// <param name="tokenID"></param>
        /// <returns></returns>
        public string GetTokenValue(string tokenID, string delimiter, IDictionary tokenSetValues)
        {
            // Stays empty when the token ID is unknown, when the stored SQL is blank, or when the
            // lookup returns only blank values.
            string val = string.Empty;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // The token ID is bound as a String of size 100.
                dpc.Add(new InputDataParameter(Function.FN_fxfn_Token_Query_get.pTokenID, tokenID, DbType.String, 100));

                using (DataConnector conn = DbUtil.ExecuteReader(Function.FN_fxfn_Token_Query_get.Sql, dpc, _ConnStr))
                {
                    if (conn.DataReader.Read())
                    {
                        // Column 0 holds the token name used to find the caller's value, and
                        // column 1 holds the SQL text that resolves the token.
                        string xToken = conn.DataReader.GetString(0);
                        string sql = conn.DataReader.GetString(1);
                        // Stays empty when no key in tokenSetValues matches the token name; the
                        // lookup then still runs with an empty value.
                        string refValue = string.Empty;
                        // Walks the caller's dictionary and keeps the value whose key text equals
                        // the token name exactly, with a case-sensitive ordinal comparison. The
                        // first match wins because of the break.
                        foreach (DictionaryEntry item in tokenSetValues)
                        {
                            if (item.Key.ToString().Equals(xToken))
                            {
                                refValue = item.Value.ToString().Trim();
                                break;
                            }
                        }
                        // Every occurrence of the delimiter is removed; for example, delimiter |
                        // turns |ABC| into ABC. The delimiter must be non-empty, because
                        // String.Replace throws for a null or empty old value.
                        refValue = refValue.Replace(delimiter, string.Empty).Trim();
                        // Each ? in the stored SQL becomes the trimmed pRefValue parameter name.
                        // This turns positional placeholders into the one named parameter that
                        // LookupTokenValue binds, so a query with two ? marks uses the same value
                        // twice.
                        sql = sql.Replace("?", Function.FN_fxfn_Token_Query_get.pRefValue.Trim());
                        // A blank or whitespace-only SQL text skips the second query, leaving val
                        // empty.
                        if (!string.IsNullOrWhiteSpace(sql))
                            val = LookupTokenValue(refValue, sql);
                    }
                }
            }
            catch(Exception)
            {
                // Rethrown without logging. GetTokenList logs failures under the Tokenize group,
                // but a direct caller of this method gets no log entry from it.
                throw;
            }
            return val;
        }

        /// <summary>
        /// Lookup the table for value
        /// </summary>
        /// <param name="refValue"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        private string LookupTokenValue(string refValue, string sql)
        {
            // Builds the result by joining values from every row, not just the first.
            StringBuilder sb = new StringBuilder();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // refValue is bound as a String of size 1000 under pRefValue, the name that
                // GetTokenValue substituted for each ? in the SQL.
                dpc.Add(new InputDataParameter(Function.FN_fxfn_Token_Query_get.pRefValue, refValue, DbType.String, 1000));

                using (DataConnector conn = DbUtil.ExecuteReader(sql, dpc, _ConnStr))
                {
                    // All rows are read, and only the first column of each is used.
                    while (conn.DataReader.Read())
                    {
                        // Values that are blank after trimming are skipped, but kept values are
                        // appended untrimmed and with no separator. For example, rows A, a blank
                        // and B give AB.
                        if (!string.IsNullOrWhiteSpace(conn.DataReader.GetValue(0).ToString().Trim()))
                            sb.Append(conn.DataReader.GetValue(0).ToString());
                    }
                }
            }
            catch (Exception)
            {
                // Rethrown without logging, like GetTokenValue.
                throw;
            }
            return sb.ToString();
        }


        public List<KeyValuePair<string, string>> GetTokenList(string delimiter, IDictionary tokenSetValues)
        {
            // Holds one entry per token row, in reader order, with duplicates kept because a list
            // is used rather than a dictionary.
            List<KeyValuePair<string, string>> tokenList = new List<KeyValuePair<string,string>>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                // The token list query takes no parameters, so the collection passed is empty.
                using (DataConnector conn = DbUtil.ExecuteReader(Query.Sql_Data_Retrieval.Sql_Get_TokenList, dpc, _ConnStr))
                {
                    while (conn.DataReader.Read())
                    {
                        // The token name is read by column name and trimmed before being used as
                        // the key.
                        string xToken = conn.DataReader["xTokenID"].ToString().Trim();
                        // Each token triggers GetTokenValue while this reader is still open, and
                        // each call runs one token query plus at most one lookup. With three
                        // tokens that is up to seven queries in total.
                        string refValue = GetTokenValue(xToken, delimiter, tokenSetValues);
                        KeyValuePair<string, string> tk = new KeyValuePair<string, string>(xToken, refValue);
                        tokenList.Add(tk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from the nested token calls surface here too and are logged under the
                // Tokenize group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Tokenize, ErrorLevel.Error);
                throw;
            }
            return tokenList;
        }

        #endregion Common

        //!++20210223; 
        #region Message Data

        public IEnumerable<object> GetMessageContent(long xsactID)
        {
            // The empty start value is replaced by the content rows on success.
            IEnumerable<object> ds = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));
               
                // Content is fetched per transaction and returned as untyped rows; failures are
                // logged under the Recipient group.
                ds = DbUtil.Query(Query.Sql_Message.Sql_Get_Xsact_Msg_Content,
                    dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Recipient, ErrorLevel.Error);
                throw;
            }
            return ds;
        }



        #endregion

        //!++20211007
        #region Functions
        public string GetApprovalReqList(long messageID)
        {
            // The empty string is overwritten by the trimmed function result on success.
            string result = string.Empty;
            
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();


                dpc.Add(new InputDataParameter(Function.FN_fxfn_ApprovalReqList_get.pMessageID, messageID, DbType.Int64));
                // The string return-value parameter, sized 1000, must be present before the call
                // so the function can write its result into it.
                dpc.Add(new ReturnValueDataParameter(Function.FN_fxfn_ApprovalReqList_get.pReturnVal, null, DbType.String, 1000));
                // Uses ExecuteFunction, whereas the other function calls in this class go through
                // ExecuteSP. The result is read back the same way, by parameter name.
                DbUtil.ExecuteFunction(Function.FN_fxfn_ApprovalReqList_get.FN_Name, dpc, _ConnStr);

                result = dpc[Function.FN_fxfn_ApprovalReqList_get.pReturnVal].Value.ToString().Trim();

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return result;
        }
        public int IsNotifySuccess(long xsactID, long msgID)
        {
            // Replaced by the function's converted result, or left unreturned when an exception is
            // rethrown.
            int result = 0;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                dpc.Add(new InputDataParameter(Function.FN_fxfn_Notify_IsSuccess.pMsgTransactID, xsactID, DbType.Int64));
                dpc.Add(new InputDataParameter(Function.FN_fxfn_Notify_IsSuccess.pMsgID, msgID, DbType.Int64));
                // The return value is declared as a String of size 1000 even though the method
                // returns an int.
                dpc.Add(new ReturnValueDataParameter(Function.FN_fxfn_Notify_IsSuccess.pReturnVal, null, DbType.String, 1000));
                DbUtil.ExecuteFunction(Function.FN_fxfn_Notify_IsSuccess.FN_Name, dpc, _ConnStr);

                // Convert.ToInt32 parses the returned text. For example, "1" becomes 1, while
                // non-numeric text throws FormatException, which is logged under the Approval
                // group and rethrown.
                result = Convert.ToInt32(dpc[Function.FN_fxfn_Notify_IsSuccess.pReturnVal].Value);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return result;
        }

        //++20140410; Query Message by MID
        public string GetMessageIdByMid(string mid)
        {
            // Stays empty only up to the assignment below; any path that does not assign it throws
            // instead.
            string xMessageId = "";

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                // The MID is bound as a String in the generic pParam slot.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, mid, DbType.String));

                // The row is mapped to a dynamic object, so the property name xMessageID is
                // checked only at run time.
                dynamic msg = DbUtil.RetrieveObject<dynamic>(Query.Sql_Message.Sql_Get_Message_ByMID, dpc, _ConnStr);
                // If RetrieveObject yields null, reading xMessageID on the null dynamic throws a
                // runtime binder exception, which the catch below logs and rethrows.
                xMessageId = msg.xMessageID.ToString();
            }
            catch (Exception ex)
            {
                // The log entry wraps the error in a new exception whose message names the MID.
                // The bare throw then rethrows the original exception, not the wrapper.
                LoggerManager.LogError(_ConnStr,
                    new Exception("Unable to retrieve message " + mid, ex),
                    ErrorGroup.Message, ErrorLevel.Error);
                throw;
            }


            return xMessageId;
        }

        //!++20140513; To get the Approval ReqID that belongs to the msg
        public string GetApprovalReqID(string msgID)
        {
            // Stays empty when no approval request row is found.
            string approvalReqID = string.Empty;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection();

                // The message ID arrives as text and is bound as a String, unlike the Int64
                // message keys elsewhere.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, msgID, DbType.String));

                dynamic obj = DbUtil.RetrieveObject<dynamic>(Query.Sql_Message.Sql_Get_ApprovalReqID_ByMID, dpc, _ConnStr);

                // The null check makes a missing row return the empty string instead of throwing,
                // unlike GetMessageIdByMid.
                if (obj != null)
                    approvalReqID = obj.xApprovalReqID.ToString();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Approval, ErrorLevel.Error);
                throw;
            }
            return approvalReqID;
        }
        #endregion Functions
    }
}
