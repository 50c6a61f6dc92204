namespace FENNOLIN.Log
{
    /// <summary>
    /// Action trail ids (fxtb_ActionTrail_Refs.xActionID) that callers name rather than take from
    /// a stored procedure's result; each number is the ref row's id.
    /// </summary>
    public enum ActionType
    {
        DIREDIRECTION_ERROR_FAILEDPARTIAL = 152,
        PrintMsgNetwork = 1048,
        Err_PrintMsgNetwork = 1049,
        SaveMsgTrackInfo = 7016
    }
}
