/*
 * Names three procedures and their @x-prefixed parameters as fixed strings. _cr takes
 * @xTemplateID, while _upd and _rmv take @xID instead, and all three include @xResultID.
 */
namespace FENNOLIN.DL.Lib.SP;

public static class SP_fxsp_CustomHeader_cr
{
    public static string SP_Name => "fxsp_CustomHeader_cr";
    public static string pTemplateID => "@xTemplateID";
    public static string pKey => "@xKey";
    public static string pValue => "@xValue";
    public static string pResultID => "@xResultID";
}

public static class SP_fxsp_CustomHeader_upd
{
    public static string SP_Name => "fxsp_CustomHeader_upd";
    public static string pID => "@xID";
    public static string pKey => "@xKey";
    public static string pValue => "@xValue";
    public static string pResultID => "@xResultID";
}

public static class SP_fxsp_CustomHeader_rmv
{
    public static string SP_Name => "fxsp_CustomHeader_rmv";
    public static string pID => "@xID";
    public static string pResultID => "@xResultID";
}
