/*
 * Selects between two form layouts, numbered 1 and 2.
 */
namespace FENNOLIN.SL.Common
{
    public enum DesignForm
    {
        Type1 = 1,
        Type2 = 2
    }
}
