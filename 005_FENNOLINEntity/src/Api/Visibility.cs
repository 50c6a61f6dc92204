/*
 * Visibility levels, listed out of numeric order: Private is 1 and Public is 2.
 */
namespace FENNOLIN.Entity.Api
{
    public enum Visibility
    {
        Public = 2,
        Private = 1,
        Global = 3,
        Disabled = 4
    }
}
