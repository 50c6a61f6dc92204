namespace FENNOLIN.Log
{
#pragma warning disable CS1591
    /// <summary>
    /// Area in which an error occurred. LogError stores the member name via ToString, so names
    /// matter more than numeric order.
    /// </summary>
    public enum ErrorGroup
    {
        /// <summary>
        /// Renaming or reordering members changes the stored text or numeric value of existing
        /// entries.
        /// </summary>
        LOG,
        USER,
        CONTACT,
        CONTACT_GROUP,
        CONTACT_GROUP_ENTRY,
        DOCUMENT,
        MESSAGE,
        DOMAIN,
        NETWORK,
        CONFIG,
        BLACKLIST,
        BLACKLIST_ENTRY,
        EMAILMAP,
        PRINTER,
        EXTERNAL_PROFILE,
        TRACK,
        TRACK_DICTIONARY,
        TRACK_DICTIONARY_ENTRY,
        ADDRESS_BOOK,
        DELEGATION,
        FAX_AGENT,
        FAX_CHANNEL,
        INBOUND_ROUTE,
        OUTBOUND_ROUTE,
        APPROVAL,
        BARCODE,
        TRANSACT,
        TRANSMIT,
        OWNER,
        RENDER,
        RENDER_JOB,
        USER_GROUP,
        USER_GROUP_ENTRY,
        CONTACT_ADDRESS,
        FOLDER,
        STORAGE,
        GRID,
        TEMPLATE,
        PURGE,
        DIALING_RULE,
        FAX_CHANNEL_GROUP,
        MESSAGE_COMPONENT,
        NOTIFY,
        NOTIFY_SHADOW,
        TRACK_REC,
        MESSAGE_DOC,
        PRESET_AGENT,
        OUTBOUND_ROUTE_ATTEMPT,
        DATA_RETRIEVAL,
        LICENSE,
        IMAGE,
        SYS_SEQ,
        TOKEN_DATE_TIME,
        TOKEN,
        RECEIVE_MSG,
        SEND_MSG,
        NOTIFICATION,
        EMAIL,
        SYS_LICENSE,
        MESSAGE_HISTORY,
        VERSION,
        FAX_AGENT_GROUP,
        DISPATCHER_SVC,
        RENDERING_SVC,
        MESSAGE_OCR,
        TEMP_DOC,
        MFP,
        ONBOARDING,
        DID_POOL,
        FAX_NUMBERS
    } 
#pragma warning restore CS1591
}
