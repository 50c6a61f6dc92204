/*
 * E-mail template kinds. WelcomeEmail, numbered 1, is the only member.
 */
namespace FENNOLIN.Entity.Api
{
    public enum TemplateEmail
    {
        WelcomeEmail = 1
    }
}
