/*
 * Import targets with Contact as 0, so an unset field reads as Contact.
 */
namespace FENNOLIN.Entity.Uti
{
    public enum ImportTypes
    {
        Contact = 0,
        User = 1
    }
}
