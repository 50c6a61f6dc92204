/*
 * Supplies the T-SQL text for reading messages, their transactions, transmissions, owners,
 * tracking records, documents and user message lists, as static read-only strings that callers run
 * with their own bound parameters. Each property returns the same literal every time; only the
 * schedule and queue builders compose text, splicing a digit-filtered address type into a table
 * name and a join condition. Parameters follow the pattern @xParam, @xParam1, @xParam2 and so on,
 * but the meaning of each position differs per query, so callers must bind the exact names each
 * string uses. Most reads carry NOLOCK hints, so they do not wait on writers and can see
 * uncommitted rows.
 */
using System.Text;

namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Holds no state: every member is static and either returns a constant string or builds one
    /// from its argument, so members can be called in any order and from any thread.
    /// </summary>
    public static class Sql_Message {
        public static string Sql_Get_Message_ByID {
            get {
                // Under the default CONCAT_NULL_YIELDS_NULL setting, xMsgNote is NULL when either
                // part is NULL; for example 'Call back' + ' today' gives 'Call back today', but
                // 'Call back' + NULL gives NULL.
                return @"SELECT *, xNote + xOverflowNote AS xMsgNote 
									FROM dbo.fxtb_Messages WITH (NOLOCK) 
									WHERE xMessageID = @xParam;";
            }
        }

        public static string Sql_Get_Message_ByMID {
            get {
                return @"SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xMID = @xParam;";
            }
        }

        public static string Sql_Get_ApprovalReqID_ByMID {
            get {
                return @"SELECT xApprovalReqID FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) WHERE xMessageID = @xParam;";
            }
        }

        /// <summary>
        /// Builds the summary view of one message joined with its approval request, the render
        /// record of its first transaction and its count of tracking records.
        /// </summary>
        public static string Sql_Get_MessageInfo_ByID {
            get {
                // DISTINCT TOP 1 with ORDER BY a.xApprovedDate DESC keeps only the approval row
                // with the latest approved date; in SQL Server NULL dates sort last under DESC, so
                // an undated request is chosen only when none has a date. A message with no
                // approval request still returns one row through the LEFT JOINs, with
                // xApprovalDesc, xApprovalReply and xFromUserID as empty strings and
                // xApprovalStatusID as 0. The render join uses only the transaction with sequence
                // 1.
                return @"SELECT DISTINCT TOP 1 m.xMessageID, m.xMsgNo, m.xUserID 
							,m.xCrDate 
							,m.xScheduleDate 
							,m.xMsgTypeID 
							,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMsgTypeDef
							,m.xSenderName 
							,m.xSenderCompName
							,m.xSubject
							,m.xNote
							,m.xOverflowNote
							,m.xBillingCode
							,m.xCompleteDate
							,m.xTagName
							,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(m.xMessageID),'') AS xImagePath 
							,r.xStorageID 
							,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID)) AS xMsgStatus
							,dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID) AS xMsgStatusID
							,m.xFolderID 
							,ISNULL(a.xDesc,'') AS xApprovalDesc
							,ISNULL(xReply,'') AS xApprovalReply
							,ISNULL(a.xReqStatus,0) AS xApprovalStatusID
							,ISNULL(a.xFromUserID, '') AS xFromUserID
							,ISNULL(dbo.fxfn_User_Display_get(a.xFromUserID),'') xFromUser
							,dbo.fxfn_Msg_StatusDef_get(xReqStatus)xApprovalStatus
							, (SELECT COUNT(*) 
														FROM fxtb_Messages_Track_Rec
														WHERE (xMessageID = m.xMessageID)) AS xTrackRecCount
							,dbo.fxfn_ApprovalReqList_get(m.xMessageID) AS xApprovalReqList							
							,ISNULL(dbo.fxfn_User_Display_get(xAssignToUserID),'') AS xApprovalBy				
							,ISNULL(xAssignToUserID, '') AS xAssignToUserID
							,a.xApprovedDate
					FROM dbo.fxtb_Messages m WITH (NOLOCK) 
							LEFT JOIN dbo.fxtb_ApprovalReqList a ON m.xMessageID = a.xMessageID 
							LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID AND t.xMsgTransactSeq = 1) 
							LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID) 
					WHERE m.xMessageID = @xParam 
					ORDER BY a.xApprovedDate DESC;";
            }
        }

        public static string Sql_Get_MessageDetails_ByID {
            get {
                // xDocCount and xTransactCount are NULL, not 0, when nothing matches, because a
                // grouped COUNT subquery returns no row at all in that case. xComplCount,
                // xProcessCount and xFailCount call the same function with 0, 3 and 1 and come
                // back as trimmed text, defaulting to '0'. The history join keeps only rows with
                // xActionID 7005, so xSentBy is empty when no such row exists, and the message row
                // repeats once per matching history row.
                return @"SELECT  m.xMessageID 
							    ,m.xMsgNo 
							    ,m.xCrDate 
							    ,m.xScheduleDate 
                                ,m.xNote
		                        ,m.xOverflowNote
							    ,m.xCompleteDate 
                                ,m.xTagName
							    ,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMessageType 
							    ,m.xMsgTypeID
							    ,dbo.fxfn_User_UserName_get(m.xUserID) AS xOwnerUserName 
							    ,dbo.fxfn_Domain_DomainName_get(m.xDomainID) AS xOwnerDomainName 
							    ,m.xSubject 
							    ,dbo.fxfn_msg_Tracking_Concat(m.xMessageID) AS xTrackValue 
							    ,(SELECT COUNT(d.xDocumentID) FROM dbo.fxtb_Messages_Docs d WITH (NOLOCK) WHERE d.xMessageID = m.xMessageID GROUP BY d.xMessageID) xDocCount 
							    ,(SELECT COUNT(t.xMessageID) FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) WHERE t.xMessageID = m.xMessageID AND t.xIsNotifyTransaction = 0 GROUP BY t.xMessageID) xTransactCount 
							    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,0),0))) AS N'xComplCount' 
							    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,3),0))) AS N'xProcessCount' 
							    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,1),0))) AS N'xFailCount' 
							    ,m.xBillingCode 
							    ,ISNULL(dbo.fxfn_User_UserName_get(al.xPriUserID),'') AS xSentBy 
							    ,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID)) AS xStatus
                                ,dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID) AS xMsgStatusID
							    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
							    LEFT JOIN dbo.fxtb_Messages_Historys al WITH (NOLOCK) ON (m.xMessageID = al.xMessageID AND al.xActionID = 7005)
							    WHERE m.xMessageID = @xParam;";
            }
        }

        public static string Sql_Get_MsgDetails_ByMsgIDUID {
            get {
                // The WHERE on o.xUserID drops every row whose OUTER APPLY found no owner, so a
                // user who does not own the message gets an empty result. xIsRead maps the owner's
                // xProcessSignID: 1 gives 0, any of 2 through 6 gives 1, and any other value or
                // NULL gives NULL; for example xProcessSignID 4 gives xIsRead = 1.
                return @"SELECT TOP 1 m.xMessageID 
											,m.xMsgNo 
											,m.xCrDate 
											,m.xScheduleDate 
											,m.xCompleteDate 
											,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMessageType 
											,dbo.fxfn_User_UserName_get(m.xUserID) AS xOwnerUserName 
											,dbo.fxfn_Domain_DomainName_get(m.xDomainID) AS xOwnerDomainName 
											,m.xSubject 
											,dbo.fxfn_msg_Tracking_Concat(m.xMessageID) AS xTrackValue 
											,(SELECT COUNT(d.xDocumentID) FROM dbo.fxtb_Messages_Docs d WITH (NOLOCK) WHERE d.xMessageID = m.xMessageID GROUP BY d.xMessageID) xDocCount 
											,(SELECT COUNT(t.xMessageID) FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) WHERE t.xMessageID = m.xMessageID AND t.xIsNotifyTransaction = 0 GROUP BY t.xMessageID) xTransactCount 
											,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,0),0))) AS N'xComplCount' 
											,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,3),0))) AS N'xProcessCount' 
											,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,1),0))) AS N'xFailCount' 
											,m.xBillingCode 
											,CONVERT(bit,CASE WHEN o.xProcessSignID IN (1) THEN 0 
															WHEN o.xProcessSignID IN (2,3,4,5,6) THEN 1 
											END) AS xIsRead 
											,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID)) AS xStatus
									FROM dbo.fxtb_Messages m WITH (NOLOCK) 
									OUTER APPLY (SELECT xUserID, xProcessSignID FROM dbo.fxtb_Messages_Owners WITH(NOLOCK) WHERE xMessageID = m.xMessageID) o
									WHERE m.xMessageID = @xParam AND o.xUserID = @xParam1;";
            }
        }

        public static string Sql_Get_MsgDetails_ByUserMsgId {
            get {
                // Starts from the owner table and inner joins the message, so an owner row whose
                // message is missing yields nothing; the users join is LEFT, leaving
                // xUserID_MsgOwners NULL when the user row is absent.
                return @"SELECT TOP 1 m.xMessageID 
									,m.xMsgNo 
									,m.xCrDate 
									,m.xScheduleDate 
									,m.xCompleteDate 
									,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMessageType 
									,dbo.fxfn_User_UserName_get(m.xUserID) AS xOwnerUserName 
									,dbo.fxfn_Domain_DomainName_get(m.xDomainID) AS xOwnerDomainName 
									,m.xSubject 
									,dbo.fxfn_msg_Tracking_Concat(m.xMessageID) AS xTrackValue 
									,(SELECT COUNT(d.xDocumentID) FROM dbo.fxtb_Messages_Docs d WITH (NOLOCK) WHERE d.xMessageID = m.xMessageID GROUP BY d.xMessageID) xDocCount 
									,(SELECT COUNT(t.xMessageID) FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) WHERE t.xMessageID = m.xMessageID AND t.xIsNotifyTransaction = 0 GROUP BY t.xMessageID) xTransactCount 
									,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,0),0))) AS N'xComplCount' 
									,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,3),0))) AS N'xProcessCount' 
									,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(m.xMessageID,1),0))) AS N'xFailCount' 
									,m.xBillingCode 
									,CONVERT(bit,CASE WHEN o.xProcessSignID IN (1) THEN 0 
													WHEN o.xProcessSignID IN (2,3,4,5,6) THEN 1 
									END) AS xIsRead 
									,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(m.xMessageID)) AS xStatus
									,u.xUserID AS xUserID_MsgOwners
			FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
			INNER JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
			LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (u.xUserID = o.xUserID)  
			WHERE o.xUserMsgID = @xParam ";
            }
        }

        public static string Sql_Get_Message_ByXsact {
            get {
                return @"SELECT m.* 
									FROM dbo.fxtb_Messages m WITH (NOLOCK) 
									,dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
									WHERE m.xMessageID = t.xMessageID AND t.xMsgTransactID = @xParam;";
            }
        }

        /// <summary>
        /// Lists the template components of one transaction, ordered by xComptSeq so callers
        /// receive them in sequence order.
        /// </summary>
        public static string Sql_Get_Component_ByXsact
        {
            get
            {
                return @"SELECT xTemplateID, xAddressTypeID, xComptSeq ,xUsageRef ,xFileExtension ,xData 
                FROM dbo.fxtb_Messages_Template_Compts WITH (NOLOCK) 
                WHERE xMsgTransactID = @xParam 
                ORDER BY xComptSeq;";
            }
        }

        public static string Sql_Get_XsactList_ByMsg {
            get {
                // Transmission statistics default to 0, '' or 'No Error' when the per-transaction
                // functions return NULL. xTransactTitle joins recipient name and display address
                // with ' - ', so 'Ann' and 'x100' give 'Ann - x100' and a NULL address gives 'Ann
                // - '. xNotifyAddress takes one canonical address from RRS or RRF notification
                // records, and xIsRRSOn and xIsRRFOn are 1 when at least one record of that code
                // exists, otherwise 0.
                return @"SELECT DISTINCT t.xMsgTransactSeq, t.xMessageID
									,t.xCrDate 
									,t.xMsgTransactID 
									,t.xTransactStatus
									,t.xRecpName
									,t.xRecpCompName
									,t.xMsgDisplayAddr 
									,t.xMsgCanonicalAddr 
									,t.xRecpName + ' - ' + ISNULL(xMsgDisplayAddr,'') AS xTransactTitle
									,t.xBaseAddrTypeID
									,t.xAddressTypeID
									,t.xLocalCSID 
									,t.xDocumentID 
									,t.xFaxDialString
									,dbo.fxfn_Address_TypeName_get(t.xAddressTypeID) AS xAddressTypeDef
									,t.xMsgCompleteDate 
									,t.xTransactAsTypeID 
									,dbo.fxfn_Msg_TransactAsTypeDef_get(t.xTransactAsTypeID) AS xTransactAsTypeDef
									,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(t.xMsgTransactID),0) AS xAttemptCount
									,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(t.xMsgTransactID),0) AS xInitPageCount
									,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(t.xMsgTransactID),0) AS xSentPageCount
									,ISNULL(dbo.fxfn_XmitTime_get_byXsact(t.xMsgTransactID),0) AS xTransmitTimeTotal
									,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(t.xMsgTransactID),0) AS xTransmitErrID
									,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') AS xTransmitErrInfo
									,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(t.xMsgTransactID),'') AS xRemoteCSID
									,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(t.xMsgTransactID),'') AS xTransmitSpeed 
									,dbo.fxfn_Msg_StatusDef_get(t.xTransactStatus) AS xMsgTransactStatusDef
									,dbo.fxfn_xsactDocFilePath_get_byXsactID(t.xMsgTransactID) xDocImagePath 
									,r.xStorageID
									,(SELECT TOP 1 xCanonicalAddress FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode IN (N'RRS',N'RRF') GROUP BY xCanonicalAddress) xNotifyAddress 
                  ,(SELECT CASE WHEN COUNT(*) > 0 THEN 1 ELSE 0 END FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode = N'RRS') xIsRRSOn 
                  ,(SELECT CASE WHEN COUNT(*) > 0 THEN 1 ELSE 0 END FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode = N'RRF') xIsRRFOn 
								FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID)
								WHERE t.xMessageID = @xParam 
								AND t.xIsNotifyTransaction = 0 
								ORDER BY t.xMsgTransactSeq;";
            }
        }

        public static string Sql_Get_XsactList_ByMsg_Page {
            get {
                // OFFSET and FETCH depend on the ORDER BY before them; @xParam1 = 20 and @xParam2
                // = 10 return the 21st through 30th transactions by sequence. An offset past the
                // end returns no rows, while SQL Server rejects a negative offset or a fetch count
                // below 1.
                return @"
	                        SELECT DISTINCT 
		                        t.xMsgTransactSeq
		                        ,t.xMessageID	
		                        ,t.xCrDate 
		                        ,t.xMsgTransactID 
		                        ,t.xTransactStatus
		                        ,t.xRecpName
		                        ,t.xRecpCompName
		                        ,t.xMsgDisplayAddr 
		                        ,t.xMsgCanonicalAddr 
		                        ,t.xRecpName + ' - ' + ISNULL(xMsgDisplayAddr,'') AS xTransactTitle
		                        ,t.xBaseAddrTypeID
		                        ,t.xAddressTypeID
		                        ,t.xLocalCSID 
		                        ,t.xDocumentID 
		                        ,t.xFaxDialString
		                        ,dbo.fxfn_Address_TypeName_get(t.xAddressTypeID) AS xAddressTypeDef
		                        ,t.xMsgCompleteDate 
		                        ,t.xTransactAsTypeID 
		                        ,dbo.fxfn_Msg_TransactAsTypeDef_get(t.xTransactAsTypeID) AS xTransactAsTypeDef
		                        ,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(t.xMsgTransactID),0) AS xAttemptCount
		                        ,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(t.xMsgTransactID),0) AS xInitPageCount
		                        ,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(t.xMsgTransactID),0) AS xSentPageCount
		                        ,ISNULL(dbo.fxfn_XmitTime_get_byXsact(t.xMsgTransactID),0) AS xTransmitTimeTotal
		                        ,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(t.xMsgTransactID),0) AS xTransmitErrID
		                        ,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') AS xTransmitErrInfo
		                        ,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(t.xMsgTransactID),'') AS xRemoteCSID
		                        ,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(t.xMsgTransactID),'') AS xTransmitSpeed 
		                        ,dbo.fxfn_Msg_StatusDef_get(t.xTransactStatus) AS xMsgTransactStatusDef
		                        ,dbo.fxfn_xsactDocFilePath_get_byXsactID(t.xMsgTransactID) xDocImagePath 
		                        ,r.xStorageID
		                        ,(SELECT TOP 1 xCanonicalAddress FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode IN (N'RRS',N'RRF') GROUP BY xCanonicalAddress) xNotifyAddress 
		                        ,(SELECT CASE WHEN COUNT(*) > 0 THEN 1 ELSE 0 END FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode = N'RRS') xIsRRSOn 
		                        ,(SELECT CASE WHEN COUNT(*) > 0 THEN 1 ELSE 0 END FROM dbo.fxtb_Notify_Shadow_Rec WHERE xMsgTransactID = t.xMsgTransactID AND xNotifyDefCode = N'RRF') xIsRRFOn 
	                        FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
	                        LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID)
	                        WHERE t.xMessageID = @xParam  
	                        AND t.xIsNotifyTransaction = 0 
                            ORDER BY t.xMsgTransactSeq 
                            OFFSET @xParam1 ROWS
                            FETCH NEXT @xParam2 ROWS ONLY;";
            }
        }

        public static string Sql_Count_XsactList_ByMsg_Page {
            get {
                return @"
	                     SELECT COUNT(xMsgTransactSeq) as Total
	                        FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK)
	                        WHERE xMessageID = @xParam  
	                        AND xIsNotifyTransaction = 0;";
            }
        }

        /// <summary>
        /// Lists distinct notification addresses of one transaction, limited to the RRS and RRF
        /// codes, the same code filter the xNotifyAddress column of the transaction lists uses.
        /// </summary>
        public static string Sql_Get_NotifyList_ByXsact {
            get {
                return @"SELECT DISTINCT xDisplayAddress, xCanonicalAddress, xAddressTypeID
									FROM dbo.fxtb_Notify_Shadow_Rec WITH (NOLOCK) 
									WHERE xMsgTransactID = @xParam 
												AND xNotifyDefCode IN (N'RRS',N'RRF') ";
            }
        }

        public static string Sql_Get_XsactList {
            get {
                return @"SELECT * FROM dbo.fxfn_XsactList_get(@xParam, @xParam1)";
            }
        }

        public static string Sql_Get_Xsact_ByID {
            get {
                // For a notification transaction the user and domain come straight from
                // xNotifyUserID and xNotifyDomainID; for a regular one they come from the user
                // looked up by transaction ID, with -1 when that lookup returns NULL; any other
                // xIsNotifyTransaction value, NULL included, also gives -1. Most other columns
                // fall back to -1, 0 or empty text. The message join is LEFT, so a transaction
                // with no message row still returns, with xIsOutbound 0 because the CASE yields 1
                // only when xMsgTypeID is 1.
                return @"SELECT CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyUserID 
                              WHEN a.xIsNotifyTransaction = 0 THEN ISNULL(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID),-1)   
                              ELSE -1
                        END xUserID
                        ,CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyDomainID 
                                WHEN a.xIsNotifyTransaction = 0 THEN ISNULL(dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)),-1) 
                                ELSE -1 
                         END xDomainID 
                        ,ISNULL(a.xMessageID,-1) xMessageID
                        ,ISNULL(a.xMsgTransactID,-1) xMsgTransactID  
                        ,ISNULL(a.xTransactStatus,-1) xTransactStatus  
                        ,ISNULL(a.xAddressTypeID,-1) xAddressTypeID 
                        ,ISNULL(a.xMsgDisplayAddr,N'') xMsgDisplayAddr 
                        ,ISNULL(a.xMsgCanonicalAddr,N'') xMsgCanonicalAddr 
                        ,ISNULL(a.xFaxCleansedAddr,N'') xFaxCleansedAddr 
                        ,ISNULL(a.xTemplateID,0) xTemplateID 
                        ,ISNULL(a.xIsNotifyTransaction,0) xIsNotifyTransaction 
                        ,ISNULL(a.xParentMsgTransactID,-1) xParentMsgTransactID 
	                    ,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(xMsgTransactID), '') xErrorInfo 
                        ,ISNULL(a.xRecpName, '') xRecpName
                        ,ISNULL(a.xRecpCompName, '') xRecpCompName
                        ,a.xDocumentID xDocumentID
	                    ,CASE WHEN m.xMsgTypeID = 1 THEN 1 ELSE 0 END xIsOutbound, m.xCrDate 
											,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(xMsgTransactID), 0) xPageCount
											,ISNULL(m.xExchRefCode,'') xExchRefCode 
											,dbo.fxfn_Msg_LSS_ID_get(m.xMessageID,'') xMsgStatusID , a.xMsgTransactSeq 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
	                    LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID)
                    WHERE a.xMsgTransactID = @xParam;";
            }
        }

        public static string Sql_Get_XsactDetails_ByID {
            get {
                // xTransactStatusDef depends on status: 16 takes the render error text, falling
                // back to the render job error; 1 or 21 takes the transmission error text or 'No
                // Error'; any other value gives '', and a NULL status matches no branch and gives
                // NULL. xFileSizes divides render bytes by 1000 as a float, so 250000 bytes give
                // 250.0. The render job join matches jobs by message ID with xSourceTypeID 2, so a
                // message with several such jobs returns the transaction once per job.
                return @"SELECT t.xMsgTransactID, t.xParentMsgTransactID  
											,t.xMessageID 
											,t.xMsgTransactSeq 
											,t.xCrDate 
											,t.xTransactStatus 
											,CASE WHEN t.xTransactStatus = 16 THEN ISNULL(r.xErrorInfo,j.xErrorInfo)  
														WHEN t.xTransactStatus IN (1,21) THEN ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') 
														WHEN t.xTransactStatus NOT IN (1,16,21) THEN ''  
											 END AS xTransactStatusDef
											,t.xMsgCompleteDate 
											,t.xTransactAsTypeID 
											,dbo.fxfn_Msg_TransactAsTypeDef_get(t.xTransactAsTypeID) AS xTransactAsTypeDef 
											,t.xRecpCompName 
											,t.xRecpName
											,t.xMsgDisplayAddr 
											,t.xAddressTypeID 
											,dbo.fxfn_Address_TypeName_get(t.xAddressTypeID) AS xAddressTypeDef
											,t.xLocalCSID 
											,t.xDocumentID 
											,t.xFaxDialString
											,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(t.xMsgTransactID),0) AS xAttemptCount
											,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(t.xMsgTransactID),0) AS xInitPageCount
											,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(t.xMsgTransactID),0) AS xSentPageCount
											,ISNULL(dbo.fxfn_XmitTime_get_byXsact(t.xMsgTransactID),0) AS xTransmitTimeTotal
											,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(t.xMsgTransactID),0) AS xTransmitErrID
											,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') AS xTransmitErrInfo
											,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(t.xMsgTransactID),'') AS xRemoteCSID
											,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(t.xMsgTransactID),'') AS xTransmitSpeed 
											,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMessageType             
											,m.xMsgNo, m.xMsgTypeID
											,ISNULL(dbo.fxfn_Msg_Tracking_Concat(m.xMessageID),'') AS xTrackValue
											,(cast(r.xOpSizeBytes as float)/1000) as xFileSizes
								FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID) 
											LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID) 
											LEFT JOIN dbo.fxtb_WF_Render_Jobs j WITH (NOLOCK) ON (m.xMessageID = j.xSourceID AND j.xSourceTypeID = 2) 
								WHERE xMsgTransactID =  @xParam;";
            }
        }

        public static string Sql_Get_XsactID_BySeq_And_Msg {
            get {
                return @"SELECT xMsgTransactID 
									FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
									WHERE xMessageID = @xParam AND 
										xMsgTransactSeq = @xParam1 AND xIsNotifyTransaction = 0;";
            }
        }

        public static string Sql_Get_1stXsactID_ByMsg {
            get {
                return @"SELECT xMsgTransactID 
									FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
									WHERE xMessageID = @xParam AND xMsgTransactSeq = 1;";
            }
        }

        public static string Sql_Get_NotifyXsactList_ByParent {
            get {
                // For notification codes MSS and MSF the display name is the message's sender
                // name, otherwise the transaction's recipient name; xTransactTitle appends ' - '
                // and the display address, using '' for a NULL address. Results are sorted by
                // transaction ID ascending.
                return @"SELECT DISTINCT t.xMsgTransactID ,t.xTransactStatus 
										,CASE WHEN sr.xNotifyDefCode IN ('MSS','MSF') THEN m.xSenderName ELSE t.xRecpName END AS xDisplayName, xMsgDisplayAddr
										,CASE WHEN sr.xNotifyDefCode IN ('MSS','MSF') THEN m.xSenderName ELSE t.xRecpName END + ' - ' + ISNULL(t.xMsgDisplayAddr,'') AS xTransactTitle 
										,t.xBaseAddrTypeID, dbo.fxfn_Msg_StatusDef_get(t.xTransactStatus) AS xMsgTransactStatus 
										,dbo.fxfn_xsactDocFilePath_get_byXsactID(t.xMsgTransactID) xDocImagePath 
										,r.xStorageID, t.xAddressTypeID 
										FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID) 
										LEFT JOIN dbo.fxtb_Notify_Shadow_Rec sr WITH (NOLOCK) ON (t.xNotifyID = sr.xNotifyID) 
										LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID) 
										WHERE (t.xParentMsgTransactID = @xParam OR ( t.xParentMsgTransactID = 0 AND t.xMessageID = @xParam2))
										AND t.xIsNotifyTransaction = 1 
										ORDER BY t.xMsgTransactID ASC;";
            }
        }

        public static string Sql_IsFailed_NotifyXsactList_ByParent {
            get {
                return @"SELECT CASE 
								WHEN (SELECT COUNT (*) FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
														WHERE (xParentMsgTransactID = @xParam OR (xParentMsgTransactID = 0 AND xMessageID = @xParam2))
                                                AND xIsNotifyTransaction = 1 AND xTransactStatus = '1') > 0 THEN 'true' 
								ELSE 'false' 
								END xIsFailed;";
            }
        }

        public static string Sql_Get_NotifyXsactListDetails_ByParent {
            get {
                // Column rules match the single-transaction detail query, including the status 16,
                // 1 and 21 branches of xTransactStatusDef and the bytes-divided-by-1000 file size.
                // With @xParam2 = 0 and @xParam3 = 25 the first 25 rows by transaction ID are
                // returned.
                return @"SELECT t.xMsgTransactID, t.xParentMsgTransactID  
											,t.xMessageID 
											,t.xMsgTransactSeq 
											,t.xCrDate 
											,t.xTransactStatus 
											,CASE WHEN t.xTransactStatus = 16 THEN ISNULL(r.xErrorInfo,j.xErrorInfo)  
														WHEN t.xTransactStatus IN (1,21) THEN ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') 
														WHEN t.xTransactStatus NOT IN (1,16,21) THEN ''  
											 END AS xTransactStatusDef
											,t.xMsgCompleteDate 
											,t.xTransactAsTypeID 
											,dbo.fxfn_Msg_TransactAsTypeDef_get(t.xTransactAsTypeID) AS xTransactAsTypeDef 
											,t.xRecpCompName 
											,t.xRecpName
											,t.xMsgDisplayAddr 
											,t.xAddressTypeID 
											,dbo.fxfn_Address_TypeName_get(t.xAddressTypeID) AS xAddressTypeDef
											,t.xLocalCSID 
											,t.xDocumentID 
											,t.xFaxDialString
											,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(t.xMsgTransactID),0) AS xAttemptCount
											,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(t.xMsgTransactID),0) AS xInitPageCount
											,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(t.xMsgTransactID),0) AS xSentPageCount
											,ISNULL(dbo.fxfn_XmitTime_get_byXsact(t.xMsgTransactID),0) AS xTransmitTimeTotal
											,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(t.xMsgTransactID),0) AS xTransmitErrID
											,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(t.xMsgTransactID),'No Error') AS xTransmitErrInfo
											,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(t.xMsgTransactID),'') AS xRemoteCSID
											,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(t.xMsgTransactID),'') AS xTransmitSpeed 
											,dbo.fxfn_Msg_TypeDef_get(m.xMsgTypeID) AS xMessageType             
											,m.xMsgNo, m.xMsgTypeID
											,ISNULL(dbo.fxfn_Msg_Tracking_Concat(m.xMessageID),'') AS xTrackValue
											,(cast(r.xOpSizeBytes as float)/1000) as xFileSizes
											FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID) 
											LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID) 
											LEFT JOIN dbo.fxtb_WF_Render_Jobs j WITH (NOLOCK) ON (m.xMessageID = j.xSourceID AND j.xSourceTypeID = 2) 
											WHERE (t.xParentMsgTransactID = @xParam OR ( t.xParentMsgTransactID = 0 AND t.xMessageID = @xParam1))
											AND t.xIsNotifyTransaction = 1 
											ORDER BY t.xMsgTransactID
											OFFSET @xParam2 ROWS
											FETCH NEXT @xParam3 ROWS ONLY;";
            }
        }

        public static string Sql_Count_NotifyXsactListDetails_ByParent {
            get {
                return @"SELECT COUNT(xMsgTransactID) as Total
						    FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
							WHERE (t.xParentMsgTransactID = @xParam OR ( t.xParentMsgTransactID = 0 AND t.xMessageID = @xParam1))
						    AND t.xIsNotifyTransaction = 1;";
            }
        }

        public static string Sql_Get_AFNotify_List {
            get {
                return @"SELECT * FROM dbo.fxfn_NotifyList_AF_get(@xParam, @xParam1);";
            }
        }

        /// <summary>
        /// Same two-parameter shape as the AF list, reading the IB function.
        /// </summary>
        public static string Sql_Get_IBNotify_List {
            get {
                return @"SELECT * FROM dbo.fxfn_NotifyList_IB_get(@xParam, @xParam1);";
            }
        }

        /// <summary>
        /// Same two-parameter shape as the AF list, reading the OB function.
        /// </summary>
        public static string Sql_Get_OBNotify_List {
            get {
                return @"SELECT * FROM dbo.fxfn_NotifyList_OB_get(@xParam, @xParam1);";
            }
        }

        public static string Sql_Get_XmitList_ByXsact {
            get {
                return @"SELECT xMsgTransmitID ,xBaseAddrTypeID, xMsgTransmitSeq 
                ,CONVERT(varchar(3),xMsgTransmitSeq) xTransmitTitle   
                FROM dbo.fxtb_Messages_Transmits_All WITH (NOLOCK) 
                WHERE xMsgTransactID = @xParam  
                ORDER BY xMsgTransmitSeq;";
            }
        }

        public static string Sql_Get_Xmit_ByID_And_AddrType {
            get {
                return @"SELECT xMsgTransmitID
														,xMsgTransactID 
														,xCrDate 
														,xScheduleDate 
														,xCompleteDate
														,xAttemptMaxNo
														,xAttemptNo
														,xPageCountInit
														,xStartPageNo
														,xPageCountSent
														,xTransmitStatus
														,xTransmitStatusDef
														,xPortNo
														,xBoardID
														,xServerIP
														,xAgentID
														,xAgentName
														,xFaxProtocol
														,xTransmitSpeed
														,xCallDuration
														,xTransmitDuration
														,xFaxResolution
														,xCalledNumber
														,xCallingNumber
														,xRemoteCSID
														,xRoutingInfo
														,xCompressionMode
														,xErrorID
														,xErrorInfo 
													FROM dbo.fxfn_XmitPr_get(@xParam, @xParam1);";
            }
        }

        /// <summary>
        /// Reads one owner row by xUserMsgID; unlike most queries here it has no NOLOCK hint, so it
        /// reads under the session's isolation level.
        /// </summary>
        public static string Sql_Get_Owner_ByUserMsg {
            get {
                return @"SELECT xUserMsgID, xUserID, xDomainID, xMessageID, xGrantOwnerType, xProcessSignID, xFolderID, xIsDeleted
                  FROM fxtb_Messages_Owners
                  WHERE xUserMsgID = @xParam;";
            }
        }

        public static string Sql_Get_Owner_ByMsg_And_User {
            get {
                return @"SELECT TOP 1 * 
									FROM dbo.fxtb_Messages_Owners 
									WHERE xMessageID = @xParam AND xUserID = @xParam1 
									ORDER BY xUserMsgID;";
            }
        }

        public static string Sql_Get_Owner_For_Viewer {
            get {
                return @"SELECT TOP 1 * 
									FROM dbo.fxtb_Messages_Owners 
									WHERE xMessageID = @xParam AND 
									(xUserID = @xParam1 OR xMessageID IN 
									(SELECT xMessageID FROM dbo.fxtb_ApprovalReqList WHERE xMessageID = @xParam AND xAssignToUserID = @xParam1))
									ORDER BY xUserMsgID;";
            }
        }

        public static string Sql_Get_TrackRecList_ByMsg {
            get {
                // xSetDictID is -1 when the configured dictionary has no values; a NULL xSetDictID
                // also gives -1, because comparing xDictID with NULL matches no row and the count
                // is 0, otherwise the configured ID is returned. The configuration join is LEFT,
                // so records without a configuration keep NULL format and length columns.
                return @"SELECT m.xMessageID, m.xUserID, m.xDomainID, m.xTrackCfgID  
									,m.xTrackRecID, m.xDisplayLabel ,m.xTrackValue, m.xDictValueID, m.xIsRequired
									,CASE WHEN (SELECT COUNT (*) from fxtb_Msg_Track_Dict_Values WITH (NOLOCK) WHERE xDictID = c.xSetDictID) = 0 THEN -1 ELSE ISNULL(c.xSetDictID, '0') END AS xSetDictID
									,c.xDataFormat, c.xValueMinLen, c.xValueMaxLen, c.xMinLenSet, c.xMaxLenSet, c.xCustomFormat 
									FROM dbo.fxtb_Messages_Track_Rec m WITH (NOLOCK) 
									LEFT JOIN dbo.fxtb_Msg_Track_Cfg c WITH (NOLOCK) ON m.xTrackCfgID = c.xTrackCfgID 
									WHERE xMessageID = @xParam 
									ORDER BY xTrackRecID;";
            }
        }

        public static string Sql_Get_CountTrackRec_ByMsg {
            get {
                return @"SELECT COUNT( * ) AS xCount FROM dbo.fxtb_Messages_Track_Rec WITH (NOLOCK) WHERE xMessageID = @xParam;";
            }
        }

        public static string Sql_Get_TrackRec_ByID {
            get {
                return @"SELECT xMessageID, xTrackCfgID, xDisplayLabel, xTrackValue, xIsRequired, xUserID, xDomainID, xDictValueID 
                  FROM dbo.fxtb_Messages_Track_Rec WITH (NOLOCK) 
                  WHERE xTrackRecID = @xParam;";
            }
        }

        public static string Sql_Get_DocList_ByMsg {
            get {
                // For type 2 the document ID, file name, size and storage come from the render row
                // of each non-notification transaction; otherwise they come from the message
                // document and its linked document, with the file name falling back to the message
                // document's own name when there is no linked document ID, and the size falling
                // back to -1. xDocTypeID defaults to 3 when the linked document value is NULL.
                // DISTINCT removes duplicate rows produced by the joins.
                return @"SELECT Distinct CASE WHEN m.xMsgTypeID = 2 THEN mt.xDocumentID ELSE CASE WHEN d .xDocumentID IS NOT NULL OR
					 d .xDocumentID <> '' THEN d .xDocumentID ELSE NULL END END AS xDocumentID
					 , ISNULL(md.xIsMerge, 0) AS xIsMerge
					 , md.xSeq
					 ,CASE WHEN m.xMsgTypeID = 2 THEN r.xOpFileName ELSE CASE WHEN d .xDocumentID IS NOT NULL OR
					 d .xDocumentID <> '' THEN d .xDocName ELSE md.xFileName END END AS xFileName
					 ,CASE WHEN m.xMsgTypeID = 2 THEN dbo.fxfn_Store_AddrPath_get(r.xStorageID, r.xFullPath) ELSE dbo.fxfn_Store_AddrPath_get(md.xStorageID, 
					 md.xAttachSourcePath) END AS xAttachSourcePath
					 , ISNULL(d.xDocTypeID, 3) AS xDocTypeID
					 ,CASE WHEN m.xMsgTypeID = 2 THEN r.xOpSizeBytes ELSE ISNULL(d .xSizeBytes, - 1) END AS xSizeBytes, 
					 CASE WHEN m.xMsgTypeID = 2 THEN r.xStorageID ELSE md.xStorageID END AS xStorageID
					FROM fxtb_Messages AS m WITH (NOLOCK) LEFT OUTER JOIN
							 fxtb_Messages_Docs AS md WITH (NOLOCK) ON md.xMessageID = m.xMessageID LEFT OUTER JOIN
							 fxtb_Documents AS d WITH (NOLOCK) ON md.xServDocumentID = d.xDocumentID LEFT OUTER JOIN
							 fxtb_Messages_Transacts AS mt WITH (NOLOCK) ON m.xMessageID = mt.xMessageID AND m.xMsgTypeID = 2 AND mt.xIsNotifyTransaction = 0 LEFT OUTER JOIN
							 fxtb_WF_Render AS r WITH (NOLOCK) ON mt.xDocumentID = r.xSourceID
					WHERE m.xMessageID = @xParam;";
            }
        }

        public static string Sql_Get_BarCodeList_ByMsg {
            get {
                return @"SELECT xBarCodeType,xAppearInPage,xBarCodeValue  
									FROM dbo.fxtb_Messages_Barcodes WITH (NOLOCK) 
									WHERE xMessageID = @xParam;";
            }
        }

        public static string Sql_Is_Msg_Owner {
            get {
                return @"SELECT CASE 
								WHEN (SELECT COUNT (*) FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) 
												WHERE xMessageID = @xParam1 AND xUserID = @xParam) > 0 THEN 'true' 
								WHEN (SELECT COUNT (*) FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) 
												WHERE xMessageID = @xParam1 AND xAssignToUserID = @xParam) > 0 THEN 'true' 
								WHEN (SELECT COUNT (*) FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) 
												WHERE a.xDelegatee = @xParam 
													AND EXISTS (SELECT 1 FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
																			WHERE o.xMessageID = @xParam1 AND o.xUserID = a.xDelegator)) > 0 THEN 'true'
								ELSE 'false' 
								END xIsOwner;";
            }
        }

        /// <summary>
        /// Narrower check with the same user-then-message binding: 'true' only for a direct owner
        /// row, without looking at approval or delegation.
        /// </summary>
        public static string Sql_Is_Msg_Own_By_User {
            get {
                return @"SELECT CASE 
							WHEN (SELECT COUNT (*) FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) 
											WHERE xMessageID = @xParam1 AND xUserID = @xParam) > 0 THEN 'true' 
							ELSE 'false' 
							END xIsOwner;";
            }
        }

        public static string Sql_Is_Msg_Deleted {
            get {
                return @"SELECT TOP 1 xIsDeleted 
									FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) 
									WHERE xUserID = @xParam AND xMessageID = @xParam1 ORDER BY xUserMsgID;";
            }
        }

        public static string Sql_Is_Msg_Permitted {
            get {
                // The configuration value is converted to bigint, so a value that is not a whole
                // number makes the query raise a conversion error instead of returning 'false'.
                return @"SELECT CASE WHEN COUNT(*) = 0 THEN 'false' ELSE 'true' END xIsPermitted 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								,dbo.fxtb_Messages m WITH (NOLOCK) 
								WHERE o.xUserID = CONVERT(bigint,dbo.fxfn_CfgValue_get(@xParam,N'FAX.RECV.UNASSIGNED.USER')) 
								AND o.xMessageID = @xParam1
								AND o.xMessageID = m.xMessageID 
								AND m.xMsgTypeID = 2 
								AND o.xFolderID = 1001 
								AND o.xIsDeleted = 0;";
            }
        }

        public static string Sql_Get_PathStorage_ByMsg {
            get {
                // Rows pass only for message type 2, or type 1 with render status 0, and the WHERE
                // discards what the LEFT JOINs kept: a missing message removes the row, and so
                // does a missing render row for type 1, while a type 2 message without a render
                // row returns NULL path and storage.
                return @"SELECT dbo.fxfn_Store_AddrPath_get(r.xStorageID,r.xFullPath) As xPath,r.xStorageID 
									FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
												LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID)
												LEFT OUTER join dbo.fxtb_Messages m WITH (NOLOCK) on (m.xmessageid = t.xmessageID)
									WHERE t.xMessageID = @xParam AND t.xMsgTransactSeq = 1 
											AND (m.xmsgtypeid = 2 OR (m.xmsgtypeid = 1 AND r.xRenderStatus = 0));";
            }
        }

        public static string Sql_Get_PathStorage_ByXsact {
            get {
                return @"SELECT dbo.fxfn_Store_AddrPath_get(r.xStorageID,r.xFullPath) As xPath,r.xStorageID 
									FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
												LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (t.xDocumentID = r.xSourceID)
												LEFT OUTER join dbo.fxtb_Messages m WITH (NOLOCK) on (m.xmessageid = t.xmessageID)										
									WHERE t.xMsgTransactID = @xParam
											AND (m.xmsgtypeid = 2 OR (m.xmsgtypeid = 1 AND r.xRenderStatus = 0));";
            }
        }

        /// <summary>
        /// Builds the schedule listing for one address type, using the digits of addrType both as
        /// the suffix of the schedule table name and as the base address type that transmissions
        /// must match.
        /// </summary>
        public static string Sql_Get_Msg_In_Schedule(string addrType) {
            // With addrType "2" the query reads dbo.fxtb_schedule_2 and joins transmissions with
            // xBaseAddrTypeID = 2. xIsReady is 0 when xPickable differs from 1, 1 when it equals 1
            // and NULL when it is NULL; a port of -1 shows as NULL; xAddress uses the fax dial
            // string for base type 2 and the display address otherwise; xUserMsgID is the owner
            // row created first. All joins are LEFT, so a schedule row is kept even without a
            // matching transmission.
            return string.Format(@"select s.xmsgtransmitid 
                , s.xcrdate 
                , s.xscheduledate 
                , s.xpriority 
                , CONVERT(bit,CASE WHEN s.xPickable <> 1 THEN 0 ELSE s.xPickable END) As xIsReady
                , s.xpickable
                , s.xagentid 
                , s.xserverip 
                , s.xboardid 
                , CASE WHEN S.xportno = -1 THEN NULL ELSE xPortNo END as xPortNo
                , s.xbatchno 
                , CONVERT(bit,s.xispause) as 'Paused?' 
                , s.xispause
                , t.xMessageID 
                , CASE WHEN t.xBaseAddrTypeID = 2 THEN ISNULL(t.xFaxDialString,'') ELSE t.xMsgDisplayAddr END xAddress
                , m.xMsgNo
                , m.xMID
                , ISNULL((cast(r.xOpSizeBytes as float)/1000), 0) AS xOpSizeBytes
                , ISNULL(r.xPageCount , 0) AS xPageCount
                , (Select TOP 1 xUserMsgID FROM [dbo].[fxtb_Messages_Owners]
                WHERE xMessageID = m.xMessageID ORDER BY xCrDate) AS xUserMsgID
                FROM dbo.fxtb_schedule_{0} s WITH (NOLOCK)
                LEFT JOIN dbo.fxtb_Messages_Transmits_ALL ta WITH (NOLOCK) ON (s.xMsgTransmitID = ta.xMsgTransmitID AND ta.xBaseAddrTypeID = {0})
                LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (ta.xMsgTransactID = t.xMsgTransactID)
                LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID)
                LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (r.xSourceID = t.xDocumentID AND r.xSourceTypeID = 2);", DigitsOnly(addrType));
        }

        /// <summary>
        /// Queue counterpart of the schedule builder, reading fxtb_queue_ with the same
        /// digit-filtered suffix and the same column rules plus the picked date; its FROM names the
        /// queue table without the dbo schema.
        /// </summary>
        public static string Sql_Get_Msg_In_Queue(string addrType) {
            return string.Format(@"select q.xmsgtransmitid
              , q.xcrdate
              , q.xscheduledate 
              , q.xpriority 
              , CONVERT(bit,CASE WHEN q.xPickable <> 1 THEN 0 ELSE q.xPickable END) As xIsReady
              , q.xpickable
              , q.xpickeddate 
              , q.xagentid 
              , q.xserverip 
              , q.xboardid 
              , CASE WHEN q.xportno = -1 THEN NULL ELSE xPortNo END as xPortNo
              , CONVERT(bit,q.xispause)as 'Paused?' 
              , q.xispause
              , t.xMessageID 
              , m.xMsgNo
              , m.xMID
              , CASE WHEN t.xBaseAddrTypeID = 2 THEN ISNULL(t.xFaxDialString,'') ELSE t.xMsgDisplayAddr END xAddress
              , ISNULL((cast(r.xOpSizeBytes as float)/1000), 0) AS xOpSizeBytes
              , ISNULL(r.xPageCount , 0) AS xPageCount
            , (Select TOP 1 xUserMsgID FROM [dbo].[fxtb_Messages_Owners]
            WHERE xMessageID = m.xMessageID ORDER BY xCrDate) AS xUserMsgID
            FROM fxtb_queue_{0} q WITH (NOLOCK)
            LEFT JOIN dbo.fxtb_Messages_Transmits_ALL ta WITH (NOLOCK) ON (q.xMsgTransmitID = ta.xMsgTransmitID AND ta.xBaseAddrTypeID = {0})
            LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (ta.xMsgTransactID = t.xMsgTransactID)
            LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID)
            LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (r.xSourceID = t.xDocumentID AND r.xSourceTypeID = 2);", DigitsOnly(addrType));
        }

        /// <summary>
        /// Keeps only the characters '0' through '9' so that the text spliced into the table name
        /// and the join literal consists of those digits alone; "a2b" gives "2", and a string with
        /// no digits becomes empty. Null or empty input is returned as is. Characters are compared
        /// by range, so digits from other scripts, which char.IsDigit would accept, are dropped.
        /// </summary>
        private static string DigitsOnly(string value) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            // Capacity is the input length because the output can only be as long as the input or
            // shorter.
            StringBuilder digits = new StringBuilder(value.Length);
            foreach (char c in value) {
                if (c >= '0' && c <= '9') {
                    digits.Append(c);
                }
            }
            return digits.ToString();
        }

        public static string Sql_Get_MsgStatus {
            get {
                return @"Select dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(@xParam)) AS xMsgStatus;";
            }
        }

        public static string Sql_Get_UserMsg_List_Desc
        {
            get
            {
                return @"SELECT TOP (@xParam2) * FROM dbo.fxfn_UserMsg_MsgList_get(@xParam, @xParam1, -1,@xParam3, @xParam4, @xParam5, @xParam6) 
                  ORDER BY xCrDate DESC;";
            }
        }

        public static string Sql_Get_UserMsg_List_Asc
        {
            get
            {
                return @"SELECT TOP (@xParam2) * FROM dbo.fxfn_UserMsg_MsgList_get(@xParam, @xParam1, -1,@xParam3, @xParam4, @xParam5, @xParam6) 
                  ORDER BY xCrDate;";
            }
        }

        public static string Sql_Get_UserMsg_List_Pagination_Desc
        {
            get
            {
                // A page holds rows with RowNr above size times (page - 1) and at most size times
                // page, so size 20 and page 3 give rows 41 to 60. xTotal is the highest row
                // number, equal to the full list length, and repeats on every returned row. Pages
                // start at 1; page 0 gives the range -20 to 0 and a page past the end gives no
                // rows.
                return @"DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
                        DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

                        WITH MessageList AS 
                        (
                        SELECT RowNr, xMessageID, xCrDate, xMsgNo, xSenderName, CallerID
                        FROM (
	                        SELECT ROW_NUMBER() OVER (ORDER BY xCrDate DESC) AS RowNr, xMessageID, xCrDate, xMsgNo, xSenderName, dbo.fxfn_XmitCallerID_get_byMsg(xMessageID) AS CallerID
	                        FROM dbo.fxfn_UserMsg_MsgList_get(@xParam, @xParam1, -1, @xParam2, @xParam3, @xParam4, @xParam5) 
                        ) m
                        )
                        SELECT 
                            xMessageID, xCrDate, xMsgNo, xSenderName, CallerID, (SELECT MAX(RowNr) FROM MessageList) AS 'xTotal' 
                        FROM MessageList
                        WHERE RowNr > @xLowNum AND RowNr <= @xHighNum";
            }
        }

        /// <summary>
        /// Ascending counterpart of the paged list, numbering rows oldest first with the same page
        /// bounds, parameters and xTotal.
        /// </summary>
        public static string Sql_Get_UserMsg_List_Pagination_Asc
        {
            get
            {
                return @" DECLARE @xLowNum INT = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
                        DECLARE @xHighNum INT = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));

                        WITH MessageList AS 
                        (
                        SELECT RowNr, xMessageID, xCrDate, xMsgNo, xSenderName, CallerID
                        FROM (
	                        SELECT ROW_NUMBER() OVER (ORDER BY xCrDate) AS RowNr, xMessageID, xCrDate, xMsgNo, xSenderName, dbo.fxfn_XmitCallerID_get_byMsg(xMessageID) AS CallerID
	                        FROM dbo.fxfn_UserMsg_MsgList_get(@xParam, @xParam1, -1, @xParam2, @xParam3, @xParam4, @xParam5) 
                        ) m
                        )
                        SELECT 
                            xMessageID, xCrDate, xMsgNo, xSenderName, CallerID, (SELECT MAX(RowNr) FROM MessageList) AS 'xTotal' 
                        FROM MessageList
                        WHERE RowNr > @xLowNum AND RowNr <= @xHighNum";
            }
        }

        public static string Sql_Get_Xsact_Msg_Content {
            get {
                // Only the transactions table carries NOLOCK; the content table is read under the
                // session's isolation level.
                return @"SELECT c.xID, c.xPageNo, c.xContent 
									FROM dbo.fxtb_Messages_Contents c 
										JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (c.xDocumentID = t.xDocumentID) 
									WHERE t.xMsgTransactID = @xParam 
									ORDER BY xPageNo ASC;";
            }
        }
    }
}
