/*
 * Font styles with Regular as 0, so a default-initialized field reads as Regular.
 */
namespace FENNOLIN.Entity.Api
{
    public enum FontWeight
    {
        Bold = 1,
        Regular = 0,
        Italic = 2
    }
}
