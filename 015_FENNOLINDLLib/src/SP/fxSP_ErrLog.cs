/*
 * Exposes two procedure names and their parameter names as static string properties: eight
 * @x-prefixed names for fxsp_ErrLog_cr and three for fxsp_ErrLog_rmv.
 */
namespace FENNOLIN.DL.Lib.SP;

public static class SP_fxsp_ErrLog_cr
{
    public static string SP_Name => "fxsp_ErrLog_cr";
    public static string pErrMsg => "@xErrMsg";
    public static string pErrDetail => "@xErrDetail";
    public static string pErrGroup => "@xErrGroup";
    public static string pErrLevel => "@xErrLevel";
    public static string pSourceFile => "@xSourceFile";
    public static string pStackTrace => "@xStackTrace";
    public static string pUsername => "@xUsername";
    public static string pRequestIp => "@xRequestIp";
}

public static class SP_fxsp_ErrLog_rmv
{
    public static string SP_Name => "fxsp_ErrLog_rmv";
    /// <summary>
    /// Same pClearType and pResultID text as in SP_fxsp_ActionTrailLog_rmv, with pRecUID in the
    /// place of its pLogID.
    /// </summary>
    public static string pClearType => "@xClearType";
    public static string pRecUID => "@xRecUID";
    public static string pResultID => "@xResultID";
}
