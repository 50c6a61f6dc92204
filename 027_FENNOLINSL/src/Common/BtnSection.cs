/*
 * Numbers the sections of a toolbar, starting at 1.
 */
namespace FENNOLIN.SL.Common
{
    public enum BtnSection
    {
        New = 1,
        Delete = 2,
        Refresh = 3,
        Action = 4,
        Move = 5,
        Filter = 6,
        Interval = 7,
    }
}
