/*
 * Name and address pair that sending renders as "Name <address>".
 */
namespace FENNOLIN.SMTP.MailGun.Models
{
    public class MailGunAddressModel
    {
        public string Name { get; set; }

        public string EmailAddress { get; set; }
    }
}
