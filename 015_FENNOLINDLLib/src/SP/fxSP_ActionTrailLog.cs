namespace FENNOLIN.DL.Lib.SP;

/// <summary>
/// Names for the action trail log create procedure; each property returns the literal parameter
/// name the procedure declares, so a rename here must match the database.
/// </summary>
public static class SP_fxsp_ActionTrailLog_cr
{
    public static string SP_Name => "fxsp_ActionTrailLog_cr";
    public static string pPriUserID => "@xPriUserID";
    public static string pSecUserID => "@xSecUserID";
    public static string pActionSourceID => "@xActionSourceID";
    public static string pActionID => "@xActionID";
    public static string pActionIPAddr => "@xActionIPAddr";
    public static string pCustomMessage => "@xCustomMessage";
}

public static class SP_fxsp_ActionTrailLog_upd
{
    public static string SP_Name => "fxsp_ActionTrailLog_upd";
    public static string pLogID => "@xLogID";
    public static string pExtraComment => "@xExtraComment";
}

/// <summary>
/// Remove call for action trail entries; the clear type selects what is removed, with the log ID
/// naming a single entry.
/// </summary>
public static class SP_fxsp_ActionTrailLog_rmv
{
    public static string SP_Name => "fxsp_ActionTrailLog_rmv";
    public static string pClearType => "@xClearType";
    public static string pLogID => "@xLogID";
    public static string pResultID => "@xResultID";
}

/// <summary>
/// Names for the action trail respond procedure, which tells for an action whether it is an error
/// and returns its message (a format string for the action's arguments).
/// </summary>
public static class SP_fxsp_ActionTrail_Respond
{
    public static string SP_Name => "fxsp_ActionTrail_Respond";
    public static string pActionID => "@xActionID";
    public static string pIsActionError => "@xIsActionError";
    public static string pReturnActionMsg => "@xReturnActionMsg";
}
