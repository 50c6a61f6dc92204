/*
 * Exposes the procedure name fxsp_Msg_History_cr and five @x-prefixed parameter names as static
 * properties that return fixed strings.
 */
namespace FENNOLIN.DL.Lib.SP;

public static class SP_fxsp_Msg_History_cr
{
    public static string SP_Name => "fxsp_Msg_History_cr";
    public static string pMessageID => "@xMessageID";
    public static string pPriUserID => "@xPriUserID";
    public static string pSecUserID => "@xSecUserID";
    public static string pActionID => "@xActionID";
    public static string pExtraInfo => "@xExtraInfo";
}
