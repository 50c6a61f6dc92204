/*
 * Gathers, in nine static classes, the procedure names and parameter names for message,
 * transaction, transmit, template component, dial string, status and priority procedures. Each
 * class pairs one SP_Name, equal to its class name without the leading SP_, with properties whose
 * text is the property name with p swapped for @x. Several names recur with identical text, such
 * as @xMsgTransactID in six classes and @xResultID in four, but each class keeps its own copy. The
 * Create and Update regions only group the classes for reading.
 */
namespace FENNOLIN.DL.Lib.SP;

#region Create 

/// <summary>
/// Create new Outbound Message
/// </summary>
public static class SP_fxsp_Msg_OB_cr
{
    /// <summary>
    /// Twenty parameter names follow, and nothing here marks which are inputs and which, such as
    /// pMessageID or pResultID, might be outputs.
    /// </summary>
    public static string SP_Name => "fxsp_Msg_OB_cr";
    public static string pUserID => "@xUserID";
    public static string pScheduleDate => "@xScheduleDate";
    public static string pSenderCompName => "@xSenderCompName";
    public static string pSenderName => "@xSenderName";
    public static string pSubject => "@xSubject";
    public static string pNote => "@xNote";
    public static string pOverflowNote => "@xOverflowNote";
    public static string pBillingCode => "@xBillingCode";
    public static string pWithMergeDoc => "@xWithMergeDoc";
    public static string pPriority => "@xPriority";
    public static string pMsgOverallStatus => "@xMsgOverallStatus";
    /// <summary>
    /// pSourceMessageID and pMessageID differ only by Source, so picking the wrong property gives a
    /// different parameter name with no compile-time error.
    /// </summary>
    public static string pSourceMessageID => "@xSourceMessageID";
    public static string pMessageID => "@xMessageID";
    public static string pAttachStoragePath => "@xAttachStoragePath";
    public static string pStorageID => "@xStorageID";
    public static string pMaskPath => "@xMaskPath";
    public static string pMsgNo => "@xMsgNo";
    public static string pMID => "@xMID";
    public static string pTagName => "@xTagName";
    public static string pResultID => "@xResultID";
}

public static class SP_fxsp_Msg_Status_Transact_upd
{
    public static string SP_Name => "fxsp_Msg_Status_Transact_upd";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pStatusID => "@xStatusID";
    public static string pCrDate => "@xCrDate";
    public static string pXsactCurrStatusFromWFR => "@xXsactCurrStatusFromWFR";
}

/// <summary>
/// Its pTemplateID and pAddressTypeID carry the same text that SP_fxsp_Msg_OB_Transact_cr declares.
/// </summary>
public static class SP_fxsp_Msg_OB_Templ_Compt_cr
{
    public static string SP_Name => "fxsp_Msg_OB_Templ_Compt_cr";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pTemplateID => "@xTemplateID";
    public static string pAddressTypeID => "@xAddressTypeID";
    public static string pComptSeq => "@xComptSeq";
    public static string pUsageRef => "@xUsageRef";
    public static string pFileExtension => "@xFileExtension";
    public static string pData => "@xData";
}

/// <summary>
/// Create new Outbound Message Transaction
/// </summary>
public static class SP_fxsp_Msg_OB_Transact_cr
{
    public static string SP_Name => "fxsp_Msg_OB_Transact_cr";
    public static string pUserID => "@xUserID";
    public static string pMessageID => "@xMessageID";
    public static string pTransactStatus => "@xTransactStatus";
    public static string pTransactAsTypeID => "@xTransactAsTypeID";
    public static string pRecpCompName => "@xRecpCompName";
    public static string pRecpName => "@xRecpName";
    public static string pMsgDisplayAddr => "@xMsgDisplayAddr";
    public static string pMsgCanonicalAddr => "@xMsgCanonicalAddr";
    public static string pAddressTypeID => "@xAddressTypeID";
    public static string pIncludeRawDoc => "@xIncludeRawDoc";
    public static string pFaxDialString => "@xFaxDialString";
    public static string pDocumentID => "@xDocumentID";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pIsNotifyTransaction => "@xIsNotifyTransaction";
    public static string pTemplateID => "@xTemplateID";
}

/// <summary>
/// Create new Outbound Message Transmit
/// </summary>
public static class SP_fxsp_Msg_OB_Transmit_cr
{
    /// <summary>
    /// pMsgTransmitID has the same text as in both transmit update classes below.
    /// </summary>
    public static string SP_Name => "fxsp_Msg_OB_Transmit_cr";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pTransmitCrType => "@xTransmitCrType";
    public static string pStartPageNo => "@xStartPageNo";
    public static string pPortNo => "@xPortNo";
    public static string pBoardID => "@xBoardID";
    public static string pServerIP => "@xServerIP";
    public static string pAgentID => "@xAgentID";
    public static string pServerType => "@xServerType";
    public static string pMsgTransmitID => "@xMsgTransmitID";
    public static string pResultID => "@xResultID";
}

#endregion 

#region Update 

/// <summary>
/// At 23 names this is the longest list in the file, and it holds both pMsgTransmitID and
/// pMsgTransactID.
/// </summary>
public static class SP_fxsp_Msg_OB_Transmit_upd
{
    public static string SP_Name => "fxsp_Msg_OB_Transmit_upd";
    public static string pMsgTransmitID => "@xMsgTransmitID";
    public static string pPageCountSent => "@xPageCountSent";
    public static string pTransmitStatus => "@xTransmitStatus";
    public static string pTransmitSpeed => "@xTransmitSpeed";
    public static string pCallDuration => "@xCallDuration";
    public static string pTransmitDuration => "@xTransmitDuration";
    public static string pCalledNumber => "@xCalledNumber";
    public static string pCallingNumber => "@xCallingNumber";
    public static string pRemoteCSID => "@xRemoteCSID";
    public static string pCompressionMode => "@xCompressionMode";
    public static string pErrorID => "@xErrorID";
    public static string pErrorInfo => "@xErrorInfo";
    public static string pCompleteDate => "@xCompleteDate";
    public static string pResultID => "@xResultID";
    public static string pContNotifyProc => "@xContNotifyProc";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pContTransmitCr => "@xContTransmitCr";
    public static string pPost_StartPageNo => "@xPost_StartPageNo";
    public static string pPre_PortNo => "@xPre_PortNo";
    public static string pPre_BoardID => "@xPre_BoardID";
    public static string pPre_ServerIP => "@xPre_ServerIP";
    public static string pPre_AgentID => "@xPre_AgentID";
    /// <summary>
    /// pXmitServerType differs from pServerType in SP_fxsp_Msg_OB_Transmit_cr, so the two classes
    /// cannot share one property here.
    /// </summary>
    public static string pXmitServerType => "@xXmitServerType";
}

/// <summary>
/// Update the fax dial string of the message transaction
/// </summary>
public static class SP_fxsp_Msg_DialStr_upd
{
    public static string SP_Name => "fxsp_Msg_DialStr_upd";
    public static string pMsgTransactID => "@xMsgTransactID";
    public static string pFaxDialString => "@xFaxDialString";
}

/// <summary>
/// Update the status and current page number of a transmit while sending
/// </summary>
public static class SP_fxsp_Msg_Status_Transmit_upd
{
    public static string SP_Name => "fxsp_Msg_Status_Transmit_upd";
    public static string pMsgTransmitID => "@xMsgTransmitID";
    public static string pTransmitStatus => "@xTransmitStatus";
    public static string pCurrPageNo => "@xCurrPageNo";
}

/// <summary>
/// Reset the message parent priority
/// </summary>
public static class SP_fxsp_Msg_Priority_Reset
{
    public static string SP_Name => "fxsp_Msg_Priority_Reset";
    public static string pMessageID => "@xMessageID";
    public static string pPriority => "@xPriority";
    public static string pResultID => "@xResultID";
}

#endregion
