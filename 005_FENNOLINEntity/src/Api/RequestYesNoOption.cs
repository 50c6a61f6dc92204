/*
 * A three-way option where No is 0 and None is 2, so an unset field reads as No, not None.
 */
namespace FENNOLIN.Entity.Api
{
    public enum RequestYesNoOption
    {
        Yes = 1,
        No = 0,
        None = 2
    }
}
